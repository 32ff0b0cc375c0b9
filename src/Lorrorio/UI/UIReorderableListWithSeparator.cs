/*
 * Manages a spacer LayoutElement that marks where a dragged item will land. Open restores its
 * captured size and lets layout count it. Close zeroes its size, excludes it from layout and parks
 * it as the last sibling. StartHold places it at the dragged item's index. HoverItem works out the
 * target index and writes it into the item's SaveSiblingIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Lorrorio.UI
{
    public class UIReorderableListWithSeparator : MonoBehaviour
	{
		[SerializeField]
		private LayoutElement _separator;
		private RectTransform _separatorRect;
		private Vector2 _separatorSize;
		private bool _isOpen;

		private void Start ()
		{
			// Forcing _isOpen to true makes the Close call below run, so the separator starts
			// hidden after its size is captured.
			_isOpen = true;
			_separatorRect = _separator.transform as RectTransform;
			_separatorSize = _separatorRect.sizeDelta;
			Close ();
        }

		public void StartHold(UIHoldAndDrag item)
		{
			if (item.transform != null) {
				int index = item.transform.GetSiblingIndex ();
				Open ();
				MoveSeparatorToIndex (index);
			}
		}

		/// <summary>
		/// Counts the UISwapPositionOnDragHover children before zoneItem, skipping children without
		/// one, such as the separator. Example: children [A, separator, B, C] with zoneItem C gives
		/// 2. If zoneItem isn't found, it returns the total count.
		/// </summary>
		private int GetItemIndex(UISwapPositionOnDragHover zoneItem)
		{
			int count = 0;
			for (int i = 0; i < transform.childCount; ++i) {
				UISwapPositionOnDragHover item = transform.GetChild (i).GetComponent<UISwapPositionOnDragHover> ();
				if (item != null) 
				{
					if (item != zoneItem) {
						count++;
					}
					else 
					{
						break;
					}
				}
			}
			return count;
		}

		private void MoveSeparatorToIndex(int index)
		{
			if (_separator.transform.GetSiblingIndex() != index)
			{
				_separator.transform.SetSiblingIndex (index);
			}
		}

		public void HoverItem(UIHoldAndDrag draggedItem, UISwapPositionOnDragHover zoneItem, bool isAbove)
		{
			Open ();
            int itemIndex = GetItemIndex(zoneItem);
            if (isAbove) 
			{
				draggedItem.SaveSiblingIndex = itemIndex;
			} else
			{
				// Below the hovered item means the next slot. For example, item index 2 gives 3.
				draggedItem.SaveSiblingIndex = itemIndex + 1;
			}
			MoveSeparatorToIndex (draggedItem.SaveSiblingIndex);
        }

		public void Close()
		{
			if (_isOpen) {
				_isOpen = false;
				_separator.ignoreLayout = true;
				_separatorRect.sizeDelta = Vector2.zero;
				_separator.transform.SetAsLastSibling();
			}
		}

		public void Open()
		{
			if (!_isOpen) {
				_isOpen = true;
				_separator.ignoreLayout = false;
				_separatorRect.sizeDelta = _separatorSize;
			}
		}
	}
}
