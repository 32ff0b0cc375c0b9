/*
 * Turns the source card's option tags into a number and compares it with the filter's Count. It
 * derives from StoredManaCondition but replaces both Check and GetDescription, so the stored-mana
 * logic does not run here.
 */
using System.Text;

namespace PRIDEREN.Data
{
    [Conditions.ConditionResolver(ConditionType.SelectedOption)]
    public class SelectedOptionCondition : StoredManaCondition
    {
        public override bool Check(Abilities.AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            FilterData filterData = pConditionData.Filter;
            if (filterData == null || filterData.Count == null)
            {
                return false;
            }

            // Tag SelectOption1 gives 1 and SelectOption2 gives 2, checked in that order. A card
            // with neither tag gives 0.
            int selectedNumber = 0;
            Tags cardTags = pAbilityEventData.SourceCard.GetComponent<Tags>();
            if (cardTags.Has("SelectOption1"))
            {
                selectedNumber = 1;
            }
            else if (cardTags.Has("SelectOption2"))
            {
                selectedNumber = 2;
            }

            return filterData.Count.Check(selectedNumber);
        }

        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filterData = conditionData.Filter;
            if (filterData == null || filterData.Count == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            string sDescStoredOption = "first";
            // Only the count's value picks the wording: 2 gives 'later' and any other value gives
            // 'first'. The comparison type is not described. Source types other than This and Any
            // give empty text.
            if (filterData.Count.Value == 2)
            {
                sDescStoredOption = "later";
            }
            switch (conditionData.SourceType)
            {
                case SourceType.This:
                    sb.AppendFormat("{0} selected the " + sDescStoredOption + " option", cardData.Title);
                    break;
                case SourceType.Any:
                    sb.AppendFormat("{0} selected the " + sDescStoredOption + " option", "the owner of the card");
                    break;
            }
            return sb.ToString();
        }
    }
}
