/*
 * Decides whether a sacrifice fires an ability, and writes its text. The self form always fires.
 * The filtered form rejects the case where the source card is the sacrificed card, and then
 * requires the card filter when one is set. Descriptions start with "When <title> is sacrificed,"
 * or a "whenever ..." clause, and either can be followed by the conditions clause.
 */
namespace PRIDEREN.Abilities
{
	using System.Text;
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;

	[TriggerResolver(TriggerType.OnSacrificeCard)]
    public class OnSacrificeCardTrigger : TriggerBase
	{
        public OnSacrificeCardTrigger()
			: base()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
            // The sacrificed card never triggers its own "any card" ability; any other sacrifice
            // fires it when the card matches the filter.
            if (abilityEventData.SourceCard == abilityEventData.TriggerCard)
                return false;

            // With no filter, every sacrifice of another card fires the ability.
            if (abilityData.Filter != null && !CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
                return false;

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();

			// The self text names the card by title, such as "When <title> is sacrificed,".
			builder.AppendFormat("When {0} is sacrificed,", card.Title);

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();
			var filter = abilityData.Filter;

            builder.Append("whenever");

            // Control gives "whenever you sacrifice <subject>,". DontControl uses the opponent.
            // Any other control type leaves just "whenever <subject>,".
            if (filter.ControlType == ControlType.Control)
            {
                builder.Append(" you sacrifice");
            }
            else if (filter.ControlType == ControlType.DontControl)
            {
                builder.Append(" your opponent sacrifices");
            }

            builder.AppendFormat(" {0},", DescriptionGenerator.GetSubject(filter, "card", false));

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}
	}
}
