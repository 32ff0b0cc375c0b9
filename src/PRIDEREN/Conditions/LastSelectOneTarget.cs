/*
 * Implements the LastSelectOneTarget condition, which checks the most recent select-one-target
 * request held by SelectionCache. Creatures and supports are folded into the request's Cards list,
 * and each card must pass AbilityUtils.CheckCard. Selected players are also considered: they count
 * toward a non-empty selection and, for planeswalker filters, are tested against the filter's
 * ControlType. GetDescription returns no text.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Selectors;
using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.LastSelectOneTarget)]
    public class LastSelectOneTarget : ConditionBase
    {

        public LastSelectOneTarget() : base()
        {
        }

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            // As with LastPickOneTargetCondition, only SourceType.Any is accepted.
            if (pConditionData.SourceType != SourceType.Any)
            {
                Debug.LogWarning("[SelectOneTargetCondition] This condition does not work with any SourceType besides Any.");
                return false;
            }

            // This reads the select-one cache entry, not the pick-one entry used by
            // LastPickOneTargetCondition.
            SelectionRequest lastTargetSelectionRequest = SelectionCache.Instance.LastSelectOneTargetSelection;

            if (lastTargetSelectionRequest == null)
            {
                Debug.LogWarning(string.Format("[{0}]: Target was null", GetType().ToString()));
                return false;
            }


            // Card lists from creatures and supports are merged into the cached request itself.
            // Duplicates are skipped, so checking again does not grow the list.
            if (lastTargetSelectionRequest.Creatures != null)
            {
                foreach (Creature creature in lastTargetSelectionRequest.Creatures)
                {
                    if (!lastTargetSelectionRequest.Cards.Contains(creature.Card))
                    {
                        lastTargetSelectionRequest.Cards.Add(creature.Card);
                    }
                }
            }

            if (lastTargetSelectionRequest.Supports != null)
            {
                foreach (Support support in lastTargetSelectionRequest.Supports)
                {
                    if (!lastTargetSelectionRequest.Cards.Contains(support.Card))
                    {
                        lastTargetSelectionRequest.Cards.Add(support.Card);
                    }
                }
            }

            // A selection holding only players is valid here. It fails only when both cards and
            // players are empty.
            if (lastTargetSelectionRequest.Cards.Count <= 0 && lastTargetSelectionRequest.Players.Count <= 0)
            {
                Debug.LogWarning(string.Format("[{0}]: Target did not have any card or player to select whatsoever.", GetType().ToString()));
                return false;
            }

            List<Card> cards = lastTargetSelectionRequest.Cards;
            foreach (Card card in cards)
            {
                // Each card must pass the filter, and one failure decides the result.
                if (!AbilityUtils.CheckCard(card, pConditionData.Filter, pAbilityEventData.SourceController, pAbilityEventData))
                {
                    return false;
                }
            }
            // Skipped when there is no CardTypeFilter; the chosen players stand in for planeswalker
            // targets.
            if (pConditionData.Filter.CardTypeFilter != null && pConditionData.Filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker))
            {

                List<PRIDEREN.Controller.PlayerController> planeswalkerCards = lastTargetSelectionRequest.Players;
                for (int i = 0; i < planeswalkerCards.Count; i++)
                {
                    // Control requires every chosen player to be the source controller.
                    // DontControl requires none of them to be. Other ControlTypes accept any
                    // player.
                    if (pConditionData.Filter.ControlType == ControlType.Control && pAbilityEventData.SourceController != planeswalkerCards[i])
                    {
                        return false;
                    }
                    if (pConditionData.Filter.ControlType == ControlType.DontControl && pAbilityEventData.SourceController == planeswalkerCards[i])
                    {
                        return false;
                    }
                }
            }


            // All cards and, where applicable, all chosen players passed.
            return true;
        }

        public override string GetDescription(CardData card, ConditionData conditionData)
        {
            return string.Empty;
        }
    }
}
