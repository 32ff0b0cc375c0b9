/*
 * The two outcomes of a confirmation popup: confirm or close.
 */
namespace PRIDEREN.Events
{
    public enum ConfirmationPopupEvents
    {
        Confirm = 0,
        Close = 1
    }
}
