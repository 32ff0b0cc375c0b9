/*
 * Concrete dispatcher type closing EventDispatcher over PlayerProgressionStateEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class PlayerProgressionStateEventDispatcher : EventDispatcher<PlayerProgressionStateEvents> { }
}
