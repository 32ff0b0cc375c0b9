/*
 * Pre-fight outcomes, including a locked planeswalker and a deck with missing cards.
 */
namespace PRIDEREN.Events
{
    public enum PreFightEvents
    {
        Close = 0,
        Validate = 1,
        OverwriteDeck = 2,
        PlaneswalkerLocked = 3,
        DeckMissingCards = 4
    }
}
