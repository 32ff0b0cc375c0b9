/*
 * Concrete dispatcher type closing EventDispatcher over PlayerNameEvent.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class PlayerNameEventDispatcher : EventDispatcher<PlayerNameEvent> { }
}
