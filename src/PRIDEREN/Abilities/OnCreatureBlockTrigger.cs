/*
 * Decides whether a creature's block fires an ability, and writes its rules text. CheckAny applies
 * only the shared card filter to the triggering creature, and CheckThis accepts every event. The
 * descriptions read "Whenever <title> blocks," or "Whenever <subject> blocks,", with conditions
 * appended. The subject helpers return fixed phrases for the trigger and context creatures.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnCreatureBlock)]
    public class OnCreatureBlockTrigger : TriggerBase
    {
        public OnCreatureBlockTrigger()
       : base()
        { }

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        { return true; }

        /// <summary>
        /// With a filter, the blocking creature must match it; with none, every block fires the
        /// ability.
        /// </summary>
        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // No separate ExcludeSelf, counter, location or controller test runs here. The null
            // check short-circuits the &&, so CardMatchesFilter is never given a null filter.
            if (abilityData.Filter != null && !CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            { return false; }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("Whenever {0} blocks,", card.Title);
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
            stringBuilder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filter, "card"));
            stringBuilder.AppendFormat(" blocks,");

            // With conditions the result reads "Whenever <subject> blocks, <conditions>,". Without
            // them it stops after "blocks,".
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// string.Format with no arguments returns its text unchanged, so both helpers return fixed
        /// phrases.
        /// </summary>
        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        { return string.Format("the block creature"); }

        public override string GetContextSubject(CardData card, AbilityData abilityData)
        { return string.Format("the blocking creature"); }
    }
}
