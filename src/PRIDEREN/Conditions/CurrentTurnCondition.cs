/*
 * Implements the CurrentTurn condition. Check compares the player who owns the ability's source
 * with the player whose turn it is, as reported by GameController. GetDescription words the same
 * test for card text.
 */
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.CurrentTurn)]
    public class CurrentTurnCondition : ConditionBase
    {
        #region CONSTRUCTOR

        public CurrentTurnCondition():base()
        {
        }

        #endregion

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData conditionData)
        {
            // With no filter there is nothing to test, so the condition passes.
            if (conditionData.Filter == null)
                return true;

            FilterData filter = conditionData.Filter;

            PRIDEREN.Controller.PlayerController playerController = GameController.GetCurrentPlayerController();

            // Players are matched by Player.Id rather than by controller reference. Control passes
            // only on the source owner's own turn.
            if (filter.ControlType == ControlType.Control)
            {
                return pAbilityEventData.SourceController.Player.Id.Equals(playerController.Player.Id);
            }
            else if (filter.ControlType == ControlType.DontControl)
            {
                return !pAbilityEventData.SourceController.Player.Id.Equals(playerController.Player.Id);
            }
            // Any other ControlType, such as Any, places no turn requirement and passes.
            return true;
        }

        public override string GetDescription(CardData card, ConditionData conditionData)
        {
            FilterData filter = conditionData.Filter;

            // The null-conditional reads let a missing filter fall through to the marker text
            // instead of throwing.
            if (filter?.ControlType == ControlType.Control)
            {
                return "it is your turn";
            }
            else if (filter?.ControlType == ControlType.DontControl)
            {
                return "it is not your turn";
            }
            // Any other ControlType, or no filter, has no wording and shows this marker in card text.
            return "?error?";
        }
    }
}
