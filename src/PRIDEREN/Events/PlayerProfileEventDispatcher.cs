/*
 * Concrete dispatcher type closing EventDispatcher over PlayerProfileEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
    public class PlayerProfileEventDispatcher : EventDispatcher<PlayerProfileEvents> { }
}
