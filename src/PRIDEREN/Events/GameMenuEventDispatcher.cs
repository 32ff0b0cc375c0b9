/*
 * Concrete dispatcher type closing EventDispatcher over GameMenuEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class GameMenuEventDispatcher : EventDispatcher<GameMenuEvents> { }
}
