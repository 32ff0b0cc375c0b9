/*
 * Compares the source card's current chapter against the filter count. The chapter comes from the
 * Stats of the card's Support component, or else its Creature component. GetDescription phrases
 * the rule around the card title or the card's owner.
 */
using System;
using System.Text;
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using Opencoding.Console;

namespace PRIDEREN.Conditions
{
	[ConditionResolver(ConditionType.CurrentChapter)]
	public class CurrentChapterCondition : ConditionBase 
	{
		public override bool Check (AbilityEventData pAbilityEventData, ConditionData conditionData)
		{
			// A missing filter makes the condition fail.
			if (null == conditionData.Filter)
				return false;

			FilterData filterData = conditionData.Filter;

			Stats cardStat = null;

			// cardStat is still null here, so the Support lookup always runs; Creature is
			// consulted only when no Support stats were found.
			if(null == cardStat){
				Support supp = pAbilityEventData.SourceCard.GetComponent<Support>();
				if(null != supp)
					cardStat = supp.Stats;
			}

			if(null == cardStat){
				Creature crea = pAbilityEventData.SourceCard.GetComponent<Creature>();
				if(null != crea)
					cardStat = crea.Stats;
			}

			if (null != cardStat) {

				int currentCount = cardStat.GetCurrentChapter();
				
				// Count.Check applies the filter's comparison type to the current chapter value.
				return filterData.Count.Check (currentCount);
			}

			// A card with neither a Support nor a Creature component fails the condition.
			return false;
		}

		public override string GetDescription (CardData cardData, ConditionData conditionData)
		{
			FilterData filterData = conditionData.Filter;
			
			if (null == filterData.Count) 
			{
				return string.Empty;
			}
			
			StringBuilder sb = new StringBuilder ();
			
			// Source types other than This and Any add no subject text.
			switch (conditionData.SourceType) 
			{
			case SourceType.This:
				sb.AppendFormat("{0} is", cardData.Title);
				break;
			case SourceType.Any:
				sb.AppendFormat("{0} is", "the owner of the card");
				break;
			}
			
			sb.AppendFormat (" at {0} chapter count", DescriptionGenerator.GetComparisonValue (filterData.Count, false));
			
			// DifferenceGreaterEqual adds a comparison against the ability's target.
			if (ComparisonType.DifferenceGreaterEqual == filterData.Count.ComparisonType) {
				sb.Append (" than the target of the ability");
			}
			
			return sb.ToString();
		}
	}
}
