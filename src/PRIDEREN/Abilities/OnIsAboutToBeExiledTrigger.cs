/*
 * Decides whether an ability fires when a card is about to be exiled, and builds the rules text
 * for it. CheckThis accepts every such event for the self form. CheckAny runs the any-card form
 * through a chain of rejections: filter match, self exclusion, controller relation, then zone.
 * Both description methods end the trigger clause with a comma and add the condition text only
 * when conditions exist.
 */
using System.Text;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Abilities
{
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnIsAboutToBeExiled)]
	public class OnIsAboutToBeExiledTrigger : TriggerBase
	{
		public OnIsAboutToBeExiledTrigger()
		{
		}

		/// <summary>
		/// The self form adds no test of its own and returns true for every event.
		/// </summary>
		protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
			return true;
		}

		/// <summary>
		/// Returns false at the first failing test. Reaching the end means the trigger card matched
		/// the filter, was not the source while ExcludeSelf is set, had the required controller
		/// relation and sat in the named zone.
		/// </summary>
		protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
			if (!base.CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter, null))
			{
				return false;
			}

			if (pAbilityData.Filter.ExcludeSelf && pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard)
			{
				return false;
			}

			if (pAbilityData.Filter != null)
			{
				// Control needs the source's controller and the trigger's controller to be the
				// same, and DontControl needs them to differ. Any other ControlType skips this
				// test.
				switch (pAbilityData.Filter.ControlType)
				{
					case ControlType.Control:
						if (pAbilityEventData.SourceController != pAbilityEventData.TriggerController)
						{
							return false;
						}
						break;
					case ControlType.DontControl:
						if (pAbilityEventData.SourceController == pAbilityEventData.TriggerController)
						{
							return false;
						}
						break;
				}

				// When the filter names a location, the trigger card must currently sit there; a
				// card in any other zone never fires.
				if (pAbilityData.Filter.LocationType != LocationType.Any && pAbilityData.Filter.LocationType != LocationType.None && pAbilityData.Filter.LocationType != pAbilityEventData.TriggerCard.Location)
				{
					return false;
				}
			}

			return true;
		}

		protected override string GetDescriptionThis(CardData pCard, AbilityData pAbilityData)
		{
			StringBuilder lTrigger = new StringBuilder();

			lTrigger.AppendFormat("When {0} is about to be exiled,", pCard.Title);
			if (pAbilityData.Conditions != null && pAbilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(pCard, pAbilityData.Conditions));
			}

			return lTrigger.ToString();
		}

		protected override string GetDescriptionAny(CardData pCard, AbilityData pAbilityData)
		{
			StringBuilder lTrigger = new StringBuilder();
			FilterData lFilterData = pAbilityData.Filter;
			
			lTrigger.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(lFilterData, "card", false));
			lTrigger.AppendFormat(" is about to be exiled,");
			if (pAbilityData.Conditions != null && pAbilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(pCard, pAbilityData.Conditions));
			}

			return lTrigger.ToString();
		}

		/// <summary>
		/// Returns a fixed phrase that names the trigger card, for text that refers back to it.
		/// </summary>
		public override string GetTriggerSubject(CardData pCard, AbilityData pAbilityData)
		{
			return "that card";
		}
	}
}
