/*
 * Places a localized help popup next to an effect icon and dismisses it on the next touch or held
 * left mouse button. InitializePopup takes the icon's key prefix, using the alternate one when the
 * icon shows its variant, and fills the title and description. It then offsets the container from
 * the icon, picks the corner for the icon's side, starts from zero scale and plays the initialize
 * tween. DismissPopup returns the object to the icons pool, resets the scale and clears the icon's
 * help flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using Lorrorio.Tween;
using PathologicalGames;
namespace PRIDEREN.View
{
public class UGUIEvergreenHelpPopupGenericView : MonoBehaviour {
	[SerializeField] private Text _titleText = null;
	[SerializeField] private Text _descriptionText = null;
	[SerializeField] private Transform _popupContainer = null;
	[SerializeField] private GameObject _leftCorner = null;
	[SerializeField] private GameObject _rightCorner = null;

	[SerializeField] private TweenGroup _tweenOnInitialize = null;

	private UGUIEvergreenIconView _iconView = null;

	public void InitializePopup (UGUIEvergreenIconView iconView, Vector3 positionOffset, Vector3 rightPositionOffset, 
	                             bool overrideCanvasLayer = false) {
		if (iconView != null) 
		{
			_iconView = iconView;

			// The container stays hidden while its text, position and corners change, and is
			// turned back on once scale is zeroed.
			_popupContainer.gameObject.SetActive (false);
			string prefix = _iconView.IsUsingVariant ? _iconView.LocalizationAlternateKeyPrefix 
				: _iconView.LocalizationPrefix;

			if (_titleText != null) 
			{
				// Keys are the prefix plus "_Title" or "_Text". Only the title is upper-cased.
				_titleText.text = Localization.GetString (prefix + "_Title").ToUpper();
			}
			if (_descriptionText != null) 
			{
				_descriptionText.text = Localization.GetString (prefix + "_Text");
			}

			_popupContainer.position = _iconView.transform.position + positionOffset;

			// Icons not on the left side get the extra right offset added on top of the base
			// offset and show the right corner.
			if(!iconView.isLeftSide)
			{
				_popupContainer.position += rightPositionOffset;
				_rightCorner.SetActive(true);
				_leftCorner.SetActive(false);
			}
			else
			{
				_rightCorner.SetActive(false);
                _leftCorner.SetActive(true);
			}

			// Zero scale lets the initialize tween grow the popup from nothing.
			_popupContainer.localScale = Vector3.zero;
			_popupContainer.gameObject.SetActive(true);

			if (overrideCanvasLayer)
			{
				Canvas pCanvas = _popupContainer.GetComponent<Canvas>();

				if (pCanvas != null)
				{
					pCanvas.overrideSorting = true;
				}
			}

			// This uses Unity's object-to-bool conversion, so a missing or destroyed tween group
			// skips playback.
			if(_tweenOnInitialize)
			{
				_tweenOnInitialize.PlayGroup();
			}
		}
	}

	public void DismissPopup() {
		// This despawns this popup's own transform, so the popup must have come from the pool
		// named by Constants.kIconsPoolName.
		PoolManager.Pools[Constants.kIconsPoolName].Despawn (transform);
		_popupContainer.localScale = Vector3.zero;

		if(_iconView != null)
		{
			_iconView.SetShowingHelp (false);
			_iconView = null;
		}
	}

	void Update () {
		// This is checked every frame while active, so any touch count above zero or a held left
		// button dismisses the popup.
		if(Input.touchCount > 0 || Input.GetMouseButton(0))
		{
			DismissPopup();
		}
	}
}
}
