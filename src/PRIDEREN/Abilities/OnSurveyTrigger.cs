/*
 * Decides whether a surveil event fires an ability. The self form always fires. The filtered form
 * requires the card filter to pass and then honours ExcludeSelf. Both description methods return
 * an empty string, so this trigger contributes no rules text.
 */
namespace PRIDEREN.Abilities
{
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;

	[TriggerResolver(TriggerType.OnSurveil)]
    public class OnSurveyTrigger : TriggerBase
	{
        public OnSurveyTrigger()
			: base()
		{
		}

		protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
			return true;
		}

        protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
            // The trigger card must pass the shared card filter before ExcludeSelf is considered.
            if (!this.CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter))
                return false;

			if(pAbilityData.Filter.ExcludeSelf && (pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard))
				return false;
			
			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			return string.Empty;
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			return string.Empty;
		}
	}
}
