/*
 * Supplies the check and the rules text for a planeswalker using an ability. Only the any-card
 * form produces real text.
 */
using System.Text;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
	/// <summary>
	/// Self form is unsupported: CheckThis always fails and its text says so. CheckAny accepts
	/// every planeswalker ability use; the filter's ControlType is checked by TriggerBase.Check.
	/// </summary>
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnPlaneswalkerUseAbility)]
	public class OnPlaneswalkerUseAbilityTrigger : TriggerBase
	{
		public OnPlaneswalkerUseAbilityTrigger()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return false;
		}

		protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			return "[This] is not supported!";
		}

		/// <summary>
		/// The subject depends on ControlType: Control gives your Planeswalker, DontControl gives
		/// the Opponent Planeswalker, and any other value gives a Planeswalker. Conditions follow
		/// after a comma when present. Example: Control with no conditions produces Whenever your
		/// Planeswalker uses Ability,.
		/// </summary>
		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();
			FilterData lFilterData = abilityData.Filter;
			
			lTrigger.AppendFormat("Whenever ");
			if(lFilterData.ControlType == ControlType.Control)
			{
				lTrigger.AppendFormat("your Planeswalker");
			}
			else if(lFilterData.ControlType == ControlType.DontControl)
			{
				lTrigger.AppendFormat("the Opponent Planeswalker");
			}
			else
			{
				lTrigger.AppendFormat("a Planeswalker");
			}

			lTrigger.AppendFormat(" uses Ability,");
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}

			return lTrigger.ToString();
		}
	}
}
