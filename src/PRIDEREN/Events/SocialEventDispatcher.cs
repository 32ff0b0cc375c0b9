/*
 * Concrete dispatcher type closing EventDispatcher over SocialEvent.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class SocialEventDispatcher : EventDispatcher<SocialEvent> { }
}
