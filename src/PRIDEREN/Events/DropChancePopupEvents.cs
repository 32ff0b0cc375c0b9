/*
 * Outcomes of the drop-chance popup: confirm or close.
 */
namespace PRIDEREN.Events
{
    public enum DropChancePopupEvents
    {
        Confirm = 0,
        Close = 1
    }
}
