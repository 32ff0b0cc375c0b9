/*
 * Resolves static abilities, which hold while their card is in play rather than firing on an
 * event. Only the own-card form is valid: CheckThis always passes. The any-card check logs an
 * error and fails, and the any-card description is the red logic-error marker.
 */
using System.Text;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Conditions;
using PRIDEREN.Controller;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
	/// <summary>
	/// Resolves StaticTrigger
	/// </summary>
	[TriggerResolver(TriggerType.Static)]
	public class StaticTrigger : TriggerBase
	{
		public StaticTrigger()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

		protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			// Returning false means a misconfigured any-card static ability never resolves, even
			// after the error is logged.
			Debug.LogError("[StaticTrigger] 'SourceType.Any' (i.e. Cards in play) should never resolve other static abilites!");
			return false;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			StringBuilder builder = new StringBuilder();

			builder.Append("while this card is in play,");

			if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));

			return builder.ToString();
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			return kLogicErrorString;
		}
	}
}
