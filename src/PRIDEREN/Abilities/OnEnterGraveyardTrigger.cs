/*
 * Decides whether a graveyard trigger fires and writes its rules text. The This form fires
 * unconditionally. The Any form checks the card put into the graveyard, read from the event's
 * trigger card, against the filter and then applies ExcludeSelf. A null filter accepts every card.
 * The This form's text can name the zone the card came from.
 */
using UnityEngine;
using PRIDEREN.Data;
using System.Text;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities {
    [TriggerResolver(TriggerType.OnEnterGraveyard)]
    public class OnEnterGraveyardTrigger : TriggerBase 
	{

        public OnEnterGraveyardTrigger()
        {
		}

        protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
        {
            return true;
        }

        protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
        {
            // A null filter skips both checks, so every card put into a graveyard triggers the
            // ability.
            if(pAbilityData.Filter != null)
            {
                if(!CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter))
                {
                    return false;
                }

                // ExcludeSelf stops the ability's own card from triggering it when that card is
                // put into a graveyard.
                if (pAbilityData.Filter.ExcludeSelf && pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard)
                {
                    return false;
                }
            }

            return true;
        }



        protected override string GetDescriptionThis(CardData pCard, AbilityData pAbilityData)
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendFormat("When {0} is put into a graveyard", pCard.Title);

            // Any LocationType other than None adds the zone, formatted from the enum name.
            // Battlefield takes "the" and every other zone takes "your". For example, Battlefield
            // produces "When X is put into a graveyard from the Battlefield,".
            if(pAbilityData.Filter.LocationType!= LocationType.None)
            {
                builder.AppendFormat(" from {0} {1}", 
                    pAbilityData.Filter.LocationType == LocationType.Battlefield ? "the" : "your", 
                    pAbilityData.Filter.LocationType);
            }

            builder.Append(",");

            if(pAbilityData.Conditions != null && pAbilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(pCard, pAbilityData.Conditions));
            }

            return builder.ToString();
        }

        protected override string GetDescriptionAny(CardData pCard, AbilityData pAbilityData)
        {
            StringBuilder builder = new StringBuilder();

            FilterData filterData = pAbilityData.Filter;

            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filterData));

            // The Any form's text never names an origin zone.
            builder.AppendFormat(" is put into a graveyard,");

            if(pAbilityData.Conditions != null && pAbilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(pCard, pAbilityData.Conditions));
            }

            return builder.ToString();
        }

        public override string GetTriggerSubject(CardData pCard, AbilityData pAbilityData)
        {
            // A fixed phrase that effect text uses for the card that went to the graveyard.
            return "that creature";
        }
    }

}
