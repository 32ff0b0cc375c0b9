/*
 * Decides whether a token about to spawn fires an ability, and describes it. The self form always
 * fires. The filtered form checks the token against the card filter with the event data, then
 * ExcludeSelf, then whether the token's controller matches the source's controller as the filter
 * requires. The self description holds only the conditions clause.
 */
namespace PRIDEREN.Abilities
{
	using System.Text;
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;

	[TriggerResolver(TriggerType.OnPreSpawnToken)]
    public class OnPreSpawnTokenTrigger : TriggerBase
	{
        public OnPreSpawnTokenTrigger()
			: base()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

        protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
			// The token about to spawn is the trigger card. It must pass the card filter, which is
			// also handed the event.
			if(!base.CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter, pAbilityEventData))
				return false;

            if (pAbilityData.Filter.ExcludeSelf && (pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard))
                return false;

			if(pAbilityData.Filter != null)
			{
				// Control needs the same controller for source and token, and DontControl needs
				// different ones. Other control types skip this test.
				switch(pAbilityData.Filter.ControlType)
				{
					case ControlType.Control:
                    if (pAbilityEventData.SourceController != pAbilityEventData.TriggerController)
							return false;
						break;

					case ControlType.DontControl:
                    if (pAbilityEventData.SourceController == pAbilityEventData.TriggerController)
							return false;
						break;
				}
			}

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

			// Control gives "whenever you are about to spawn <subject>,", with the subject built
			// on the noun "token". Any gives "whenever <subject> is about to be casted,".
			builder.Append("whenever");

			if(filter.ControlType == ControlType.Control)
			{
				builder.Append(" you are about to spawn");
			}
			else if(filter.ControlType == ControlType.DontControl)
			{
				builder.Append(" your opponent is about to spawn");
			}

			builder.AppendFormat(" {0}", DescriptionGenerator.GetSubject(filter, "token", false));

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
