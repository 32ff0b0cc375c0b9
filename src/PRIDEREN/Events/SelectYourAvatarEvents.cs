/*
 * The avatar picker's single event is Close, with value zero.
 */
namespace PRIDEREN.Events
{
    public enum SelectYourAvatarEvents
    {
        Close = 0
    }
}
