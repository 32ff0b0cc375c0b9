/*
 * Decides whether a life-gain trigger fires and writes its rules text. Only the Any form is
 * meaningful. The This form logs an error, never fires, and its description is kLogicErrorString.
 * The Any form resolves a set of players from the event and the filter. It fires only when the
 * source's controller is among them and the amount gained satisfies the filter's Count comparison.
 */
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using System.Collections.Generic;
using System.Text;
using PRIDEREN.Model;
using System.Linq;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnGainLife)]
    public class OnGainLifeTrigger : TriggerBase
    {
        public OnGainLifeTrigger()
        {
        }

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // The error is logged on every call to the This form, and the trigger is refused.
            Debug.LogError("[OnGainLifeTrigger] 'SourceType.This' (i.e. The card) can not gain life!");
            return false;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // A missing filter or a missing Count means the trigger never fires.
            if (abilityData.Filter != null && abilityData.Filter.Count != null)
            {
                // AbilityUtils resolves the qualifying players from the event, the filter, the
                // ability's source type and the game controller.
                List<PlayerController> playerControllers = AbilityUtils.GetPlayersFromLocation(abilityEventData, abilityData.Filter, abilityData.SourceType, gameController);
                if(playerControllers.Contains(abilityEventData.SourceController))
                {
                    // The amount gained by the event is compared using the filter's Count.
                    return abilityData.Filter.Count.Check(abilityEventData.LifeGained);
                }

            }
            // Also reached when the source's controller is not among the resolved players,
            // whatever the amount gained.
            return false;
        }

        /// <summary>
        /// OnGainLifeTrigger should never be called on a SourceType.This trigger.
        /// If it is, return what should be a logic error display message.
        /// </summary>
        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            return kLogicErrorString;
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            FilterData filterData = abilityData.Filter;
            builder.Append("Whenever");

            // Control gives " you gain" and DontControl gives " your opponent gains". Any other
            // ControlType adds no verb.
            if (filterData.ControlType == ControlType.Control)
            {
                builder.Append(" you gain");
            }
            else if (filterData.ControlType == ControlType.DontControl)
            {
                builder.Append(" your opponent gains");
            }

            // The amount appears only for a positive Count value. For example, a Count of 0 with
            // Control gives "Whenever you gain life,".
            if (filterData.Count != null && filterData.Count.Value > 0)
            {
                builder.AppendFormat(" {0}", DescriptionGenerator.GetComparisonValue(abilityData.Filter.Count));
            }

            builder.Append(" life,");

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }

    }

}
