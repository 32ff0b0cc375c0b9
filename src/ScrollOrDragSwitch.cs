/*
 * Sends each drag gesture either to a ScrollRect or to a list of UIDragToControlTween components.
 * OnBeginDrag decides the target once from the first delta. _lockSwitch then keeps OnDrag and
 * OnEndDrag on that same target until the next begin. DragControls is assigned from outside the
 * component. While the component is disabled, no events are forwarded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.Collections.Generic;

using Lorrorio.UI;

public class ScrollOrDragSwitch : UIBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    [SerializeField]
    private ScrollRect _scrollRect = null;

    /// <summary>
    /// When this list is null, horizontal gestures are forwarded to nothing.
    /// </summary>
    List<UIDragToControlTween> _dragControls = null;
    public List<UIDragToControlTween> DragControls
    {
        get { return _dragControls; }
        set { _dragControls = value; }
    }

    // If we need to lock a switch, ie take every drag event and determine it goes to the child, then we need to do this boolean track
    bool _dragVertical = false;
    /// <summary>
    /// If the component was disabled at OnBeginDrag, this keeps the value from the previous
    /// gesture. Before any gesture it is false, so drags go to the ScrollRect.
    /// </summary>
    bool _lockSwitch = false;

    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (this.enabled)
        {
            // Only a strictly larger vertical delta counts as vertical. Ties, including a zero
            // delta such as (3,3) or (0,0), go to the drag controls.
            _dragVertical = Mathf.Abs(eventData.delta.y) > Mathf.Abs(eventData.delta.x);

            if (_dragVertical)
            {
                _lockSwitch = false;
                _scrollRect.OnBeginDrag(eventData);
            }
            else
            {
                if (_dragControls != null)
                {
                    for (int i = 0; i < _dragControls.Count; ++i)
                    {
                        _dragControls[i].OnBeginDragForwarded(eventData);
                    }
                }

                // Lock the switch to avoid over checks for if it is vertical or not, with the bool _dragVertical
                _lockSwitch = true;
            }
        }
    }

    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (this.enabled)
        {
            if (_lockSwitch)
            {
                if (_dragControls != null)
                {
                    for (int i = 0; i < _dragControls.Count; ++i)
                    {
                        _dragControls[i].OnDragForwarded(eventData);
                    }
                }
            }
            else
            {
                _scrollRect.OnDrag(eventData);

                // The ScrollRect is enabled again on every vertical drag step, after the event has
                // been forwarded to it.
                _scrollRect.enabled = true;
            }
        }
    }

    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (this.enabled)
        {
            if (_lockSwitch)
            {
                if (_dragControls != null)
                {
                    for (int i = 0; i < _dragControls.Count; ++i)
                    {
                        _dragControls[i].OnEndDragForwarded(eventData);
                    }
                }
            }
            else
            {
                _scrollRect.OnEndDrag(eventData);
            }
        }
    }
}
