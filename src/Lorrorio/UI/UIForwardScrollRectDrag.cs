/*
 * Passes drag events that reach this element on to an assigned ScrollRect and UISnapScrollList, so
 * dragging over this element still scrolls the list. The snap list gets only begin and end, which
 * set and clear its dragging flag. Per-frame drag movement goes only to the ScrollRect. A target
 * that was never set is skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lorrorio.UI
{
	public class UIForwardScrollRectDrag : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[SerializeField]
		private ScrollRect _scrollRect;

		[SerializeField]
		private UISnapScrollList _snapList;

		public void SetScrollRect(ScrollRect scrollRect)
		{
			_scrollRect = scrollRect;
		}

		public void SetSnapList(UISnapScrollList snapList)
		{
			_snapList = snapList;
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (_scrollRect != null)
			{
				_scrollRect.OnBeginDrag(eventData);
			}

			if (_snapList != null)
			{
				_snapList.OnBeginDrag(eventData);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (_scrollRect != null)
			{
				_scrollRect.OnDrag(eventData);
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (_scrollRect != null)
			{
				_scrollRect.OnEndDrag(eventData);
			}

			if (_snapList != null)
			{
				_snapList.OnEndDrag(eventData);
			}
		}
	}
}
