/*
 * Dispatcher over ProgressionEvents with SetPlaneswalker, a UnityEvent passing a Planeswalker to
 * listeners.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Model;
using UnityEngine.Events;

namespace PRIDEREN.Events
{
    public class PlaneswalkerProgressionEvent : UnityEvent<Planeswalker> { }

    public class ProgressionEventDispatcher : EventDispatcher<ProgressionEvents>
    {
        /// <summary>
        /// A public field that is not readonly, so assigning a new instance detaches every listener
        /// added to the old one.
        /// </summary>
        public PlaneswalkerProgressionEvent SetPlaneswalker = new PlaneswalkerProgressionEvent();
    }

}
