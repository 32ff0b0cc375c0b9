/*
 * Choices from the color-mastery info popup: close, player profile, or SOITutorial.
 */
namespace PRIDEREN.Events
{
    public enum ColorMasteryInfoPopupEvent
    {
        ClosePopup = 0,
        PlayerProfile = 1,
        SOITutorial = 2
    }
}
