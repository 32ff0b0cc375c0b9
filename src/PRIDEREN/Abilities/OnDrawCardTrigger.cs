/*
 * Decides whether a draw trigger fires and writes its rules text. Only the Any form is meaningful.
 * The This form logs an error, never fires, and its description is kLogicErrorString. The Any form
 * matches the drawn card, read from the event's trigger card, against the filter, then applies
 * ExcludeSelf. Its text names who draws from the filter's ControlType.
 */
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using System.Text;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities {
    [TriggerResolver(TriggerType.OnDrawCard)]
    public class OnDrawCardTrigger : TriggerBase 
	{

        public OnDrawCardTrigger()
        {
        }

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
            // The error is logged on every call to the This form, and the trigger is refused.
            Debug.LogError("[OnDrawCardTrigger] 'SourceType.This' (i.e. The card) can not draw cards!");
            return false;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            {
                return false;
            }

            // ExcludeSelf stops the ability's own card from triggering it when that card is the
            // one drawn.
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// OnDrawCardTrigger should never be called on a SourceType.This trigger.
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

            // There are three wordings. Control gives "you draw", DontControl gives "your opponent
            // draws", and any other value gives "any player draws". For example, Control produces
            // "Whenever you draw <subject>,".
            if (filterData.ControlType == ControlType.Control)
            {
                builder.Append(" you draw");
            }
            else if (filterData.ControlType == ControlType.DontControl)
            {
                builder.Append(" your opponent draws");
            }
            else
            {
                builder.Append(" any player draws");
            }

            // The subject comes from the filter and is followed by the comma that closes the
            // trigger clause.
            builder.AppendFormat(" {0},", DescriptionGenerator.GetSubject(filterData));

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        {
            // A fixed phrase that effect text uses for the drawn card.
            return "that card";
        }
    }
}
