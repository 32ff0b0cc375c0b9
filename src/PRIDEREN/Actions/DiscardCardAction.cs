/*
 * Discards cards in two phases. First, each targeted player discards the computed count of cards,
 * chosen by the action's target priority. Then the targeted cards, plus the cards of targeted
 * creatures and supports, are ordered by their sibling index in the scene hierarchy and discarded
 * from hand, up to the same count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using PRIDEREN.Data;
using PRIDEREN.Abilities;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using PRIDEREN.Controller;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.DiscardCard)]
    public class DiscardCardAction : ActionBase
    {
        #region implemented abstract members of AbilityActionGroup

        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            // The count comes from VariableCountData if set, otherwise from the VariableCount
            // fields, otherwise from Count raised to at least 1. For example, a Count of 0 or -2
            // discards one card, and a Count of 3 discards three.
            int count = 0;
            if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != VariableCountType.None)
            {
                count = VariableCountUtilities.Count(actionData.VariableCountData, abilityEventData, null, null);
            }
            else if (actionData.VariableCount != VariableCountType.None)
            {
                count = VariableCountUtilities.Count(actionData.VariableCount, abilityEventData.SourceController, abilityEventData.SourceCard, actionData.VariableCountMultiplier, actionData.MultiplierType, actionData.ClampVariableData, abilityEventData.MatchResult, abilityEventData.ValidMatches);
            }
            else
            {
              count = Mathf.Max (1, actionData.Count);
            }

            // Discards happen one at a time, and each finishes before the next starts. Two players
            // with a count of 2 give four discards.
            for (int i = 0; i < targetGroup.Players.Count; i++)
            {
                for (int j = 0; j < count; j++)
                {
                    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(targetGroup.Players[i].CardController.DoDiscardCard(actionData.TargetPriority));
                }
            }

            // Random shuffles the chosen cards and FirstToLast reverses them. Any other priority
            // keeps the current order.
            switch (actionData.TargetPriority)
            {
                case TargetPriority.Random:
                    targetGroup.Cards.Shuffle();
                    break;
                case TargetPriority.FirstToLast:
                    targetGroup.Cards.Reverse();
                    break;
            }

            int discarded = 0;

            if (targetGroup.Creatures.Count > 0)
            {
                foreach (Creature creature in targetGroup.Creatures)
                {
                    targetGroup.Cards.Add(creature.Card);
                }
            }

            if (targetGroup.Supports.Count > 0)
            {
                foreach (Support support in targetGroup.Supports)
                {
					targetGroup.Cards.Add(support.Card);
                }
            }

            //we need to sort our cards here, because if we do it in the discard function, the handview cards stay in the same place
            targetGroup.Cards.Sort((x, y) => x.transform.GetSiblingIndex().CompareTo(y.transform.GetSiblingIndex()));

            // The count caps this phase separately from the player phase. Only cards still in hand
            // and without madness are discarded, and only those count toward the cap. For example,
            // with a count of 2 and cards ordered as battlefield, hand, hand with madness, hand,
            // the second and fourth cards are discarded.
            for (int i = 0; i < targetGroup.Cards.Count && discarded < count; i++)
            {
                bool isInHand = targetGroup.Cards[i].Location == LocationType.Hand;
                bool hasMadness = targetGroup.Cards[i].HasMadness;
                bool canBeDiscarded = isInHand && !hasMadness;
                if (canBeDiscarded)
                {
                    CoreTask task = CoreTask.Wrap(targetGroup.Cards[i].Owner.CardController.DoDiscardCard(targetGroup.Cards[i], true));
                    if (task.Prime())
                    {
                        yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                    }
                    discarded++;
                }
            }
        }
        #endregion
    }
}
