/*
 * Condition that passes when at least one player selected by the filter and source type has Ascend
 * active, plus matching description text. The players come from
 * AbilityUtils.GetPlayersFromLocation; the filter's count plays no part in the check, only in the
 * text.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using System.Text;
using System.Collections.Generic;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.AscendActive)]
    public class AscendActiveCondition : ConditionBase
    {
        public AscendActiveCondition()
            : base()
        {
        }

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData conditionData)
        {
            if (conditionData.Filter == null)
                return false;

            FilterData filter = conditionData.Filter;
            TargetGroup targetGroup = pAbilityEventData.TargetGroup;
            
            // An empty player list leaves bValide false, so the condition fails.
            List<PlayerController> lPlayerController = AbilityUtils.GetPlayersFromLocation(pAbilityEventData, conditionData.Filter, conditionData.SourceType, GameController);

            bool bValide = false;

            // The loop does not stop at the first match; the result is the same as an any-match
            // test.
            foreach (PlayerController pPlayerController in lPlayerController)
            {
                if (pPlayerController.CardController.IsAscendActive())
                    bValide = true;
            }

            return bValide;
        }

        /// <summary>
        /// The subject comes from source type and control type; other source types add none.
        /// Count.Value 0 picks the "Activated" wording and any other value "not-Activated", e.g.
        /// Any with DontControl and Value 0 gives "Opponent has Ascend Activated".
        /// </summary>
        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filter = conditionData.Filter;

            if (filter.Count == null)
                return string.Empty;

            StringBuilder stringBuilder = new StringBuilder();

            switch (conditionData.SourceType)
            {
                case SourceType.This:
                    stringBuilder.Append("You has");
                    break;

                case SourceType.Any:
                    if (conditionData.Filter != null)
                    {
                        if (conditionData.Filter.ControlType == ControlType.Any)
                            stringBuilder.Append("You or Opponent has");
                        else if (conditionData.Filter.ControlType == ControlType.DontControl)
                            stringBuilder.Append("Opponent has");
                        else if (conditionData.Filter.ControlType == ControlType.Control)
                            stringBuilder.Append("You has");
                    }
                    break;
            }

            // Only the count value chooses the wording here, not its comparison type.
            if (filter.Count.Value != 0)
                stringBuilder.Append(" Ascend not-Activated");
            else
                stringBuilder.Append(" Ascend Activated");
            

            return stringBuilder.ToString();
        }
    }
}
