/*
 * Concrete dispatcher type closing EventDispatcher over GameChatEvent.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class GameChatEventDispatcher : EventDispatcher<GameChatEvent> { }
}
