/*
 * Pre-fight dispatcher over PreFightEvents exposing planeswalker-selection and deck-selection
 * UnityEvents. Each is a readonly instance returned by a getter-only property.
 */
using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	public class PreFightEventDispatcher : EventDispatcher<PreFightEvents>
	{
        private readonly SelectPlaneswalkerEvent _onSelectPlaneswalkerEvent = new SelectPlaneswalkerEvent();
        private readonly SelectDeckEvent _onSelectDeckEvent = new SelectDeckEvent();

        public SelectPlaneswalkerEvent OnSelectPlaneswalkerEvent
        {
            get { return _onSelectPlaneswalkerEvent; }
        }

        public SelectDeckEvent OnSelectDeckEvent
        {
            get { return _onSelectDeckEvent; }
        }
    }
}
