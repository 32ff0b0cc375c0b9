/*
 * A Unity component that picks targets through its DecisionTicker base. Awake caches a
 * TargetContextFactory from the same GameObject, and each Set method and Clear forward their
 * values to it, so Awake must run before any of them. Execute runs MakeDecision and reports
 * whether the resulting Selection is valid. SetParameters lazily builds a name-keyed map of child
 * Considerations once, then pushes gate values into those that accept them.
 */
using System.Collections.Generic;

using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;

using RalvoTo.DecisionFlex;

namespace PRIDEREN.DecisionFlex
{
	public class TargetResolver : DecisionTicker , AI.ITargetResolver
	{
		#region Variables and Properties
        public string Name { get { return gameObject.name; } }
		private TargetContextFactory _targetContextFactory;
        

        /// <summary>
        /// Keyed by each Consideration's GameObject name. It is built once and never refreshed, so
        /// considerations added later are not found. With duplicate names, the last one returned by
        /// GetComponentsInChildren wins.
        /// </summary>
        private Dictionary<string, Consideration> m_dConsiderations;
        #endregion Variables and Properties

        #region MonoBehaviour
        protected override void Awake()
		{
			base.Awake();
			_targetContextFactory = GetComponent<TargetContextFactory>();
		}
        #endregion MonoBehaviour

        // ------------------------------

        #region Public methods
        public void SetController(PlayerController playerController)
		{
			_targetContextFactory.SetController(playerController);
		}
		
		public void SetSource(Card source)
		{
			_targetContextFactory.SetSource(source);
		}
		
		public void SetAction(ActionData actionData)
		{
			_targetContextFactory.SetAction(actionData);
		}
		
		public void SetCards(List<Card> cards)
		{
			_targetContextFactory.SetCards(cards);
		}
		
		public void SetPlayers(List<PlayerController> players)
		{
			_targetContextFactory.SetPlayers(players);
		}
		
		public void Clear()
		{
			_targetContextFactory.Clear();
		}
		
        /// <summary>
        /// Returns false when MakeDecision leaves no valid Selection.
        /// </summary>
        public bool Execute()
        {
            MakeDecision();
            return Selection.IsValid;
        }
		#endregion Public methods

		#region Public methods

        public void SetParameters(List<TargetResolverParameter> lParams)
        {
            // A null or empty list returns here, before the map is built, so m_dConsiderations can
            // stay null.
            if (lParams == null || lParams.Count == 0)
            {
                return;
            }

            ScanParameterFields();

            foreach (TargetResolverParameter t in lParams)
            {
                Consideration c;

                // Unknown names are ignored, as are considerations that do not implement
                // IGateValueConsideration; the gate value is narrowed to float.
                if (m_dConsiderations.TryGetValue(t.ConsiderationName, out c))
                {
                    // attempt ot cast the consideration to a gate value consideration
                    IGateValueConsideration gvc = c as IGateValueConsideration;

                    if (gvc != null)
                    {
                        gvc.SetGateValue((float)t.GateValue);
                    }
                }
            }
        }

        #endregion Public methods

        #region Utility Methods
        // scan through all considerations to get any fields we may have
        private void ScanParameterFields()
        {
            if (m_dConsiderations == null)
            {
                m_dConsiderations = new Dictionary<string, Consideration>();

                // By default this includes this GameObject's own components but excludes inactive
                // children.
                Consideration[] aConsiderations = GetComponentsInChildren<Consideration>();

                foreach (Consideration c in aConsiderations)
                {
                    m_dConsiderations[c.name] = c;
                }
            }
        }
        #endregion Utility Methods
    }
}
