/*
 * Concrete dispatcher type closing EventDispatcher over SelectYourAvatarEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class SelectYourAvatarEventDispatcher : EventDispatcher<SelectYourAvatarEvents> { }
}
