/*
 * Concrete dispatcher type closing EventDispatcher over GenericPopupEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class GenericPopupEventDispatcher : EventDispatcher<GenericPopupEvents> { }
}
