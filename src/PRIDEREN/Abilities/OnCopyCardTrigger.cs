/*
 * Decides whether copying a card fires an ability, and writes its rules text. Only the Any path
 * can fire: CheckThis logs an error and rejects every event, and GetDescriptionThis returns the
 * base class's logic-error string. CheckAny requires the triggering card to pass the filter and,
 * under ExcludeSelf, not to be the source.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnCopyCard)]
    public class OnCopyCardTrigger : TriggerBase
    {
        public OnCopyCardTrigger()
       : base()
        { }

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // Rejecting here means a This-sourced copy ability can never fire. The log entry makes
            // that set-up visible.
            Debug.LogError("[OnCopyCardTrigger] 'SourceType.This' (i.e. The card) can not copy cards!");
            return false;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            { return false; }
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            { return false; }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            return kLogicErrorString;
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            var filter = abilityData.Filter;
            stringBuilder.Append("Whenever");
            // ControlType picks the actor. Control gives "you", DontControl gives "your opponent",
            // and any other value gives "any player". The subject and a comma follow, then any
            // conditions.
            if (filter.ControlType == ControlType.Control)
            { stringBuilder.Append(" you copy"); }
            else if (filter.ControlType == ControlType.DontControl)
            { stringBuilder.Append(" your opponent copy"); }
            else
            { stringBuilder.Append(" any player copy"); }

            stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetSubject(filter, "card"));
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        { return "that copy"; }
    }
}
