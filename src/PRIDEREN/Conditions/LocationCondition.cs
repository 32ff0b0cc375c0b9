/*
 * Implements the Location condition, which tests which zone of the source controller's player
 * currently holds the ability's source card. It checks the graveyard, hand, library, or the
 * battlefield's creatures and supports according to the filter's LocationType. GetDescription
 * prints the LocationType name directly.
 */
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.Location)]
    public class LocationCondition : ConditionBase
    {
        #region CONSTRUCTOR

        public LocationCondition()
        {
        }

        #endregion

        #region OVERRIDES

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData conditionData)
        {
            Card card = pAbilityEventData.SourceCard;
            Player player = pAbilityEventData.SourceController.Player;
            // Only the source controller's own zones are searched, so a card sitting in another
            // player's zone does not match.
            switch (conditionData.Filter.LocationType)
            {
                case LocationType.Graveyard: return player.Graveyard.Contains(card);
                case LocationType.Hand: return player.Hand.Contains(card);
                case LocationType.Library: return player.Library.Contains(card);
                // The battlefield keeps creatures and supports apart, and either one containing
                // the card is enough.
                case LocationType.Battlefield: return player.Battlefield.Creatures.Contains(card) || player.Battlefield.Supports.Contains(card); 
            }
            // LocationTypes not listed above impose no requirement and pass.
            return true;

        }

        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filter = conditionData.Filter;
            return string.Format("the target is in {0} ", filter.LocationType);
        }

        #endregion
    }
}
