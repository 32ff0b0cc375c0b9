/*
 * Game-menu actions with explicit values from zero to ten, covering navigation, the store,
 * low-health confirmation, player naming and the event-ended popup.
 */
namespace PRIDEREN.Events
{
    public enum GameMenuEvents
    {
        StoryMode = 0,
        Restart = 1,
        Next = 2,
        UpgradeVault = 3,
        ActivityLog = 4,
        RegeneratePlaneswalker = 5,
        OutOfCurrency = 6,
        HardCurrencyStore = 7,
        ConfirmLowHealth = 8,
        PlayerName = 9,
        EventEndedPopup = 10
    }
}
