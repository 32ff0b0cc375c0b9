/*
 * Concrete dispatcher type closing EventDispatcher over ApplicationEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class ApplicationEventDispatcher : EventDispatcher<ApplicationEvents> { }
}
