/*
 * Displays one card entity in full detail: name, description, mana, power and toughness, shield,
 * type icon, evergreen effect icons, rarity texts, owned count, new tag and mastery progress.
 * RefreshData finds the CollectionCard behind the parent selection list item and hands it to
 * ShowCard, which reads the entity's components and fills every widget. Flags set by
 * SetCountShown, ShowNewCardTag and HideInformation are read inside ShowCard, so they only reach
 * the count and new tag there if set beforehand. ShowTransformCard swaps the shown entity to the
 * card's other face, switches to the fullscreen layout and keeps the loading overlay up until the
 * new art arrives.
 */
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using Lorrorio.Tween;
using Lorrorio.UI;
using PRIDEREN;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using PRIDEREN.View;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ManaData = PRIDEREN.Data.ManaData;
using TextureSizeType = PRIDEREN.Data.TextureSizeType;

public class UGUIDetailedCardView : BaseCardView
{

	[Header("UGUIDetailedCardView")]
	[SerializeField]
	TextMeshProUGUI _cardName;
	[SerializeField]
	TextMeshProUGUI _cardDescription;
	[SerializeField]
	private Text _cardCount;
	[SerializeField]
	private Text _power;
	[SerializeField]
	private Text _toughness;
	[SerializeField]
	private RawImage _cardBackground;
	[SerializeField]
	private RectMask2D _mask;

	[SerializeField]
	private List<Text> _rarityTextColored;

	[SerializeField]
	private Image _type;
	[SerializeField]
	private Image _notOwned;

	[SerializeField]
	private RectTransform _evergreenRoot;

	[SerializeField]
	private GameObject _stats;
	[SerializeField]
	private GameObject _newTag;

	[SerializeField]
	private InventoryStringView _inventoryStringView;
	[SerializeField]
	private FullscreenInventoryStringView _fullscreenInventoryStringView;

	[SerializeField]
	private GameObject _loading;

	[ShowName]
	[SerializeField]
	private TweenGroup _fullscreenInTween;

	[ShowName]
	[SerializeField]
	private TweenGroup _fullscreenOutTween;

	[SerializeField]
	private List<GameObject> _activateInFullscreenOnly;

	[SerializeField]
	private List<GameObject> _desactivateInFullscreenOnly;

	[SerializeField]
	private List<UGUICardDataHook> _dataHooks;

	[SerializeField]
	private Button _addButton;

	[SerializeField]
	private Button _removeButton;

	[SerializeField]
	private Button _transformButton;

	[SerializeField]
	protected bool _slimVersion;

	[SerializeField]
	private CardMasteryInfoView _cardMasteryInfoView;

	[SerializeField]
	private GameObject _cardInvalid;

	/// <summary>
	/// Assigned only by RefreshData; UpdateColorMasteryInfo and GetSelectionItemData read its data.
	/// </summary>
	private UISelectionListItem _selectionItem;
	/// <summary>
	/// Entity being drawn; after ShowTransformCard it is the other face while _card still holds the
	/// collection entry that supplies ownership and count.
	/// </summary>
	private Entity _data;
	private CollectionCard _card;
	private bool _isHidden;

	private bool _isCountShown;
	private bool _showNewTag;
	private bool _isInformationHidden;

	/// <summary>
	/// Id of the front face while the back face is shown; emptied when flipping back.
	/// </summary>
	private string _originalFaceId;
	private bool _editable;

	public UnityEvent OnAddCard = new UnityEvent();
	public UnityEvent OnRemoveCard = new UnityEvent();

	/// <summary>
	/// Texture captured in Awake that HideCard restores while art is loading.
	/// </summary>
	Texture _initialBg;

	/// <summary>
	/// At most one icon per evergreen type; rebuilt from scratch by each SetEffectIcons call.
	/// </summary>
	Dictionary<EvergreenType, GameObject> _evergreenIcons = new Dictionary<EvergreenType, GameObject>();

	/// <summary>
	/// Pending art load, cancelled before a new one starts.
	/// </summary>
	private ArtManager.Texture2DRequest _artRequest;

	public RawImage CardBackground
	{
		get { return _cardBackground; }
	}

	public RectMask2D CardMask
	{
		get { return _mask; }
	}

	public bool GetHidden
	{
		get { return _isHidden; }
	}

	public bool GetSlimVersion
	{
		get { return _slimVersion; }
	}

	public TweenGroup FullscreenInTween
	{
		get { return _fullscreenInTween; }
	}

