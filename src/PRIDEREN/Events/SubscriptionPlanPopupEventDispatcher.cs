/*
 * Concrete dispatcher type closing EventDispatcher over SubscriptionPlanPopupEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class SubscriptionPlanPopupEventDispatcher : EventDispatcher<SubscriptionPlanPopupEvents> { }
}
