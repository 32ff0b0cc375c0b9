/*
 * Outcomes of the subscription-plan popup: confirm or close.
 */
namespace PRIDEREN.Events
{
    public enum SubscriptionPlanPopupEvents
    {
        Confirm = 0,
        Close = 1
    }
}
