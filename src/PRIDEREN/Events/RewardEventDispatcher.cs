/*
 * Concrete dispatcher type closing EventDispatcher over RewardEvent.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class RewardEventDispatcher : EventDispatcher<RewardEvent>{}
}
