/*
 * Shows one status-effect icon. It plays add and remove tween groups, switches between a base and
 * a variant image, sets a number and colors, and builds a text hint from localization keys.
 * Whether the variant image object is active decides which key prefix, normal or alternate, names
 * the hint text. IsUsingVariant gives the same choice to the help popup. ShowDescription creates
 * the hint from its prefab only once per icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Lorrorio.Tween;
using Lorrorio.Core.Extensions;
using TMPro;

namespace PRIDEREN.View
{
public class UGUIEvergreenIconView : MonoBehaviour
{
	[SerializeField][ShowName] private TweenGroup _addEffectIconAction;
	[SerializeField][ShowName] private TweenGroup _removeEffectIconAction;
	[SerializeField] private GameObject _helpPopupPrefab;
	[SerializeField] private string _localizationKeyPrefix = null;
    [SerializeField] private string _localizationAlternateKeyPrefix = null;
	[SerializeField] private TextMeshProUGUI _numberText = null;
	[SerializeField] private Image _iconBase = null;
	[SerializeField] private Image _iconVariant = null;
    [SerializeField] private bool _isLeft = true;
	private GameObject _hint = null;
	private Image m_pMainImage;
	private bool _isShown;
	/// <summary>
	/// This holds (0,0,1), not zero: the add tweens start with X and Y scale at zero and Z left at
	/// 1.
	/// </summary>
	private static Vector3 m_vZero = new Vector3(0, 0, 1);

	public Transform OverrideHintParent { get; set; }

	public bool IsUsingVariant {
		get {
			// This is true only when an alternate prefix is set and the variant object is active.
			// It assumes _iconVariant is assigned.
			return (!string.IsNullOrEmpty(_localizationAlternateKeyPrefix) && _iconVariant.gameObject.activeSelf);
		}
	}

	public Image BaseIcon {
		get {
			return _iconBase;
		}
	}

	public Image VariantIcon {
		get {
			return _iconVariant;
		}
	}

	public string LocalizationPrefix { get { return _localizationKeyPrefix; } set { _localizationKeyPrefix = value; } }
	public string LocalizationAlternateKeyPrefix { get { return _localizationAlternateKeyPrefix; } }

    public bool isLeftSide
    {
        get { return _isLeft; }
        set { _isLeft = value; }
    }

	public void AddEffectAction() {
		if(_addEffectIconAction != null) {
			// The scale is reset before playing so the add tween grows the icon from zero.
			transform.localScale = m_vZero;
			_addEffectIconAction.PlayGroup();
		}
	}

	public IEnumerator AddEffectActionCoroutine() {
		if(_addEffectIconAction != null) {
			transform.localScale = m_vZero;
			// Waits for the add tween to finish. With no tween, the coroutine ends at once and the
			// scale is left as it was.
			yield return StartCoroutine(_addEffectIconAction.PlayAndWait());
		}
	}

	public IEnumerator RemoveEffectAction() {
		if(_removeEffectIconAction != null) {
			yield return StartCoroutine(_removeEffectIconAction.PlayAndWait());
		}

		// The icon is destroyed either way, after the remove tween finishes when one exists.
		Destroy(gameObject);
	}

	public void SetShowingHelp(bool show) {
		_isShown = show;
	}

	public virtual void ShowDescription(bool show) {
		// The hint is built only when none exists. Once _hint is set, later calls, including those
		// from ToggleDescription, skip this block.
		if(_hint == null) {
			_hint = Instantiate(_helpPopupPrefab) as GameObject;
			
			if(OverrideHintParent == null) {
				_hint.SetLayerRecursively(gameObject.layer);
				// Without an override parent, the hint goes three levels up from the icon and
				// takes the icon's layer, so the icon needs that many ancestors.
				_hint.transform.SetParent(transform.parent.parent.parent, false);
			} else {
				_hint.transform.SetParent(OverrideHintParent, false);
				
				_hint.SetLayerRecursively(OverrideHintParent.gameObject.layer);
			}
			
			// After parenting with worldPositionStays false, the hint is moved onto the icon's
			// world position.
			_hint.transform.position = transform.position;

			string prefix = _localizationKeyPrefix;

			// This uses the alternate prefix whenever the variant image is active, without the
			// non-empty check IsUsingVariant applies.
			if(IsUsingIconVariant()) {
				prefix = _localizationAlternateKeyPrefix;
			}

            // The hint gets the inverted side flag and one string: the title, a newline, then the
            // text.
            _hint.GetComponent<TextHintPopup>().Setup(!_isLeft, Lorrorio.Localization.Localization.GetString(prefix + "_Title") + "\n" +
				Lorrorio.Localization.Localization.GetString(prefix + "_Text"));

            _isShown = show;
		}
	}

	public void ToggleDescription() {
		ShowDescription(!_isShown);
	}

	public void SetIconNumber(int number) {
		if(_numberText != null) {
			_numberText.text = number.ToString();
		}
	}

	public void SetIconColor(Color color) {
		_iconBase.color = color;
	}

	public void ActivateIconVariant(bool activate) {
		if(_iconBase != null) {
			// The base image hides by disabling its component, while the variant hides by
			// deactivating its GameObject. IsUsingIconVariant reads that GameObject state.
			_iconBase.enabled = !activate;
		}

		if(_iconVariant != null) {
			_iconVariant.gameObject.SetActive(activate);
		}
	}

	public bool IsUsingIconVariant() {
		bool variantIsActive = false;

		if(_iconVariant != null && _iconVariant.gameObject.activeSelf) {
			variantIsActive = true;
		}

		return variantIsActive;
	}

    public void SetMainIconColor(Color cColor)
    {
        // The Image on this object is looked up once and cached. If there is none, the call
        // changes nothing.
        if (m_pMainImage == null)
        {
            m_pMainImage = GetComponent<Image>();
        }

        if (m_pMainImage != null)
        {
            m_pMainImage.color = cColor;
        }
    }
}
}
