/*
 * Resolves the awaken trigger, fired when a card's awaken is filled. The This case always matches.
 * The Any case requires the triggering card to pass the shared card filter, to differ from the
 * source when ExcludeSelf is set, and to satisfy the controller rule, and it rejects at the first
 * failed test. The descriptions name the card by title or by filter subject and append conditions,
 * and effect text calls the trigger "that card".
 */
using System.Text;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnAwaken)]
    public class OnAwakenTrigger : TriggerBase
    {
        #region Constructors
        public OnAwakenTrigger()
            : base()
        {
        }
        #endregion

        #region Methods
        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            return true;
        }


        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // CardMatchesFilter, from the base class, applies the filter's card rules to the card
            // whose awaken filled.
            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            {
                return false;
            }

            // ExcludeSelf keeps an ability from firing on its own card's awaken. When the source
            // and the trigger are the same card, this returns false.
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            {
                return false;
            }

            // Control keeps only events where the ability's controller also controls the
            // triggering card. DontControl keeps only events where the controllers differ, and
            // every other value passes.
            if (abilityData.Filter != null)
            {
                // Check who control filters.
                switch (abilityData.Filter.ControlType)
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
                    default:
                        // No change.
                        break;
                }
            }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Yields "When <title>'s awaken is filled," with any conditions appended after a
            // space.
            stringBuilder.AppendFormat("When {0}'s awaken is filled,", card.Title);
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            FilterData lFilterData = abilityData.Filter;
            stringBuilder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(lFilterData, "card"));
            // Joins directly onto the subject with no space, giving "Whenever <subject>'s awaken
            // is filled,".
            stringBuilder.AppendFormat("'s awaken is filled,");
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        {
            return "that card";
        }
        #endregion
    }
}
