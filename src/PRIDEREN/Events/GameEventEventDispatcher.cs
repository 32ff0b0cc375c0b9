/*
 * Concrete dispatcher type closing EventDispatcher over GameEventEvent.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class GameEventEventDispatcher : EventDispatcher<GameEventEvent> { }
}
