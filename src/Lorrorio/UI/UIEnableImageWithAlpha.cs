/*
 * Each frame, hides the image once its colour alpha is at or below 0.05, and at that same
 * threshold makes the canvas group neither interactive nor a raycast target, so faded-out elements
 * stop drawing and stop catching input.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lorrorio.UI
{
	[AddComponentMenu("Lorrorio/UI/Misc./UIEnableImageWithAlpha")]
	public class UIEnableImageWithAlpha : MonoBehaviour
	{
		[SerializeField]
		private CanvasGroup _canvasGroup;

		[SerializeField]
		private Image _image;

		void Update()
		{
			if (_image != null)
			{
				if (_image.color.a <= 0.05)
				{
					_image.enabled = false;
				}
				else
				{
					_image.enabled = true;
				}
			}

			if (_canvasGroup != null)
			{
				_canvasGroup.interactable = _canvasGroup.alpha > 0.05f;
				_canvasGroup.blocksRaycasts = _canvasGroup.alpha > 0.05f;
			}
		}
	}
}
