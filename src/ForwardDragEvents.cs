/*
 * Sends drag events on to registered handlers, and can limit this to drags whose first movement
 * runs along one axis. OnBeginDrag decides once per gesture whether to forward and stores that
 * choice in a flag. The flag gates OnDrag and OnEndDrag and is cleared at the end, so a rejected
 * gesture reaches no handler at all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ForwardDragEvents : UIBehaviour,
IBeginDragHandler, IDragHandler, IEndDragHandler 
{
    public bool horizontalOnly;
    public bool verticalOnly;

	private bool forward;

	/// <summary>
	/// Each list keeps registration order, and handlers are called in that order; a handler added
	/// twice is called twice.
	/// </summary>
	private List<IBeginDragHandler> _beginDragHandlers = new List<IBeginDragHandler>();
	private List<IDragHandler> _dragHandlers = new List<IDragHandler>();
	private List<IEndDragHandler> _endDragHandlers = new List<IEndDragHandler>();
	
	public void AddHandler(IBeginDragHandler handler) {
		_beginDragHandlers.Add(handler);
	}

	public void AddHandler(IDragHandler handler) {
		_dragHandlers.Add(handler);
	}
	
	public void AddHandler(IEndDragHandler handler) {
		_endDragHandlers.Add(handler);
	}
	/// <summary>
	/// ScrollRect implements all three interfaces, so one call subscribes it to the whole gesture.
	/// </summary>
	public void AddHandler(ScrollRect handler) {
		_beginDragHandlers.Add(handler);
		_dragHandlers.Add(handler);
		_endDragHandlers.Add(handler);
	}
	
	public void OnBeginDrag(PointerEventData eventData) 
	{
        if (horizontalOnly)
        {
            // Example: a first delta of (2, 5) has |x| < |y|, so a horizontal-only forwarder
            // ignores the whole gesture; if both flags are set, only equal magnitudes pass.
            if (Mathf.Abs(eventData.delta.x) < Mathf.Abs(eventData.delta.y))
            {
                return;
            }
        }

        if (verticalOnly)
        {
            if (Mathf.Abs(eventData.delta.y) < Mathf.Abs(eventData.delta.x))
            {
                return;
            }
        }

		for (int i = 0; i < _beginDragHandlers.Count; ++i) {
			_beginDragHandlers[i].OnBeginDrag(eventData);
		}
		
		forward = true;
	}

	public void OnDrag(PointerEventData eventData) 
	{
		if (forward) {
			for (int i = 0; i < _dragHandlers.Count; ++i) {
				_dragHandlers[i].OnDrag(eventData);
			}
		}
	}

	public void OnEndDrag(PointerEventData eventData) 
	{
		if (forward) {
			for (int i = 0; i < _endDragHandlers.Count; ++i) {
				_endDragHandlers[i].OnEndDrag(eventData);
			}
			forward = false;
		}
	}
}
