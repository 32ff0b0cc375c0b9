/*
 * Decides whether a chapter read fires an ability, and writes its rules text. CheckAny requires
 * the reading card to pass the shared filter, then compares the source's and the reader's
 * controllers according to the filter's ControlType. CheckThis accepts every event. The
 * descriptions start with "When <title>" for the card itself or "Whenever <subject>" for filtered
 * cards, and GetTriggerSubject calls the reader "that creature".
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnChapterRead)]
    public class OnChapterReadTrigger : TriggerBase
    {
        public OnChapterReadTrigger()
       : base()
        { }

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        { return true; }

        /// <summary>
        /// The reading card must match the filter and its controller. With no filter every chapter
        /// read fires the ability.
        /// </summary>
        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            if (abilityData.Filter != null)
            {
                if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
                { return false; }

                // Control requires the source and the reading card to share a controller, and
                // DontControl requires them to differ. Any other ControlType adds no controller
                // test. For example, with both cards held by the same player, Control passes and
                // DontControl rejects.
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
            // For a card titled X with no conditions the result is "When X reads a chapter,". With
            // conditions, " <conditions>," follows.
            stringBuilder.AppendFormat("When {0} reads a chapter,", card.Title);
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
            stringBuilder.AppendFormat(" reads a chapter,");
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        { return "that creature"; }
    }
}
