/*
 * Passes drag gestures to a tween switch, searching the scene for one when none is assigned. When
 * vertical-only scrolling is set with a scroll rect, the first movement decides the gesture. A
 * mostly horizontal start drives the switch and disables the scroll rect. A vertical start keeps
 * the scroll rect active and locks the switch until OnEndDrag, which clears the lock and
 * re-enables the scroll rect.
 */
using UnityEngine;
using Lorrorio.UI;
using UnityEngine.UI;

public class ForwardDragToSwitch : UnityEngine.EventSystems.UIBehaviour,
	UnityEngine.EventSystems.IDragHandler, 
	UnityEngine.EventSystems.IBeginDragHandler, 
	UnityEngine.EventSystems.IEndDragHandler
{
	[SerializeField]
	private UIDragToControlTweenSwitch _switchDrag;

	[SerializeField]
	private bool _scrollOnlyOnVertical;
	
	[SerializeField]
	private ScrollRect _scrollRectToLock;

	private bool _isHorizontal;

	private bool _lockSwitch;
	
	public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
	    // A strict comparison, so equal components count as vertical; e.g. delta (3, 3) gives
	    // false.
	    _isHorizontal = Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y);
	    
		if (_switchDrag == null) {
			_switchDrag = Object.FindObjectOfType<UIDragToControlTweenSwitch>();
		}
		
		if (enabled) {
			if (_scrollOnlyOnVertical && _scrollRectToLock !=null) 
			{
				if (_isHorizontal) {
					_switchDrag.OnBeginDrag(eventData);
					_scrollRectToLock.enabled = false;
				} else {
					_scrollRectToLock.enabled = true;
					_lockSwitch = true;
				}
			}
			else { 
				_switchDrag.OnBeginDrag(eventData); 
			}

		}
	}

	public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (_switchDrag == null) {
			_switchDrag = Object.FindObjectOfType<UIDragToControlTweenSwitch>();
		}
		
		// The lock set in OnBeginDrag keeps a vertical scroll from also moving the switch.
		if (enabled && !_lockSwitch) {
			_switchDrag.OnDrag(eventData);
		}
	}

	public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
	{
		_lockSwitch = false;

		if (_scrollRectToLock !=null) {
			_scrollRectToLock.enabled = true;
		}

		if (_switchDrag == null) {
			_switchDrag = Object.FindObjectOfType<UIDragToControlTweenSwitch>();
		}
		
		if (enabled) {
			_switchDrag.OnEndDrag(eventData);
		}
	}

	private void Update()
	{
	
	}
}
