/*
 * Concrete dispatcher type closing EventDispatcher over CardFullscreenStateEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
    public class CardFullscreenStateEventDispatcher : EventDispatcher<CardFullscreenStateEvents> { }
}
