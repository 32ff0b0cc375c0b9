namespace PRIDEREN.Data
{
    /// <summary>
    /// The card category a card type falls under, the inverse of
    /// FilterUtilities.GetCardTypesFromCategory; other types have no category.
    /// </summary>
    public static class CardTypeExtensions
    {
        public static CardCategory GetCategoryFromType(this CardType type)
        {
            switch (type)
            {
            case CardType.Creature:
                return CardCategory.Creature;
            case CardType.Spell:
                return CardCategory.Spell;
            case CardType.Support:
                return CardCategory.Support;
            default:
                return CardCategory.None;
            }
        }
    }
}
