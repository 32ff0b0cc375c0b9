/*
 * Raises _OnClick when its object is clicked. The list controller attaches one of these to its
 * viewport to clear the selection.
 */
namespace Lorrorio.UI
{
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;

	public class ListViewUnselect : MonoBehaviour, IPointerClickHandler
	{
		public UnityEvent _OnClick = new UnityEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (_OnClick != null)
			{
				_OnClick.Invoke();
			}
		}
	}
}
