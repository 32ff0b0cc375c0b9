/*
 * Concrete dispatcher type closing EventDispatcher over GenericStateEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class GenericStateEventDispatcher : EventDispatcher<GenericStateEvents> { }
}
