/*
 * Passes begin, drag and end events from this UI element on to the assigned receiver, but only
 * while this component is enabled. The receiver field must be assigned before a drag starts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ForwardDrag : UIBehaviour,
IDragHandler, IBeginDragHandler, IEndDragHandler
{
	[SerializeField]
	private DragReceiver _dragReceiver;
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		if (enabled) {
			_dragReceiver.OnBeginDrag(eventData);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (enabled) {
			_dragReceiver.OnDrag(eventData);
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (enabled) {
			_dragReceiver.OnEndDrag(eventData);
		}
		
	}
}
