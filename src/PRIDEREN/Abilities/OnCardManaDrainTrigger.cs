/*
 * Resolves the trigger raised when mana is drained from a card. The This case always matches. The
 * Any case rejects a null event, trigger card, ability or filter, then applies the card filter,
 * ExcludeSelf, and a controller rule that compares the context and source controllers under
 * AbilityControlType. The description builds its player phrase from ControlType and ends with the
 * filter subject, using "mana" as the noun.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnCardManaDrain)]
    public class OnCardManaDrainTrigger : TriggerBase
    {
        #region Constructors
        public OnCardManaDrainTrigger()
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
            // This guard runs first so that later steps can dereference Filter and TriggerCard;
            // any null fails the match.
            if (abilityEventData == null || abilityEventData.TriggerCard == null || abilityData == null || abilityData.Filter == null)
            {
                return false;
            }

            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            {
                return false;
            }

            // Rejects when the drained card is the ability's own card.
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            {
                return false;
            }

            // Check who control filters.
            if (abilityEventData.SourceController != null && abilityData.Filter.AbilityControlType != ControlType.All)
            {
                // Skipped when the source has no controller or AbilityControlType is All.
                // DontControl rejects when the context controller is the source controller, and
                // Control rejects when they differ; for example, context A and source B return
                // false.
                if (abilityData.Filter.AbilityControlType == ControlType.DontControl && abilityEventData.ContextController == abilityEventData.SourceController)
                {
                    return false;
                }
                else if (abilityData.Filter.AbilityControlType == ControlType.Control && abilityEventData.ContextController != abilityEventData.SourceController)
                {
                    return false;
                }
            }

            // Reached when every test passed or the controller test was skipped.
            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            return kLogicErrorString;
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            FilterData lFilterData = abilityData.Filter;
            stringBuilder.Append("Whenever");
            if (lFilterData.ControlType == ControlType.Control)
            {
                stringBuilder.Append(" you drain");
            }
            else if (lFilterData.ControlType == ControlType.DontControl)
            {
                stringBuilder.Append(" your opponent drains");
            }
            else
            {
                stringBuilder.Append(" any player drains");
            }
            // Example: ControlType Control gives "Whenever you drain <subject>," with "mana"
            // passed as the noun.
            stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetSubject(lFilterData, "mana"));
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }
        #endregion
    }
}
