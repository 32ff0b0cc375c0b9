/*
 * Decides whether a trigger fires when a card is put into a graveyard from any zone, and writes
 * its rules text. The This form fires unconditionally. The Any form runs the library matcher on
 * the trigger card, with the source card as the reference, then applies the filter's ControlType.
 * This resolver has no ExcludeSelf check. With a null filter, every card passes.
 */
using UnityEngine;
using PRIDEREN.Data;
using System.Text;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities {
    [TriggerResolver(TriggerType.OnEnterGraveyardFromAnywhere)]
    public class OnEnterGraveyardFromAnywhereTrigger : TriggerBase {

        public OnEnterGraveyardFromAnywhereTrigger()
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
                // The library matcher takes a collection, so the card is wrapped in a one-element
                // list. The source card is the reference, and the event data is passed along.
                if (!Library.CardsMatchesFilter(new System.Collections.Generic.List<Card>() {
                        pAbilityEventData.TriggerCard }, pAbilityData.Filter, pAbilityEventData.SourceCard,1, pAbilityEventData))
                {
                    return false;
                }
                // Control and DontControl return the controller comparison at once. Control passes
                // when the controllers match, and DontControl when they differ. Any other
                // ControlType leaves the switch and falls out to true.
                switch (pAbilityData.Filter.ControlType)
                {
                    case ControlType.Control:
                        return pAbilityEventData.SourceController == pAbilityEventData.TriggerController;
                case ControlType.DontControl:
                        return pAbilityEventData.SourceController != pAbilityEventData.TriggerController;
                }
            }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendFormat("When {0} is put into a graveyard", card.Title);

            // " from anywhere" is added for every LocationType except None. The zone itself is
            // never named.
            if (abilityData.Filter.LocationType!= LocationType.None)
            {
                builder.AppendFormat(" from anywhere");
            }

            builder.Append(",");

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            FilterData filterData = abilityData.Filter;

            // The Any form's subject comes from the filter, followed by the fixed phrase " enter
            // in the graveyard,".
            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filterData));

            builder.AppendFormat(" enter in the graveyard,");

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }
        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        {
            // A fixed phrase that effect text uses for the card that went to the graveyard.
            return "that creature";
        }
    }
}
