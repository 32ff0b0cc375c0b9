/*
 * Actions from the fullscreen card view: close it or find the card.
 */
namespace PRIDEREN.Events
{
    public enum CardFullscreenStateEvents
    {
        Close = 0,
        FindCard = 1
    }
}
