/*
 * Sets the layout element's preferred size each frame, in the editor too, so that it matches the
 * aspect ratio of the image's sprite, which must be set. With the width fixed, preferred height
 * follows the current width; otherwise preferred width follows the height.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof (LayoutElement))]
[RequireComponent(typeof (RectTransform))]
[RequireComponent(typeof (Image))]
public class RatioLayoutElement : MonoBehaviour
{
	[SerializeField]
	private bool _widthFixed = false;

	private LayoutElement _layoutElement;
	private RectTransform _transform;
	private Image _image;

	private void OnEnable()
	{
		_layoutElement = GetComponent<LayoutElement>();
		_transform = GetComponent<RectTransform>();
		_image = GetComponent<Image>();
	}

	private void Update() 
	{
		if (_widthFixed) 
		{
			// Example: a sprite 200 wide and 100 high with a width of 300 gives a ratio of 0.5 and
			// a preferred height of 150.
			float ratio = _image.sprite.bounds.size.y / _image.sprite.bounds.size.x;
			_layoutElement.preferredHeight = _transform.sizeDelta.x * ratio;
		}
		else
		{
			float ratio = _image.sprite.bounds.size.x / _image.sprite.bounds.size.y;
			_layoutElement.preferredWidth = _transform.sizeDelta.y * ratio;
		}
	}
}
