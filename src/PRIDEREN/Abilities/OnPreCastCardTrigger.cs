/*
 * Decides whether a card about to be cast fires an ability, and describes it. The self form always
 * fires. The filtered form first rejects the source card itself. It then checks card id, mana
 * colours, type, subtype, evergreen type and tag in that order, returning false at the first
 * failure. The self description holds only the conditions clause, so it is empty when there are no
 * conditions.
 */
namespace PRIDEREN.Abilities
{
	using System.Text;
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;

	[TriggerResolver(TriggerType.OnPreCastCard)]
    public class OnPreCastCardTrigger : TriggerBase
	{
        public OnPreCastCardTrigger()
			: base()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
            // Unlike the ExcludeSelf checks in the other triggers, this rejection applies whatever
            // the filter says.
            if (abilityEventData.TriggerCard == abilityEventData.SourceCard)
                return false;

            if (!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.CardId))
                return false;

            // The colour test reads the Mana component of the cast card and matches it against the
            // filter's colours using the filter's operator.
            var mana = abilityEventData.TriggerCard.GetComponent<Mana>();

            if (!mana.ContainsAnyColor(abilityData.Filter.ManaColorFilter.ManaColors, abilityData.Filter.ManaColorFilter.Operator))
                return false;

            if (!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.CardTypeFilter))
                return false;

            if (!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.CardSubTypeFilter))
                return false;

            if (!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.EvergreenTypeFilter))
                return false;

            if (!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.CardTagFilter))
                return false;

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
            var builder = new StringBuilder();

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat("{0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
            var builder = new StringBuilder();
			var filter = abilityData.Filter;

			// Control yields "whenever you are about to cast <subject>,". Any has no verb before
			// the subject, so the sentence becomes "whenever <subject> is about to be casted,".
			builder.Append("whenever");

			if(filter.ControlType == ControlType.Control)
			{
				builder.Append(" you are about to cast");
			}
			else if(filter.ControlType == ControlType.DontControl)
			{
				builder.Append(" your opponent is about to casts");
			}

            builder.AppendFormat(" {0}", DescriptionGenerator.GetSubject(filter, "card", false));

			// Control and DontControl close the clause with a bare comma. Only Any adds the
			// passive verb phrase.
			if(filter.ControlType == ControlType.Any)
			{
				builder.Append(" is about to be casted,");
			}
			else
			{
				builder.Append(",");
			}

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}
	}
}
