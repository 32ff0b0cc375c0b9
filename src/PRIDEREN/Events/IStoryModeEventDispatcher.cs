/*
 * Story-mode dispatcher that merges the plane, planeswalker and encounter events, and adds
 * story-node selection and a plain UnityEvent for showing the planeswalker.
 */
using UnityEngine.Events;

namespace PRIDEREN.Events
{
    public interface IStoryModeEventDispatcher : IPlaneEventDispatcher, IPlaneswalkerEventDispatcher, IEncounterEventDispatcher
    {
        SelectStoryNodeEvent OnSelectStoryNodeEvent { get; }

        UnityEvent OnShowPlaneswalkerEvent { get; }
    }
}
