/*
 * The list-item side of reordering. When a UIHoldAndDrag item that came from this element's parent
 * is dragged over the element, the pointer is compared with the element's pivot and half its
 * height. The resulting isAbove flag is passed to the parent UIReorderableListWithSeparator's
 * HoverItem. Only the vertical case is handled, so with _vertical false nothing happens.
 */
using UnityEngine;

namespace Lorrorio.UI
{
	public class UISwapPositionOnDragHover : MonoBehaviour
	{
		[SerializeField]
		private bool _forcePosition;
		/// <summary>
		/// Found once in Start. OnItemHover calls it without a null check.
		/// </summary>
		private UIReorderableListWithSeparator _reorderList;

		[SerializeField]
        private bool _vertical = true;

		private void Start()
		{
			_reorderList = GetComponentInParent<UIReorderableListWithSeparator>();
		}

		public void OnItemHover(UIHoldAndDrag item, Vector3 inputPosition, Camera uiCamera)
		{
			if (!isActiveAndEnabled) { return; }

			// Only items dragged out of this same container react here.
			if (item.SaveParent == transform.parent) {
				Vector2 localPointerPosition;
				RectTransform rectTransform = (RectTransform)transform;

				// The local point is measured from the rect's pivot, while posePosition is the
				// pivot's screen position.
				RectTransformUtility.ScreenPointToLocalPointInRectangle (rectTransform, (Vector2)inputPosition, uiCamera, out localPointerPosition);
				Vector3 posePosition = uiCamera.WorldToScreenPoint (transform.position);

				if (_vertical)
				{
					if (inputPosition.y > posePosition.y) {
						if (localPointerPosition.y - rectTransform.rect.height / 2 > 0) {
							_reorderList.HoverItem (item, this, true);
						} else {
							_reorderList.HoverItem (item, this, false);
						}
					} else {
						if (localPointerPosition.y + rectTransform.rect.height / 2 > 0) {
							_reorderList.HoverItem (item, this, true);
						} else {
							_reorderList.HoverItem (item, this, false);
						}
					}
				}
			}
		}
	}
}
