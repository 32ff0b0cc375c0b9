/*
 * Concrete dispatcher type closing EventDispatcher over FacebookLoginEvent.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class FacebookLoginEventDispatcher : EventDispatcher<FacebookLoginEvent> { }
}