	public TweenGroup FullscreenOutTween
	{
		get { return _fullscreenOutTween; }
	}

	void Awake()
	{
		_initialBg = _cardBackground.texture;
	}

    /// <summary>
    /// Clears the hidden-information flag and puts the view back into its loading state with the
    /// initial texture, so on re-enable it does not show the previous art.
    /// </summary>
    void OnDisable()
    {
        ShowInformation();
        HideCard(true);
    }

    public void RefreshData()
    {
        // Nearest UISelectionListItem up the hierarchy; if none or no CollectionCard is found,
        // _data and _card keep their previous values.
        _selectionItem = GetComponentInParent<UISelectionListItem>();

        if (_selectionItem != null)
        {
			var cardCollection = _selectionItem.data as CollectionCard;

			// A deck row holds a plain Card, so its UGUIBaseDeckCardView supplies the
			// CollectionCard to show.
			if (cardCollection == null && _selectionItem.data is Card)
			{
				var deck = _selectionItem.GetComponent<UGUIBaseDeckCardView>();
				if (deck != null)
				{
					cardCollection = deck.GetCollectionCardToDisplay();
				}
			}

			if (cardCollection != null)
			{
                _data = cardCollection.Entity;
                _card = cardCollection;
                ShowCard();
            }
        }
    }

    /// <summary>
    /// Reverses the layout reset at the start of ShowCard; the activeSelf checks skip SetActive
    /// calls that would change nothing.
    /// </summary>
    public void ActivateFullscreen()
	{
		foreach (var i in _activateInFullscreenOnly)
		{
			if (!i.gameObject.activeSelf)
			{
				i.gameObject.SetActive(true);
			}
		}

		foreach (var i in _desactivateInFullscreenOnly)
		{
			if (i.gameObject.activeSelf)
			{
				i.gameObject.SetActive(false);
			}
		}
	}

    public Entity CardData
    {
        get { return _data; }
    }

	public void DisplayMasteredCardText()
	{
		_cardMasteryInfoView.DisplayMasteredCardText();
	}

    public void SetSliderValue(float value)
    {
        _cardMasteryInfoView.SetSliderValue(value);
    }

	public void HideMasteryInfo()
    {
        _cardMasteryInfoView.SetActive(false);
    }

	public void SetNoCardMasteryInfoMode()
    {
        _cardMasteryInfoView.SetNoCardMasteryInfoMode();
    }

	protected override object GetSelectionItemData()
    {
        return _selectionItem.data;
    }

    public void ShowCard()
    {
        if (_data == null)
        {
            return;
        }

        // Each ShowCard returns to the non-fullscreen layout; callers wanting fullscreen call
        // ActivateFullscreen afterwards, as ShowTransformCard does.
        foreach (var element in _activateInFullscreenOnly)
        {
            if (element.gameObject.activeSelf)
            {
                element.gameObject.SetActive(false);
            }
        }

        foreach (var element in _desactivateInFullscreenOnly)
        {
            if (!element.gameObject.activeSelf)
            {
                element.gameObject.SetActive(true);
            }
        }

        SetCardInvalid(false);

        // CardData and EvergreenData are dereferenced below without null checks, while StatsData
        // may be absent.
        var mana = _data.GetComponent<ManaData>();
        var cardData = _data.GetComponent<CardData>();
        var statsData = _data.GetComponent<StatsData>();
        var evergreenData = _data.GetComponent<EvergreenData>();

        // Clears any not-owned dimming; ShowNotOwned has to run after ShowCard to dim the card.
        _notOwned.color = Color.clear;

        _cardName.text = DescriptionGenerator.GetTitleLocalized(cardData);
        // In the Russian locale the title gets tighter line spacing; the locale is compared in the
        // four-character code format.
        var locale = InitializeLocalizationService.GetLocalCode(SystemLanguage.Russian);
        if (Lorrorio.Localization.Localization.GetLocale() == Lorrorio.Localization.Data.LocalizationDataUtils.FormatToFourCharsCode(locale))
        {
            _cardName.lineSpacing = -7.5f;
        }
        _cardName.color = ManaUtilities.GetCardTextColor(mana);
        _cardDescription.text = DescriptionGenerator.GetDescriptionLocalized(cardData);
        SetMana(mana);
        // The flip button appears for any transform type other than single-sided.
        _transformButton.gameObject.SetActive(cardData.TransformType != CardTransformType.SingleSided);

        UpdateColorMasteryInfo();

        SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(cardData));

