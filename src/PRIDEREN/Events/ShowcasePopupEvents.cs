/*
 * Outcomes of the product showcase popup: confirm or close.
 */
namespace PRIDEREN.Events
{
    public enum ShowcasePopupEvents
    {
        Confirm = 0,
        Close = 1
    }
}
