/*
 * Decides whether a card about to enter the battlefield fires an ability, and writes its text. The
 * self form always fires. The filtered form applies, in order, the card filter with the event
 * data, ExcludeSelf, the controller relation and the zone the card came from. Each of these is
 * skipped when there is no filter. Effects refer to the entering card as "that creature".
 */
namespace PRIDEREN.Abilities
{
	using System.Text;
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;

	[TriggerResolver(TriggerType.OnPreEnterBattlefield)]
    public class OnPreEnterBattlefieldTrigger : TriggerBase
	{
        public OnPreEnterBattlefieldTrigger()
			: base()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			// A null filter places no restriction on the entering card.
			if(abilityData.Filter != null && !base.CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter, abilityEventData))
				return false;

            // ExcludeSelf is only consulted when a filter exists. Without one, the source card
            // entering also fires the ability.
            if (abilityData.Filter != null && abilityData.Filter.ExcludeSelf && (abilityEventData.TriggerCard == abilityEventData.SourceCard))
                return false;

			if(abilityData.Filter != null)
			{
				// Control requires the source and the entering card to share a controller.
				// DontControl requires different controllers. Any other control type adds no
				// restriction.
				switch(abilityData.Filter.ControlType)
				{
					case ControlType.Control:
                    if (abilityEventData.SourceController != abilityEventData.TriggerController)
							return false;
						break;

					case ControlType.DontControl:
                    if (abilityEventData.SourceController == abilityEventData.TriggerController)
							return false;
						break;
				}

                // Both Any and None mean "from any zone". For any other value, the card's
                // PreviousLocation must equal the filter's LastLocationType exactly.
                if (abilityData.Filter.LastLocationType != LocationType.Any && abilityData.Filter.LastLocationType != LocationType.None && abilityEventData.TriggerCard.PreviousLocation != abilityData.Filter.LastLocationType)
				{
					return false;
				}
			}

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();

			// The self text says "When <title> enters the battlefield,", followed by the
			// conditions clause when there is one.
			builder.AppendFormat("When {0} enters the battlefield,", card.Title);

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();
			var filter = abilityData.Filter;

            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filter, "card", false));

            builder.AppendFormat(" enters the battlefield,");

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}

		public override string GetTriggerSubject(CardData card, AbilityData abilityData)
		{
			return "that creature";
		}
	}
}
