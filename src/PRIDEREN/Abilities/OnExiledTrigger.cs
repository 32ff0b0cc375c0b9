/*
 * Decides whether an exile trigger fires and writes its rules text. The This form checks only
 * where the exiled card was before, against LastLocationType. The Any form runs a chain of checks
 * on the exiled card, read from the event's trigger card, and returns false at the first one that
 * fails: filter match, ExcludeSelf, controller comparison, previous location against LocationType,
 * then three converted-cost comparisons. Each cost comparison is skipped when its ComparisonType
 * is None.
 */
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using System.Text;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities{
    [TriggerResolver(TriggerType.OnExiled)]
    public class OnExiledTrigger : TriggerBase
	{

        public OnExiledTrigger()
        {
		}

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // LastLocationType of Any or None accepts any origin. Any other value must equal the
            // card's PreviousLocation.
            if(abilityData.Filter.LastLocationType != LocationType.Any && abilityData.Filter.LastLocationType != LocationType.None && abilityEventData.TriggerCard.PreviousLocation != abilityData.Filter.LastLocationType)
            {
                return false;
            }

            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            if(!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            {
                return false;
            }

            // ExcludeSelf stops the ability's own card from triggering it when that card is
            // exiled.
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            {
                return false;
            }

            if(abilityData.Filter != null)
            {
                // Control requires the exiled card's controller to equal the source's controller,
                // and DontControl requires a different one. Other values do not restrict.
                switch(abilityData.Filter.ControlType)
                {
                case ControlType.Control:
                    if (abilityEventData.SourceController != abilityEventData.TriggerController)
                    {
                        return false;
                    }
                    break;
                case ControlType.DontControl:
                    if (abilityEventData.SourceController == abilityEventData.TriggerController)
                    {
                        return false;
                    }
                    break;
                default :
                    break;
                }
            }

            // The Any form tests the origin against LocationType, while the This form uses
            // LastLocationType. None and Any turn the test off. Any other value must equal
            // PreviousLocation.
            if(abilityData.Filter.LocationType != abilityEventData.TriggerCard.PreviousLocation && (abilityData.Filter.LocationType != LocationType.None && abilityData.Filter.LocationType!= LocationType.Any))
            {
                return false;
            }

            // This compares the card's accumulated converted casting cost using the filter's
            // Check. A ComparisonType of None skips it.
            if (abilityData.Filter.ConvertedCostAccumulated.ComparisonType != ComparisonType.None && !abilityData.Filter.ConvertedCostAccumulated.Check(abilityEventData.TriggerCard.Mana.ConvertedCastingCostAccumulated))
            {
                return false;
            }

            // The same test applied to the remaining converted casting cost.
            if (abilityData.Filter.ConvertedCostRemaining.ComparisonType != ComparisonType.None && !abilityData.Filter.ConvertedCostRemaining.Check(abilityEventData.TriggerCard.Mana.ConvertedCastingCostRemaining))
            {
                return false;
            }

            // The same test applied to the card's converted casting cost.
            if (abilityData.Filter.ConvertedCost.ComparisonType != ComparisonType.None && !abilityData.Filter.ConvertedCost.Check(abilityEventData.TriggerCard.Mana.ConvertedCastingCost))
            {
                return false;
            }

            return true;
        }



        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendFormat("When {0} is exiled,", card.Title);

            // The origin clause is added after the comma that already ends "is exiled,". It is
            // formatted from the enum name.
            if(abilityData.Filter.LastLocationType != LocationType.Any && abilityData.Filter.LastLocationType != LocationType.None)
            {
                builder.AppendFormat(" and was on {0}", abilityData.Filter.LastLocationType.ToString());
            }

            if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            FilterData filterData = abilityData.Filter;

            // The Any form's subject comes from the filter. Its text includes none of the location
            // or cost restrictions checked above.
            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filterData));

            builder.AppendFormat(" is exiled,");

            if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        {
            // A fixed phrase that effect text uses for the exiled card.
            return "that card";
        }
    }

}
