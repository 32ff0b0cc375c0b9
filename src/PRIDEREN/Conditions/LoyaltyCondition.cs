/*
 * Implements the LoyaltyCount condition, which compares a player's accumulated planeswalker
 * ability pool with the filter's Count. The source controller is used by default. With a
 * DontControl filter and SourceType.Any, the opposing controller is used instead, taken from the
 * game controller's human and AI players. GetDescription words the result as "<who> has
 * <comparison> loyalty".
 */
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.LoyaltyCount)]
    public class LoyaltyCondition : ConditionBase
    {
        #region CONSTRUCTOR

        public LoyaltyCondition()
        {
        }

        #endregion
        #region OVERRIDES

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData conditionData)
        {
            // A missing filter fails the condition.
            if (conditionData.Filter == null)
                return false;

            FilterData filter = conditionData.Filter;

            PlayerController playerController = pAbilityEventData.SourceController;

            // The opponent is found by flipping between the human and AI players. A human source
            // checks the AI, and an AI source checks the human.
            if (filter.ControlType == ControlType.DontControl && conditionData.SourceType == SourceType.Any)
            {
                if (playerController.IsHumanPlayer())
                {
                    playerController = pAbilityEventData.SourceController.GameController.GetAIPlayer();
                }
                else
                {
                    playerController = pAbilityEventData.SourceController.GameController.GetHumanPlayer();
                }
            }


            // Accumulated is the value compared, and the event data is passed through to the
            // comparison as well.
            return filter.Count.Check(
                    playerController.PlaneswalkerAbilityController.PlaneswalkerAbilityPool.Accumulated, pAbilityEventData);
        }


        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filter = conditionData.Filter;
            if (filter.Count == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            // The subject follows the same choice as Check. This and Control read "you",
            // DontControl reads "the opponent", and an Any ControlType has no wording and shows
            // "ERR".
            switch (conditionData.SourceType)
            {
                case SourceType.This:
                    sb.AppendFormat("{0} has", "you");
                    break;
                case SourceType.Any:
                    if (conditionData.Filter.ControlType == ControlType.Any)
                    {
                        sb.AppendFormat("{0} has", "ERR");
                    }
                    else if (conditionData.Filter.ControlType == ControlType.Control)
                    {
                        sb.AppendFormat("{0} has", "you");
                    }
                    else
                    {

                        sb.AppendFormat("{0} has", "the opponent");
                    }
                    break;
            }

            sb.AppendFormat(" {0} loyalty", DescriptionGenerator.GetComparisonValue(filter.Count));
            return sb.ToString();
        }

        #endregion
    }
}
