/*
 * Concrete dispatcher type closing EventDispatcher over DropChancePopupEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class DropChancePopupEventDispatcher : EventDispatcher<DropChancePopupEvents> { }
}
