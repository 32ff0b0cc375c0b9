/*
 * Concrete dispatcher type closing EventDispatcher over SelectYourTitleEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class SelectYourTitleEventDispatcher : EventDispatcher<SelectYourTitleEvents> { }
}
