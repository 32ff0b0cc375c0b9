/*
 * Keeps snapshots of Reinforced effects so they can be restored on the same object after the
 * effects themselves are removed. Reinforced.OnRemove calls AddReinforcement, which stores one
 * Reinforcement per source action. ReenableReinforcements later rebuilds Reinforced effects from
 * the snapshots in insertion order and may return matching source cards to the backboard.
 * GetReinforcements sums the stored counts, and the list persists until ClearReinforcements is
 * called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class ReinforcedTracker : MonoBehaviour
    {
        private List<Reinforcement> m_lPreviousReinforcements = new List<Reinforcement>();
        /// <summary>
        /// Copies the Reinforced fields at snapshot time; card and controller are held by
        /// reference, not cloned.
        /// </summary>
        [System.Serializable]
        private class Reinforcement
        {
            public int m_iCount;
            public Card m_pSourceCard;
            public PlayerController m_pSourceController;
            public object m_pSourceAction;
            public DurationType m_eDuration;
            public int m_iTurnsDuration;
            public bool m_bStaticTrigger;

            public Reinforcement(Reinforced pReinforced)
            {
                m_iCount = pReinforced.ReinforceCount;
                m_pSourceController = pReinforced.SourceController;
                m_pSourceCard = pReinforced.SourceCard;
                m_pSourceAction = pReinforced.SourceAction;
                m_eDuration = pReinforced.DurationType;
                m_iTurnsDuration = pReinforced.NumTurnsDuration;
                m_bStaticTrigger = pReinforced.IsStaticPermanent;
            }

        }

        //Call when the creature has been reinforced and will reenter the battlefield 
        public void AddReinforcement(Reinforced pReinforced)
        {
            // Matching is by SourceAction equality, and a match overwrites the count rather than
            // adding to it: count 2 then count 3 from one action leaves a single entry of 3.
            for (int i = 0; i < m_lPreviousReinforcements.Count; i++)
            {
                if (m_lPreviousReinforcements[i].m_pSourceAction.Equals(pReinforced.SourceAction))
                {
                    m_lPreviousReinforcements[i].m_iCount = pReinforced.ReinforceCount;
                    return;
                }
            }
            Reinforcement pAdd = new Reinforcement(pReinforced);
            m_lPreviousReinforcements.Add(pAdd);
        }

        //Called when the card re enters the battlefield to reapply the reinforce effects.
        public IEnumerator ReenableReinforcements(int iMaxReinforces)
        {
            // Needs EffectController and Creature components on this object, as both are used
            // without checks.
            EffectController pEffectCOntroller = GetComponent<EffectController>();

            int iMax = m_lPreviousReinforcements.Count;
            // Zero or negative means no cap; a positive cap keeps the earliest entries, e.g. 5
            // stored with a cap of 2 restores entries 0 and 1.
            if (iMaxReinforces > 0)
            {
                iMax = Mathf.Min(iMax, iMaxReinforces);
            }
            Creature pCreature = GetComponent<Creature>();
            Card pCard = pCreature.Card;

            for (int i = 0; i < iMax; i++ )
            {
                // The source card goes back on the backboard only when it is a creature sharing
                // this card's StaticID but with a different Id.
                if (m_lPreviousReinforcements[i].m_pSourceCard != null
                    && m_lPreviousReinforcements[i].m_pSourceCard.IsCreature
                    && pCard.StaticID.Equals(m_lPreviousReinforcements[i].m_pSourceCard.StaticID)
                    && !pCard.Id.Equals(m_lPreviousReinforcements[i].m_pSourceCard.Id))
                {
                    pCard.Controller.Player.Backboard.AddCard(m_lPreviousReinforcements[i].m_pSourceCard, StackPosition.Last);
                }

                Reinforced pRein = pEffectCOntroller.GetOrAddEffect<Reinforced>(m_lPreviousReinforcements[i].m_pSourceController,
                    m_lPreviousReinforcements[i].m_pSourceCard,
                    m_lPreviousReinforcements[i].m_pSourceAction,
                    m_lPreviousReinforcements[i].m_eDuration,
                    m_lPreviousReinforcements[i].m_iTurnsDuration,
                    m_lPreviousReinforcements[i].m_bStaticTrigger);

                // The saved count is set after the call, so whatever count the returned effect
                // held is overwritten.
                pRein.ReinforceCount = m_lPreviousReinforcements[i].m_iCount;
            }

            // The view refreshes once after all entries, then the coroutine waits 0.15 seconds
            // before finishing.
            pCreature.UpdateView(false);
            yield return new WaitForSeconds(.15f);
        }

        public void ClearReinforcements()
        {
            m_lPreviousReinforcements.Clear();
        }

        public int GetReinforcements()
        {
            // Returns 0 when empty; counts of 1 and 2 give 3.
            int iTotalReinforcements = 0;
            foreach (Reinforcement pReinforced in m_lPreviousReinforcements)
            {
                iTotalReinforcements += pReinforced.m_iCount;
            }
            return iTotalReinforcements;
        }

    }
}
