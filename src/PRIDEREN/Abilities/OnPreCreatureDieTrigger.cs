/*
 * Decides whether a creature about to die fires an ability, and writes its text. The self form
 * always fires. The filtered form fires for every death when no filter is set. Otherwise it
 * checks, in order, that the controllers match the filter, that ExcludeSelf is honoured, and that
 * the dying card passes the card filter.
 */
namespace PRIDEREN.Abilities
{
	using System.Text;
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;

	[TriggerResolver(TriggerType.OnPreCreatureDie)]
    public class OnPreCreatureDieTrigger : TriggerBase
	{
        public OnPreCreatureDieTrigger()
			: base()
		{
		}

		protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
			return true;
		}

        protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
            if (pAbilityData.Filter != null)
            {
                // The controller test compares the dying card's controller with the ability
                // source's controller against the filter.
                if (!this.ControllerMatchesFilter(pAbilityEventData.TriggerController, pAbilityEventData.SourceController, pAbilityData.Filter))
                    return false;

                if (pAbilityData.Filter.ExcludeSelf && (pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard))
                    return false;

                // This overload also receives the whole event, not just the card.
                if (!this.CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter, pAbilityEventData))
                    return false;
            }

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();

			// The self text names the card by title, such as "When <title> is about to die,",
			// followed by the conditions clause when there is one.
			builder.AppendFormat("When {0} is about to die,", card.Title);

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();
			var filter = abilityData.Filter;

            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filter, "card", false));
            
            builder.AppendFormat(" is about to die,");

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}
	}
}
