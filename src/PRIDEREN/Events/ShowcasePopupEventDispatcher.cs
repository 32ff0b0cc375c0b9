/*
 * Concrete dispatcher type closing EventDispatcher over ShowcasePopupEvents.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class ShowcasePopupEventDispatcher : EventDispatcher<ShowcasePopupEvents> { }
}
