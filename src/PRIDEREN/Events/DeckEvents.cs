/*
 * Deck-screen actions: cancel, buy or heal a planeswalker, invalid deck, reload, back, and close
 * favorites.
 */
namespace PRIDEREN.Events
{
    public enum DeckEvents
    {
        CancelDeck = 0,
        PurchasePlaneswalker = 1,
        HealPlaneswalker = 2,
        DeckInvalid = 3,
        Reload = 4,
        BackFromDeck = 5,
        CloseFavoriteDecks = 6
    }
}
