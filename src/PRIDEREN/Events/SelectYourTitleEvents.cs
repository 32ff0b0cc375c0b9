/*
 * The title picker's single event is Close, with value zero.
 */
namespace PRIDEREN.Events
{
    public enum SelectYourTitleEvents
    {
        Close = 0
    }
}
