/*
 * Scrolls a ScrollRect while a dragged item hovers over a UIDropZone. Each hover event, which
 * fires on hover frames after the first, moves verticalNormalizedPosition by _scrollSpeed. It
 * moves toward 1 when scrolling up and toward 0 otherwise, and is clamped to that end.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lorrorio.UI
{
	public class UIScrollOnHover : MonoBehaviour
	{
		[SerializeField]
		private UIDropZone _dropZone;
		[SerializeField]
		private ScrollRect _scrollRect;
		[SerializeField]
		private bool _scrollUp;
		/// <summary>
		/// Normalized units per hover event, which means per frame. At 0.05, the full range takes
		/// 20 frames.
		/// </summary>
		[SerializeField]
		private float _scrollSpeed = .05f;

		private void Start()
		{
			_dropZone.OnItemHoverEvent.AddListener(OnHover);
		}

		private void OnDestroy()
		{
			_dropZone.OnItemHoverEvent.RemoveListener(OnHover);
		}

		private void	OnHover(GameObject hovering)
		{
			if (_scrollUp) 
			{
				_scrollRect.verticalNormalizedPosition += _scrollSpeed;
				_scrollRect.verticalNormalizedPosition = Mathf.Min(_scrollRect.verticalNormalizedPosition, 1.0f);
			} else {
				_scrollRect.verticalNormalizedPosition -= _scrollSpeed;
				_scrollRect.verticalNormalizedPosition = Mathf.Max(_scrollRect.verticalNormalizedPosition, 0.0f);
			}
		}
	}
}
