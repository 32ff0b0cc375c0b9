/*
 * Fires an ability on a custom-named event only when three things hold: the event's custom name
 * equals the ability's, the triggering card passes the filter, and under ExcludeSelf the
 * triggering card is not the source. CheckThis accepts every event, and both descriptions are
 * empty strings.
 */
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

[TriggerResolver(TriggerType.OnCustomAbility)]
public class OnCustomAbilityTrigger : TriggerBase {

	protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData) {
		// The name test runs first, so events for a different custom ability are rejected before
		// any filter work.
		if(pAbilityData.CustomAbilityName != pAbilityEventData.CustomAbilityName) {
			return false;
		}

		if(!CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter)) {
			return false;
		}

		if(pAbilityData.Filter.ExcludeSelf && pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard) {
			return false;
		}

		return true;
	}

	protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData) {
		return true;
	}

	protected override string GetDescriptionAny(CardData card, AbilityData abilityData) {
		return string.Empty;
	}

	protected override string GetDescriptionThis(CardData card, AbilityData abilityData) {
		return string.Empty;
	}
}
