/*
 * Forwards any pointer click on this object to an event configured in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class OnClickDispatcher : MonoBehaviour, IPointerClickHandler
{
	[SerializeField]
	private UnityEvent _onClick;

	public void OnPointerClick(PointerEventData eventData)
	{
		if (_onClick != null)
			_onClick.Invoke();
	}
}
