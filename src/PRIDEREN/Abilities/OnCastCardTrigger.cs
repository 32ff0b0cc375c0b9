/*
 * Decides whether a card being cast fires an ability, and writes the rules text for that trigger.
 * CheckAny runs the triggering card through a chain of tests in order: self exclusion, card id,
 * converted cost, mana colours, then type, subtype, evergreen, tag and historic filters, and a
 * back-face rule last. The first failing test rejects the event. CheckThis accepts every event,
 * and both description methods build a clause that ends in a comma.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnCastCard)]
    public class OnCastCardTrigger : TriggerBase
    {
        public OnCastCardTrigger()
       : base()
        { }

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        { return true; }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // Self exclusion comes before any filter test, so under ExcludeSelf the source card's
            // own cast never passes, whatever the filter says.
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            { return false; }

            if (!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.CardId))
            { return false; }

            // A null ConvertedCost means no cost limit. Otherwise its Check is given the
            // triggering card's converted casting cost.
            if (abilityData.Filter.ConvertedCost != null && !abilityData.Filter.ConvertedCost.Check(abilityEventData.TriggerCard.Mana.ConvertedCastingCost))
            { return false; }

            // The colour test reads the card's Mana component and lets the filter's own Operator
            // decide how the listed colours combine.
            if (abilityEventData.TriggerCard.GetComponent<Mana>().
                ContainsAnyColor(abilityData.Filter.ManaColorFilter.ManaColors, abilityData.Filter.ManaColorFilter.Operator) == false)
            { return false; }

            if (!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.CardTypeFilter))
            { return false; }

            if (!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.CardSubTypeFilter))
            { return false; }

            if (!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.EvergreenTypeFilter))
            { return false; }

            if (!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.CardTagFilter))
            { return false; }

            if (!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.HistoricFilterType))
            { return false; }


            // A card whose data marks it as a double-sided back passes only if it also has the
            // SplitCard evergreen type. Every other transform type skips this test.
            if (abilityEventData.TriggerCard.Data.TransformType == CardTransformType.DoubleSidedBack)
            {
                if (!abilityEventData.TriggerCard.ContainsAnyEvergreenType(new System.Collections.Generic.List<EvergreenType>
                        { EvergreenType.SplitCard }, false))
                { return false; }
            }

            return true;
        }

        /// <summary>
        /// With no conditions this returns an empty string. Otherwise it returns the conditions
        /// text and a comma, with no leading space.
        /// </summary>
        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat("{0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            var filter = abilityData.Filter;
            // ControlType picks the wording. Control gives "whenever you cast <subject>,".
            // DontControl gives "whenever your opponent casts <subject>,". None gives "whenever
            // <subject> is casted,". Any other value adds no verb and ends with just a comma after
            // the subject.
            stringBuilder.Append("whenever");
            if (filter.ControlType == ControlType.Control)
            { stringBuilder.Append(" you cast"); }
            else if (filter.ControlType == ControlType.DontControl)
            { stringBuilder.Append(" your opponent casts"); }

            stringBuilder.AppendFormat(" {0}", DescriptionGenerator.GetSubject(filter, "card"));
            if (filter.ControlType == ControlType.None)
            {
                stringBuilder.Append(" is casted,");
            }
            else
            {
                stringBuilder.Append(",");
            }

            // Conditions, when present, are appended after the trigger clause as " <conditions>,".
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }
    }
}
