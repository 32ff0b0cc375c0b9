/*
 * Concrete dispatcher type closing EventDispatcher over TierUpEvent.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class TierUpEventDispatcher : EventDispatcher<TierUpEvent>{}
}
