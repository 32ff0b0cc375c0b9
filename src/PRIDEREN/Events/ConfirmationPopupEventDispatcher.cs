/*
 * Concrete dispatcher type closing EventDispatcher over ConfirmationPopupEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class ConfirmationPopupEventDispatcher : EventDispatcher<ConfirmationPopupEvents> { }
}
