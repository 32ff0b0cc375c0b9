/*
 * Concrete dispatcher type closing EventDispatcher over ConnectionErrorEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class ConnectionErrorEventDispatcher : EventDispatcher<ConnectionErrorEvents> { }
}