        // Stats show only for creatures with nonzero toughness; a creature with toughness 0 gets
        // no stats panel.
        if (statsData != null
            && statsData.Toughness != 0
            && cardData.Types.Contains(CardType.Creature))
        {
            _stats.SetActive(true);
            _power.text = statsData.Power.ToString();
            _toughness.text = statsData.Toughness.ToString();
        }
        else
        {
            _stats.SetActive(false);
        }

        // Shield is taken only from support cards; everything else passes 0.
        var shieldCount = 0;
        if (statsData != null
            && cardData.Types.Contains(CardType.Support))
        {
            shieldCount = statsData.Shield;
        }

        var cannotBeDestroyed = evergreenData.Types.Contains(EvergreenType.CantBeDestroyed);
        SetShieldCount(shieldCount, cannotBeDestroyed);

        _type.sprite = IconFactory.Instance.GetCardTypeIcon(cardData.Types, cardData.Rarity);
        // Masterpiece icons keep their own colors under a white tint; other rarities are tinted
        // with the rarity color.
        _type.color = cardData.Rarity == Rarity.Masterpiece ? Color.white : IconFactory.Instance.GetRarityColor(cardData.Rarity);
        SetEffectIcons(evergreenData);
        SetColor(mana);

        var hasJumpStart = evergreenData.Types.Contains(EvergreenType.JumpStart);
        // The JumpStart animation needs both the evergreen and the JumpStartAnimationEnabled flag
        // set by the caller.
        if (hasJumpStart && JumpStartAnimationEnabled)
        {
            ShowJumpStartAnimation();
        }

        SetRarity(cardData.Series, cardData.Rarity);
        // For owned cards with quantity 3 the count reads "x 3"; its parent shows only when
        // SetCountShown(true) was called. When the new tag was not requested it is left as it was.
        if (_card.Owned)
        {
            if (_cardCount != null)
            {
                _cardCount.text = "x " + _card.Quantity.ToString();
                _cardCount.transform.parent.gameObject.SetActive(_isCountShown);
            }

            if (_showNewTag && !_isInformationHidden)
            {
                _newTag.SetActive(ApplicationContextProxy.UserProfile.Collection.IsCardNew(_data.Id));
            }
        }
        else
        {
            if (_cardCount != null)
            {
                _cardCount.transform.parent.gameObject.SetActive(false);
            }
            _newTag.SetActive(false);
        }

        // Hooks run after the standard widgets are filled and receive the same entity.
        foreach (var hook in _dataHooks)
        {
            hook.HookData(_data);
        }

        var hasVanguard = evergreenData.Types.Contains(EvergreenType.Vanguard);

