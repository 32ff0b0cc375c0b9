/*
 * Runs a decision through the inherited ticker and answers yes or no, either by the selection's
 * validity or, when m_bValidateWithScore is set, by whether its score reaches 1. SetSourceCard
 * passes the card being cast to a CastCardContextFactory on the same GameObject.
 */
using UnityEngine;
using RalvoTo.DecisionFlex;
using PRIDEREN.Model;
using PRIDEREN.AI;
using PRIDEREN.Data;

namespace PRIDEREN.DecisionFlex
{
    public class SpellConfirmationResolver : DecisionTicker, IResolver
    {
        [SerializeField]
        private bool m_bValidateWithScore = false;

        private CastCardContextFactory _castCardContextFactory;

        public SpellConfirmationResolver()
        {
        }

        protected override void Awake()
        {
            base.Awake();

            // Found once here; if no such component exists, SetSourceCard does nothing.
            _castCardContextFactory = this.GetComponent<CastCardContextFactory>();
        }

        public bool Execute()
        {
            MakeDecision();

            if (m_bValidateWithScore)
            {
                if(Selection.Score >= 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return Selection.IsValid;
            }

        }

        public string Name
        {
            get
            {
                return this.gameObject.name;
            }
        }

        public void SetSourceCard(Card pCard)
        {
            if (_castCardContextFactory != null)
            {
                _castCardContextFactory.SetSource(pCard);
            }
        }
    }
}
