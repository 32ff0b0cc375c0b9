/*
 * Concrete dispatcher type closing EventDispatcher over ColorMasteryInfoPopupEvent.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class ColorMasteryInfoPopupEventDispatcher : EventDispatcher<ColorMasteryInfoPopupEvent> { }
}