        // Layout always uses the default texture size; only the vanguard flag varies.
        var textureSizeType = TextureSizeType.Default;
        SetLayout(textureSizeType, hasVanguard);
    }

    /// <summary>
    /// Flips between faces: on a front face it remembers the front id and loads TransformId,
    /// otherwise it loads the remembered front and clears the id. Example: front A with TransformId
    /// B shows B and stores A; calling again shows A and stores an empty id.
    /// </summary>
    public void ShowTransformCard()
    {
        var cardData = _data.GetComponent<CardData>();

        Entity cardEntity;
        if (cardData.TransformType == CardTransformType.DoubleSidedFront)
        {
            _originalFaceId = _data.Id;
            cardEntity = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(cardData.TransformId) as Entity;
        }
        else
        {
            cardEntity = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(_originalFaceId) as Entity;

            _originalFaceId = string.Empty;
        }

        if (cardEntity != null)
        {
            _data = cardEntity;

            var artData = _data.GetComponent<CardArtData>();

            // ShowCard resets to the normal layout, so ActivateFullscreen follows it;
            // HideCard(true) then shows the loading overlay and the initial texture until the art
            // callback.
            ShowCard();
            ActivateFullscreen();

            HideCard(true);

            if (_artRequest != null)
            {
                _artRequest.Cancel();
            }

            // Tints the background with the loading color while the request runs.
            _cardBackground.color = ArtManager.LoadingColor;
            // Art is fetched from the series and art id path using the fullscreen rect and fitted
            // to the mask; the completion callback removes the loading overlay.
            _artRequest = ArtManager.RequestRawImageTextureWithMask(artData, CardBackground, CardMask.rectTransform,
                Constants.kPreviewReference, artData.FullscreenRect, ArtManager.GetCardArtPath(cardEntity.GetComponent<CardData>().Series.ToString(), artData.ArtId),() =>
                {
                    HideCard(false);
                });
        }
    }

    /// <summary>
    /// Reads the list item's data rather than _card, so for a plain Card it returns and leaves the
    /// mastery view untouched. The threshold comes from configuration by rarity, with Common and
    /// any unlisted rarity using the common value.
    /// </summary>
    private void UpdateColorMasteryInfo()
    {
        var cardCollection = _selectionItem.data as CollectionCard;
        if (cardCollection == null)
        {
            return;
        }

        var configurations = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
        var masteryLevelStep = configurations.GetConfigurationValue<int>("xp_to_mastery_common");
        var masteryLevelUncommonStep = configurations.GetConfigurationValue<int>("xp_to_mastery_uncommon");
        var masteryLevelRareStep = configurations.GetConfigurationValue<int>("xp_to_mastery_rare");
        var masteryLevelMythicStep = configurations.GetConfigurationValue<int>("xp_to_mastery_mythic");
        var masteryLevelMasterPieceStep = configurations.GetConfigurationValue<int>("xp_to_mastery_masterpiece");

        // Unowned cards have no mastery progress, so the view is hidden.
        if (!cardCollection.Owned)
        {
            HideMasteryInfo();
            return;
        }

        var cardCollectionXpValue = cardCollection.Xp;

        var cardData = _data.GetComponent<CardData>();
        int currentXPValueToUpgrade;

        switch (cardData.Rarity)
        {
            case Rarity.Uncommon:
                currentXPValueToUpgrade = masteryLevelUncommonStep;
                break;
            case Rarity.Rare:
                currentXPValueToUpgrade = masteryLevelRareStep;
                break;
            case Rarity.Mythic:
                currentXPValueToUpgrade = masteryLevelMythicStep;
                break;

            case Rarity.Masterpiece:
                currentXPValueToUpgrade = masteryLevelMasterPieceStep;
                break;

            default:
                currentXPValueToUpgrade = masteryLevelStep;
                break;
        }

        // Example: 30 xp against a threshold of 120 sets the slider to 0.25; 120 or more shows the
        // mastered text. A threshold of 0 always counts as mastered, so the division is never
        // reached with 0.
        if (cardCollectionXpValue >= currentXPValueToUpgrade)
        {
            DisplayMasteredCardText();
        }
        else
        {
            var cardMasteryValue = (float)cardCollectionXpValue / currentXPValueToUpgrade;
            SetSliderValue(cardMasteryValue);
        }
    }

    public void ShowInformation()
    {
        _isInformationHidden = false;
    }

    /// <summary>
    /// Also drops the new-tag request; ShowInformation does not restore it, so ShowNewCardTag must
    /// be called again.
    /// </summary>
    public void HideInformation()
    {
        _isInformationHidden = true;
        _showNewTag = false;
    }

    /// <summary>
    /// 60% black overlay; ShowCard resets it to clear.
    /// </summary>
    public void ShowNotOwned()
    {
        if (_notOwned != null)
        {
            _notOwned.color = new Color(0, 0, 0, 0.6f);
        }
    }

    /// <summary>
    /// The inventory string is a localization key; null or empty hides the view.
    /// </summary>
    public void ShowInventoryString(CardData cardData)
    {
        if (_inventoryStringView != null)
        {
            string inventoryString = cardData.InventoryString;
            if (!string.IsNullOrEmpty(inventoryString))
            {
                string localizedInventoryString = Localization.GetString(inventoryString);
                _inventoryStringView.SetText(localizedInventoryString);
                _inventoryStringView.Show();
            }
            else
            {
                _inventoryStringView.Hide();
            }
        }
    }

    /// <summary>
    /// Fullscreen variant; it runs only when the regular inventory view is assigned and, with no
    /// key, hides both views.
    /// </summary>
    public void ShowFullscreenInventoryString(CardData cardData)
    {
        if (_inventoryStringView != null)
        {
            string inventoryString = cardData.InventoryFullscreenString;
            if (!string.IsNullOrEmpty(inventoryString))
            {
                string localizedInventoryString = Localization.GetString(inventoryString);
                _fullscreenInventoryStringView.SetText(localizedInventoryString);
                _fullscreenInventoryStringView.Show();
            }
            else
            {
                _inventoryStringView.Hide();
                _fullscreenInventoryStringView.Hide();
            }
        }
    }

    /// <summary>
    /// Records the request so a later ShowCard also shows the tag; _data must already be set.
    /// </summary>
    public void ShowNewCardTag( )
    {
		_showNewTag = true;
		if (!_isInformationHidden)
		{
			_newTag.SetActive(ApplicationContextProxy.UserProfile.Collection.IsCardNew(_data.Id));
		}
    }

    /// <summary>
    /// Only acts in edit mode; shows add and hides remove, ShowDeleteButton does the reverse.
    /// </summary>
    public void ShowAddButton()
    {
        if (_editable)
        {
            _addButton.gameObject.SetActive(true);
            _removeButton.gameObject.SetActive(false);
        }
    }

    public void ShowDeleteButton()
    {
        if (_editable)
        {
            _addButton.gameObject.SetActive(false);
            _removeButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// textFullscreenTitle belongs to the base view; both texts recompute their masking.
    /// </summary>
    public void UpdateFontAsset()
    {
        _cardDescription.RecalculateMasking();
        textFullscreenTitle.RecalculateMasking();
    }

    /// <summary>
    /// After the base rarity display, each colored text gets the rarity color; Common hides it and
    /// other listed rarities show their localized name. A rarity not listed keeps its previous text
    /// and visibility.
    /// </summary>
    public override void SetRarity(SeriesType serie, Rarity rarity)
    {
        base.SetRarity(serie, rarity);

        foreach (var rarityText in _rarityTextColored)
        {
            rarityText.color = IconFactory.Instance.GetRarityColor(rarity);
            switch (rarity)
            {
                case Rarity.Common:
                    rarityText.gameObject.SetActive(false);
                    break;
                case Rarity.Uncommon:
                    rarityText.gameObject.SetActive(true);
                    rarityText.text = Localization.GetString("Card_Rarity_Uncommon");
                    break;
                case Rarity.Rare:
                    rarityText.gameObject.SetActive(true);
                    rarityText.text = Localization.GetString("Card_Rarity_Rare");
                    break;
                case Rarity.Mythic:
                    rarityText.gameObject.SetActive(true);
                    rarityText.text = Localization.GetString("Card_Rarity_Mythic");
                    break;
                case Rarity.Masterpiece:
                    rarityText.gameObject.SetActive(true);
                    rarityText.text = Localization.GetString("Card_Rarity_Masterpiece");
                    break;
            }
        }
    }

    /// <summary>
    /// Destroys all existing icons, then creates one per evergreen type, skipping Legendary on
    /// vanguard cards and repeated types. Awaken, Convoke and stored mana show a number, and
    /// flipping evergreens on a back face use the icon variant.
    /// </summary>
    public void SetEffectIcons(EvergreenData evergreenData)
    {
        _evergreenRoot.DestroyAllChildrenImmediate();

        _evergreenIcons.Clear();
        var cardData = _data.GetComponent<CardData>();
        foreach (var type in evergreenData.Types)
        {
            if (type == EvergreenType.Legendary && IsVanguard())
            {
                continue;
            }

            if (!_evergreenIcons.ContainsKey(type))
            {
                var iconView = IconFactory.Instance.CreateEffectIcon(type);
                if (iconView != null)
                {
                    // ignoreParentGroups keeps each icon raycast-able and interactable even if a
                    // parent CanvasGroup disables these.
                    var group = iconView.gameObject.AddComponent<CanvasGroup>();
                    group.blocksRaycasts = true;
                    group.interactable = true;
                    group.ignoreParentGroups = true;

                    iconView.SetParent(_evergreenRoot, false);
                    iconView.localScale = Vector3.one;
                    _evergreenIcons[type] = iconView.gameObject;

                    var ugui = iconView.GetComponent<UGUIEvergreenIconView>();
                    if (type == EvergreenType.Awaken)
                    {
                        ugui.SetIconNumber(_data.GetComponent<ManaData>().Awaken);
                    }

                    if (type == EvergreenType.Convoke)
                    {
                        var convokeCost = cardData.ConvokeCost;
                        ugui.SetIconNumber(convokeCost);
                    }

                    if (type == EvergreenType.HasStoredMana)
                    {
                        ugui.SetIconNumber(_data.GetComponent<ManaData>().StoredMana);
                    }

                    if (GameUtility.IsFlippingEvergreen(type) && cardData.TransformType == CardTransformType.DoubleSidedBack)
                    {
                        ugui.ActivateIconVariant(true);
                    }
                    var parentCanvas = GetComponentInParent<Canvas>();
                    // isLeftSide is true when the card sits left of its parent canvas's position.
                    ugui.isLeftSide = parentCanvas.transform.position.x > transform.position.x;
                }
            }
        }

        foreach (var i in _evergreenIcons)
        {
            if (!evergreenData.Types.Contains(i.Key) && i.Value != null)
            {
                UnityEngine.Object.Destroy(i.Value);
            }
        }
    }

    /// <summary>
    /// Stores the flag for the next ShowCard and applies it at once when an owned card is already
    /// shown.
    /// </summary>
    public void SetCountShown(bool isShown)
    {
        _isCountShown = isShown;

        if (_card != null && _cardCount != null && _card.Owned)
        {
            _cardCount.text = "x " + _card.Quantity.ToString();
            _cardCount.transform.parent.gameObject.SetActive(_isCountShown);
        }
    }

    public void SetCardInvalid(bool invalid)
    {
        _cardInvalid.SetActive(invalid);
    }

    /// <summary>
    /// Hiding shows the loading object and restores the initial texture with the full uvRect,
    /// undoing any crop from the mask. Unhiding only removes the overlay and leaves the loaded
    /// texture.
    /// </summary>
    public void HideCard(bool hide)
    {
        _loading.SetActive(hide);
        if (hide == true)
        {
            _cardBackground.texture = _initialBg;
            _cardBackground.uvRect = new Rect(0f, 0f, 1f, 1f);
        }

        _isHidden = hide;
    }

    /// <summary>
    /// Blanks the texts, including the base's mana cost and fullscreen title, swaps images for
    /// transparent ones, destroys evergreen and color icons and hides the edit buttons; _data,
    /// _card and _editable are kept.
    /// </summary>
    public void OnDespawned()
    {
        if (_cardCount != null)
        {
            _cardCount.text = string.Empty;
        }

        _showNewTag = false;
        _newTag.SetActive(false);

        _cardName.text = string.Empty;
        _cardDescription.text = string.Empty;
        _power.text = string.Empty;
        _toughness.text = string.Empty;
        _manaCost.text = string.Empty;
        textFullscreenTitle.text = string.Empty;

        _cardBackground.texture = IconFactory.Instance.GetTransparentTexture();

        _rarityIcon.sprite = IconFactory.Instance.GetTransparentSprite();
        _rarityIcon.color = Color.clear;

        _type.sprite = IconFactory.Instance.GetTransparentSprite();
        _type.color = Color.white;

        _evergreenRoot.DestroyAllChildrenImmediate();

        _colorRoot.DestroyAllChildrenImmediate();

		if (_addButton != null && _addButton.gameObject.activeSelf)
		{
			_addButton.gameObject.SetActive(false);
		}
		if (_removeButton != null && _removeButton.gameObject.activeSelf)
		{
			_removeButton.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Shows both buttons when enabling; ShowAddButton or ShowDeleteButton then picks one.
    /// </summary>
    public void ActivateEdit(bool activate)
    {
        _editable = activate;
        _addButton.gameObject.SetActive(activate);
        _removeButton.gameObject.SetActive(activate);
    }

    /// <summary>
    /// Raises the event only; listeners decide what adding does.
    /// </summary>
    public void OnAdd()
    {
        OnAddCard.Invoke();
    }

    public void OnRemove()
    {
        OnRemoveCard.Invoke();
    }

    public void SetSeen()
    {
        _newTag.SetActive(false);
    }

	/// <summary>
	/// This view reports no CardArt, Card or CardArtData; card data comes only through GetCardData.
	/// </summary>
	public override CardArt CardArt
	{
		get
		{
			return null;
		}
	}

	public bool JumpStartAnimationEnabled { get; set; }

	/// <summary>
	/// Returns data only when the list item holds a Card, otherwise null.
	/// </summary>
	public override CardData GetCardData()
	{
		if (GetSelectionItemData() is Card)
        {
            return (GetSelectionItemData() as Card).Data;
        }
        return null;
	}

	public override Card GetCard()
	{
		return null;
	}

	public override CardArtData GetCardArtData()
	{
		return null;
	}

	/// <summary>
	/// Reads the shown entity, so after a flip it reflects the current face.
	/// </summary>
	public override bool IsVanguard()
	{
		return _data.GetComponent<EvergreenData>().Types.Contains(EvergreenType.Vanguard);
	}
}
