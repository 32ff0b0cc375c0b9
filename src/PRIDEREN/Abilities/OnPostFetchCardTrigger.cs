/*
 * Decides whether a card being drawn fires an ability, and writes the rules text for that ability.
 * Only the filtered form is supported. The self form logs an error and never fires, and its
 * description is the base error string. CheckAny requires the drawn card to pass the shared card
 * filter. When ExcludeSelf is set, the drawn card must also differ from the source card.
 */
namespace PRIDEREN.Abilities
{
	using System.Text;
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;

	[TriggerResolver(TriggerType.OnPostFetchCard)]
    public class OnPostFetchCardTrigger : TriggerBase
	{
        public OnPostFetchCardTrigger()
			: base()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
            // A card cannot draw itself, so this form is treated as a data error and always
            // rejected.
            Debug.LogError("[OnDrawCardTrigger] 'SourceType.This' (i.e. The card) can not draw cards!");

            return false;
		}

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			if (!base.CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
                return false;

            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
                return false;

            return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			return kLogicErrorString;
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
            var builder = new StringBuilder();
			var filter = abilityData.Filter;

			builder.Append("Whenever");

			// Control gives "Whenever you draw <subject>,". DontControl names the opponent, and
			// every other control type falls through to "any player draws".
			if(filter.ControlType == ControlType.Control)
			{
				builder.Append(" you draw");
			}
			else if(filter.ControlType == ControlType.DontControl)
			{
				builder.Append(" your opponent draws");
			}
			else
			{
				builder.Append(" any player draws");
			}

            builder.AppendFormat(" {0},", DescriptionGenerator.GetSubject(filter, "card", false));

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}

		public override string GetTriggerSubject(CardData card, AbilityData abilityData)
		{
			// Effects refer to the drawn card as "that card".
			return "that card";
		}
	}
}
