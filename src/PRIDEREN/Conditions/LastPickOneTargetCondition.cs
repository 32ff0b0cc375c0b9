/*
 * Implements the LastPickOneTarget condition, which checks the cards chosen in the most recent
 * pick-one-target selection held by SelectionCache. The creatures and supports of that request are
 * folded into its Cards list, and every card must then pass AbilityUtils.CheckCard against the
 * condition's filter. GetDescription returns no text.
 */
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Selectors;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.LastPickOneTarget)]
    public class LastPickOneTargetCondition : ConditionBase
    {
        
        public LastPickOneTargetCondition() : base()
        {
        }

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            // Only SourceType.Any is supported. Any other SourceType logs a warning and fails.
            if (pConditionData.SourceType != SourceType.Any)
            {
                Debug.LogWarning("[PickOneTargetCondition] This condition does not work with any SourceType besides Any.");
                return false;
            }

            SelectionRequest lastTargetSelectionRequest = SelectionCache.Instance.LastPickOneTargetSelection;

            if (lastTargetSelectionRequest == null)
            {
                Debug.LogWarning(string.Format("[{0}]: Target was null", GetType().ToString()));
                return false;
            }
            
            // This adds the cards behind the selected creatures and supports to the cached
            // request's own Cards list. It changes the shared request, but the Contains check
            // stops repeated calls from adding duplicates.
            if(lastTargetSelectionRequest.Creatures != null)
            {
                foreach (Creature creature in lastTargetSelectionRequest.Creatures)
                {
                    if (!lastTargetSelectionRequest.Cards.Contains(creature.Card))
                    {
                        lastTargetSelectionRequest.Cards.Add(creature.Card);
                    }
                }
            }
            
            if(lastTargetSelectionRequest.Supports != null)
            {
                foreach (Support support in lastTargetSelectionRequest.Supports)
                {
                    if (!lastTargetSelectionRequest.Cards.Contains(support.Card))
                    {
                        lastTargetSelectionRequest.Cards.Add(support.Card);
                    }
                }
            }

            // A selection with no cards fails, so an empty pick never counts as a pass.
            if (lastTargetSelectionRequest.Cards.Count <= 0)
            {
                Debug.LogWarning(string.Format("[{0}]: Target did not have any card to select whatsoever.", GetType().ToString()));
                return false;
            }

            List<Card> cards = lastTargetSelectionRequest.Cards;
            // All selected cards must match the filter. One mismatch fails the whole condition.
            foreach (Card card in cards)
            {
                if(!AbilityUtils.CheckCard(card, pConditionData.Filter, pAbilityEventData.SourceController, pAbilityEventData))
                {        
                    return false;
                }
            }

            return true;
        }

        public override string GetDescription(CardData pCard, ConditionData pConditionData)
        {
            return string.Empty;
        }
    }
}
