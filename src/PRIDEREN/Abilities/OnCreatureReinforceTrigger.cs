/*
 * Decides whether a creature being reinforced fires an ability, and writes its rules text.
 * CheckAny runs the card filter, then self exclusion, then a controller test driven by
 * ControlType, and rejects on the first failure. CheckThis accepts every event. The descriptions
 * read "When <title> is reinforced," or "Whenever <subject> is reinforced,", with conditions
 * appended.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnReinforced)]
    public class OnCreatureReinforceTrigger : TriggerBase
    {
        public OnCreatureReinforceTrigger()
       : base()
        { }

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        { return true; }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            { return false; }
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            { return false; }

            if (abilityData.Filter != null)
            {
                // Control requires the source and the reinforced card to share a controller,
                // DontControl requires different controllers, and any other value skips the test.
                // For example, if both belong to the same player, Control passes and DontControl
                // rejects.
                switch (abilityData.Filter.ControlType)
                {
                    case ControlType.Control:
                        if (abilityEventData.SourceController != abilityEventData.TriggerController)
                        { return false; }
                        break;
                    case ControlType.DontControl:
                        if (abilityEventData.SourceController == abilityEventData.TriggerController)
                        { return false; }
                        break;
                }
            }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // With conditions the result is "When <title> is reinforced, <conditions>,". Without
            // them it ends after the first comma.
            stringBuilder.AppendFormat("When {0} is reinforced,", card.Title);
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            var filter = abilityData.Filter;
            // The subject comes from DescriptionGenerator with "card" as the noun passed in.
            stringBuilder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filter, "card"));
            stringBuilder.AppendFormat(" is reinforced,");

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }
    }
}
