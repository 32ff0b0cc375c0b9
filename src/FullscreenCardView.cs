/*
 * Fills a fullscreen card display from the components of a CollectionCard's entity. SetCardData
 * caches the entity's CardData, StatsData, ManaData and EvergreenData, then sets up the title,
 * stats, shield, mana, rarity colours and labels, evergreen icons, transform button, mastery
 * panel, inventory text, count badge and layout. The transform button calls TransformCard, which
 * loads the other face from the card database, feeds it back through SetCardData and re-requests
 * the art. GetCardData, IsVanguard and GetCardArtData read the cached state, so they depend on
 * SetCardData having run. The profile customization text is cleared by each SetCardData and filled
 * only when ShowProfileCustomizationDescription is called afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.View;
using PRIDEREN.Model;
using System;
using TMPro;
using PRIDEREN.Service;
using Lorrorio.Localization;
using Lorrorio.Localization.Data;
using Lorrorio.Core.Extensions;
using PRIDEREN.Utilities;

public class FullscreenCardView : BaseCardView
{
    [Header("Fullscreen Card View")]
    [SerializeField]
    private TextMeshProUGUI _cardSubTitle;

    [SerializeField]
    private TextMeshProUGUI _cardName;

    [SerializeField]
    private TextMeshProUGUI m_pAvatarTitleDescription;

    [SerializeField]
    private TextMeshProUGUI _textPower;

    [SerializeField]
    private TextMeshProUGUI _textToughness;

    [SerializeField]
    private List<TextMeshProUGUI> _rarityTextColored;

    [SerializeField]
    private GameObject m_pManaContent;

    [SerializeField]
    private Transform _evergreenRoot;

    [SerializeField]
    private GameObject _statsRoot;

    [SerializeField]
    private Button _transformButton;

    [SerializeField]
    private CardMasteryInfoView _masteryInfoView;

    [SerializeField]
    private PRIDEREN.View.BoosterCountView _boosterCountView;

    [SerializeField]
    private InventoryStringView _inventoryStringView;
    
    

    /// <summary>
    /// Entity and component cache written by SetCardData and overwritten on every call, including
    /// the call TransformCard makes when a face is flipped.
    /// </summary>
    private Entity _entity;
    private CardData _cardData;
    private StatsData _statsData;
    private ManaData _manaData;
    private EvergreenData _evergreenData;
    private CollectionCard _collectionCard;
    /// <summary>
    /// Id of the front face, recorded when flipping away from a DoubleSidedFront card. It is
    /// cleared to empty after flipping back to that face. While it is empty, a back face flips
    /// through its own TransformId.
    /// </summary>
    private string _originalFaceId;

    public CardMasteryInfoView MasteryInfoView
    {
        get
        {
            return _masteryInfoView;
        }
    }

    public RawImage CardImage
    {
        get
        {
            return imageBackground;
        }
    }

    /// <summary>
    /// Always throws NotSupportedException. This view shows its art through the CardImage raw
    /// image, which TransformCard fills.
    /// </summary>
    public override CardArt CardArt
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public override CardData GetCardData()
    {
        return _cardData;
    }

    /// <summary>
    /// Returns null. This view is built from collection data and holds no Card.
    /// </summary>
    public override Card GetCard()
    {
        return null;
    }

    /// <summary>
    /// Reads the EvergreenData cached by SetCardData, so it needs a card to have been set first.
    /// </summary>
    public override bool IsVanguard()
    {
        return _evergreenData.Types.Contains(EvergreenType.Vanguard);
    }

    public override CardArtData GetCardArtData()
    {
        return _entity.GetComponent<CardArtData>();
    }

    protected override object GetSelectionItemData()
    {
        return null;
    }

    /// <summary>
    /// The badge shows only for more than one copy. For example, a count of 1 hides it and a count
    /// of 3 shows it.
    /// </summary>
    public void SetCardCount(int count)
    {
        _boosterCountView.SetCardCount(count);
        _boosterCountView.gameObject.SetActive(count > 1);     
    }

    /// <summary>
    /// When showMastery is false the mastery panel is hidden. When showCount is false the count
    /// badge is hidden. The components are cached first because IsVanguard, TransformCard and
    /// UpdateColorMasteryInfo read them later.
    /// </summary>
    public void SetCardData(CollectionCard collectionCard, bool showMastery = true, bool showCount = false)
    {
        _entity = collectionCard.Entity;
        _cardData = _entity.GetComponent<CardData>();
        _statsData = _entity.GetComponent<StatsData>();
        _manaData = _entity.GetComponent<ManaData>();
        _evergreenData = _entity.GetComponent<EvergreenData>();
        // Kept for TransformCard, which reads its Data, for UpdateColorMasteryInfo, which reads
        // Owned and Xp, and for the card count, which reads Quantity.
        _collectionCard = collectionCard;

        //is cardData a creature?
        _statsRoot.SetActive(_cardData.Types.Contains(CardType.Creature));
        //Title
        this.SetTitle( DescriptionGenerator.GetTitleLocalized(_cardData) );
        _cardSubTitle.text = DescriptionGenerator.GetFullscreenTitleLocalized(_cardData);

        //Description
        SetDescription(DescriptionGenerator.GetDescriptionLocalized(_cardData), false);

        //power / tougthness
        _textPower.text = _statsData.Power.ToString();
        _textToughness.text = _statsData.Toughness.ToString();

        // Resetting here clears text left from a previous card. It also makes the text object
        // inactive again, which ShowProfileCustomizationDescription requires before it will
        // rebuild the text.
        HideProfileCustomizationDescription();

        //calculate the shield quantity
        int iShield = 0;
        // A shield count is taken only for Support cards; every other type passes 0. The
        // CantBeDestroyed flag comes from the CollectionCard's own EvergreenData, not the entity
        // component cached above.
        if (_cardData.Types.Contains(CardType.Support))
        {
            iShield = _statsData.Shield;
        }
        EvergreenData pEvergreenData = collectionCard.EvergreenData;
        bool cantBeDestroyed = pEvergreenData.Types.Contains(EvergreenType.CantBeDestroyed);
        SetShieldCount(iShield, cantBeDestroyed);

        //enable mana content
        if (m_pManaContent != null)
        {
            // The mana cost is shown or hidden only when the mana container reference is assigned.
            // SetMana runs either way.
            bool bIsManaCostDisplayed = ManaUtilities.IsManaCostDisplayed(_cardData, false);
            m_pManaContent.SetActive(bIsManaCostDisplayed);
        }
        //Mana Cost
        SetMana(_manaData);
        
        //Icons and miscellaneous related to Rarity set
        var rarity = _cardData.Rarity;
        _rarityIcon.sprite = IconFactory.Instance.GetSpriteForSerie(_cardData.Series);
        _rarityIcon.color = IconFactory.Instance.GetRarityColor(rarity);
        // A Masterpiece type icon stays white; every other rarity tints it with the rarity colour.
        _typeIcon.color = rarity == Rarity.Masterpiece ? Color.white : IconFactory.Instance.GetRarityColor(rarity);

        //Masterpiece Border and icon for card view - configure only for masterpiece
        if (rarity == Rarity.Masterpiece)
        {
            // Both references are optional. For a Masterpiece they are enabled with sprites chosen
            // for the card's series, and for any other rarity they are disabled, so a reused view
            // drops them.
            if (_masterpieceBorder != null)
            {
                _masterpieceBorder.gameObject.SetActive(true);
                _masterpieceBorder.sprite = IconFactory.Instance.GetMasterpieceBorderForSerie(_cardData.Series);
            }

            if (_masterpieceIcon != null)
            {
                _masterpieceIcon.gameObject.SetActive(true);
                _masterpieceIcon.sprite = IconFactory.Instance.GetMasterpieceIconForSerie(_cardData.Series);
            }
        }
        else
        {
            if (_masterpieceBorder != null)
            {
                _masterpieceBorder.gameObject.SetActive(false);
            }

            if (_masterpieceIcon != null)
            {
                _masterpieceIcon.gameObject.SetActive(false);
            }
        }

        foreach (Image image in _rarityColored)
        {
            image.color = IconFactory.Instance.GetRarityColor(rarity);
        }

        // Each label is tinted with the rarity colour. Common hides the label, and the four other
        // listed rarities show their localized name. A rarity the switch does not list keeps the
        // label's previous text and visibility.
        foreach (TextMeshProUGUI text in _rarityTextColored)
        {
            text.color = IconFactory.Instance.GetRarityColor(rarity);

            switch (rarity)
            {
                case Rarity.Common:
                    text.gameObject.SetActive(false);
                    break;
                case Rarity.Uncommon:
                    text.gameObject.SetActive(true);
                    text.text = Localization.GetString("Card_Rarity_Uncommon");
                    break;
                case Rarity.Rare:
                    text.gameObject.SetActive(true);
                    text.text = Localization.GetString("Card_Rarity_Rare");
                    break;
                case Rarity.Mythic:
                    text.gameObject.SetActive(true);
                    text.text = Localization.GetString("Card_Rarity_Mythic");
                    break;
                case Rarity.Masterpiece:
                    text.gameObject.SetActive(true);
                    text.text = Localization.GetString("Card_Rarity_Masterpiece");
                    break;
            }
        }

        SetColor(_manaData);

        //Type and Evergreen effects display
        _evergreenRoot.DestroyAllChildren();
        _typeIcon.sprite = IconFactory.Instance.GetCardTypeIcon(_cardData.Types, _cardData.Rarity);

        // Icons from the previous card were just destroyed, so this loop rebuilds the list. Each
        // evergreen type that GameUtility.MayDisplayEvergreen allows gets one icon parented under
        // _evergreenRoot.
        for (int i = 0; i < _evergreenData.Types.Count; ++i)
        {
            EvergreenType evergreenType = _evergreenData.Types[i];

            bool mayDisplay = GameUtility.MayDisplayEvergreen(_entity, evergreenType);
            
            if (!mayDisplay)
                continue;

            var icon = IconFactory.Instance.CreateEffectIcon(evergreenType);

            if (icon != null)
            {
                var iconView = icon.GetComponent<PRIDEREN.View.UGUIEvergreenIconView>();
                // Passing false keeps the icon's local layout instead of its world position, and
                // the scale is reset to one so it sits in the root's layout at normal size.
                icon.SetParent(_evergreenRoot, false);
                icon.localScale = Vector3.one;

                // Awaken, Convoke and HasStoredMana icons show a number. The else below pairs only
                // with the HasStoredMana check, so on a DoubleSidedBack card a flipping evergreen
                // switches to its alternate icon variant.
                if (evergreenType == EvergreenType.Awaken)
                {
                    iconView.SetIconNumber(_manaData.Awaken);
                }

                if (evergreenType == EvergreenType.Convoke)
                {
                    int cost = _cardData.ConvokeCost;
                    iconView.SetIconNumber(cost);
                }

                if (evergreenType == EvergreenType.HasStoredMana)
                {
                    iconView.SetIconNumber(_manaData.StoredMana);
                }
                else
                    if (GameUtility.IsFlippingEvergreen(evergreenType) && _cardData.TransformType == CardTransformType.DoubleSidedBack)
                {
                    iconView.ActivateIconVariant(true);
                }
            }
        }

        // Transform
        _transformButton.onClick.RemoveListener(TransformCard);

        // The listener is removed before being re-added, so repeated SetCardData calls, including
        // the one TransformCard makes, never stack handlers. Any transform type other than None
        // shows the button.
        if (_cardData.TransformType != CardTransformType.None)
        {
            _transformButton.gameObject.SetActive(true);
            _transformButton.onClick.AddListener(TransformCard);
        }
        else
        {
            _transformButton.gameObject.SetActive(false);
        }

        if (showMastery)
        {
            UpdateColorMasteryInfo();
        }
        else
        {
            _masteryInfoView.SetActive(false);
        }

        //If the card has an inventory string, show it, else hide the container.-
        if (!string.IsNullOrEmpty(_cardData.InventoryString) )
        {
            // The inventory string is used as a localization key, not shown raw.
            _inventoryStringView.SetText(Localization.GetString(_cardData.InventoryString ) );
            _inventoryStringView.Show();
        }
        else
        {
            _inventoryStringView.Hide();
        }


        //Set card count
        if (showCount)
        {
            // Uses the collection quantity; SetCardCount shows the badge only above 1.
            SetCardCount(_collectionCard.Quantity);
        }
        else
        {
            _boosterCountView.gameObject.SetActive(false);
        }

        //Set template
        bool bIsVanguard = _evergreenData.Types.Contains(EvergreenType.Vanguard);
        // Only Saga art gets the Saga layout; every other texture size type falls back to Default.
        // The vanguard flag lets layout elements filter on it as well.
        if(collectionCard.CardArtData.TextureSizeRefType == TextureSizeType.Saga)
        {
            SetLayout(TextureSizeType.Saga, bIsVanguard);
        }
        else
        {
            SetLayout(TextureSizeType.Default, bIsVanguard);
        }
    }

    /// <summary>
    /// Runs only when the text object exists and is inactive, so repeated calls do nothing until
    /// HideProfileCustomizationDescription or SetCardData resets it. It scans every profile
    /// customization entity whose item type is not None for ProfileInventory conditions naming this
    /// card, and marks whether an avatar, a title or both unlock from it. The loop stops as soon as
    /// both are found.
    /// </summary>
    public void ShowProfileCustomizationDescription()
    {
        if (m_pAvatarTitleDescription != null && !m_pAvatarTitleDescription.gameObject.activeSelf)
        {
            m_pAvatarTitleDescription.gameObject.SetActive(true);

            bool bIsAvatar = false;
            bool bIsTitle = false;
            IProfileCustomizationDatabase pProfileCustomizationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IProfileCustomizationDatabase>();
            List<Entity>pLProfileCustomizations = pProfileCustomizationDatabase.GetProfileCustomizations();
            foreach (Entity entity in pLProfileCustomizations)
            {
                ProfileCustomizationItemData data = entity.GetComponent<ProfileCustomizationItemData>();
                if (data.ItemType != ProfileCustomizationItemType.None)
                {
                    foreach (var condition in data.Conditions)
                    {
                        // Only the first entity id of each condition is compared with this card's
                        // id.
                        string id = condition.EntityIds[0];
                        if (condition.ObjectiveType == ObjectiveType.ProfileInventory && string.Equals(id, _entity.Id))
                        {
                            if(data.ItemType == ProfileCustomizationItemType.Avatar && !bIsAvatar)
                            {
                                bIsAvatar = true;
                            }
                            else if (data.ItemType == ProfileCustomizationItemType.Title && !bIsTitle)
                            {
                                bIsTitle = true;
                            }
                        }
                    }
                }

                if(bIsAvatar && bIsTitle)
                {
                    break;
                }
            }
            // There are four outcomes. With no match the text is empty. Otherwise the localized
            // "customization available" format gets the localized name for title, avatar or both
            // inserted at its placeholder, with rich-text colour tags before the format and before
            // the inserted name.
            if (!bIsTitle && !bIsAvatar)
            {
                m_pAvatarTitleDescription.text = string.Empty;
            }    
            else if (!bIsAvatar)
            {
                string sFormat = "<color=#BABCBBFF>" + Localization.GetString("Card_General_CustomizationAvailable");
                string sTitle = Localization.GetString("Card_General_CustomizationAvailable_Title");
                sTitle = "<color=#61ACD9FF>" + sTitle;

                sFormat = string.Format(sFormat, sTitle);
                m_pAvatarTitleDescription.text = sFormat;
            }
            else if (!bIsTitle)
            {
                string sFormat = "<color=#BABCBBFF>" + Localization.GetString("Card_General_CustomizationAvailable");
                string sTitle = Localization.GetString("Card_General_CustomizationAvailable_Avatar");
                sTitle = "<color=#61ACD9FF>" + sTitle;

                sFormat = string.Format(sFormat, sTitle);
                m_pAvatarTitleDescription.text = sFormat;
            }
            else
            {
                string sFormat = "<color=#BABCBBFF>" + Localization.GetString("Card_General_CustomizationAvailable");
                string sTitle = Localization.GetString("Card_General_CustomizationAvailable_AvatarTitle");
                sTitle = "<color=#61ACD9FF>" + sTitle;

                sFormat = string.Format(sFormat, sTitle);
                m_pAvatarTitleDescription.text = sFormat;
            }
                
            // Runs even when nothing matched above. A VIP customization item adds the localized
            // VIP-locked string after a space. That string is formatted with an empty argument,
            // and the double space the empty argument leaves is collapsed to one.
            CustomizationItem pCustomizationItem = GameUtility.GetCustomizationItemByCardStaticId(_entity.Id);
            if(pCustomizationItem != null && pCustomizationItem.IsVIP())
            {
                var sVIPText = m_pAvatarTitleDescription.text + " ";
                string sCustomization = string.Format(Localization.GetString("Subscription_VIPLocked"), string.Empty);
                sCustomization = sCustomization.Replace("  ", " ");
                sVIPText += sCustomization;
                m_pAvatarTitleDescription.text = sVIPText;
            }
        }
    }

    public void HideProfileCustomizationDescription()
    {
        if (m_pAvatarTitleDescription != null)
        {
            m_pAvatarTitleDescription.text = string.Empty;
            m_pAvatarTitleDescription.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the title to the optional large name label as well as the base title, and applies
    /// tighter line spacing when the current locale is Russian.
    /// </summary>
    public override void SetTitle(string name)
    {
        base.SetTitle(name);

        if (_cardName != null)
        {
            _cardName.text = name;
            string strLocaleRussian = InitializeLocalizationService.GetLocalCode(UnityEngine.SystemLanguage.Russian);
            if (Localization.GetLocale() == LocalizationDataUtils.FormatToFourCharsCode(strLocaleRussian))
            {
                //Workaround to stylize the name so it fits correctly.
                _cardName.lineSpacing = -7.5f;
            }
        }
    }

    /// <summary>
    /// A front face records its own id and loads its TransformId. A back face returns to the
    /// recorded front id and clears it, or uses its TransformId when no front was recorded. For
    /// example, with front A linked to B: the first click sets _originalFaceId to A and shows B,
    /// and the next click loads A and clears it.
    /// </summary>
    private void TransformCard()
    {
        Entity pTransformedCard;
        CardData cardData = _collectionCard.Data;

        if (cardData.TransformType == CardTransformType.DoubleSidedFront)
        {
            _originalFaceId = _entity.Id;
            pTransformedCard = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(cardData.TransformId);
        }
        else
        {
            if (string.IsNullOrEmpty(_originalFaceId))
            {
                pTransformedCard = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(cardData.TransformId);
            }
            else
            {
                pTransformedCard = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(_originalFaceId);
                _originalFaceId = string.Empty;
            }
        }

        // Rebuilds the whole view for the new face, always with mastery shown and the count
        // hidden, whatever arguments the first SetCardData call used.
        SetCardData(new CollectionCard(pTransformedCard), true, false);

        //SetFullscreenCardArt
        CardData pCardData = pTransformedCard.GetComponent<CardData>();
        CardArtData pArtData = pTransformedCard.GetComponent<CardArtData>();
        // The art path is built from the series name and art id, then requested framed to the art
        // data's FullscreenRect into CardImage.
        string sArtPath = ArtManager.GetCardArtPath(pCardData.Series.ToString(), pArtData.ArtId);
        ArtManager.RequestFramedRawImage(pArtData, sArtPath, CardImage, pArtData.FullscreenRect, null);
    }

    /// <summary>
    /// The panel is hidden when no card is set or the card is not owned. XP at or above the
    /// rarity's requirement shows the mastered text; otherwise the slider shows the ratio. For
    /// example, 150 of 600 XP gives 0.25.
    /// </summary>
    private void UpdateColorMasteryInfo()
    {
        if (_collectionCard == null || !_collectionCard.Owned)
        {
            _masteryInfoView.SetActive(false);
            return;
        }

        int currentXP = _collectionCard.Xp;
        Rarity rarity = _cardData.Rarity;
        int maxXP = GameUtility.GetCardRequiredExp(rarity);

        if (currentXP >= maxXP)
        {
            _masteryInfoView.DisplayMasteredCardText();
            return;
        }

        float sliderValue = (float)currentXP / (float)maxXP;
        _masteryInfoView.SetSliderValue(sliderValue);
    }
}
