/*
 * Displays one deck slot in a menu. Setup picks one of four layouts (no deck, owned, VIP and
 * locked or for sale) by switching child objects on and off, wires the deck, use and transfer
 * buttons, and starts a load of the planeswalker art, which OnPlaneswalkerArtLoaded then puts on
 * every portrait. Clicks are passed on through OnDeckButtonClicked and OnDeckUseButtonClicked. A
 * claimable deck is also claimed through a queued backend request in DoClaimReward, and
 * RefreshData then rebuilds the slot. The favorite toggle edits the profile's favorite-deck
 * entries in place, swapping the deck's inventory id with the configured empty-slot id, and saves
 * through a coroutine whose callbacks redraw the icon and release the "Favorite Deck" input lock.
 * Setup must run before ShowPlaneswalker, RefreshData or any click handler, because they all read
 * _parameters.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Localization;
using Lorrorio.Tween;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.UI;
using Solmevio.UGUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One instance is reused for different decks by calling Setup again, so every button listener list
/// is cleared before handlers are added back.
/// </summary>
public class DeckView : MonoBehaviour
{
    /// <summary>
    /// Raised by a deck-button click, and also before a claim starts from a use button or from the
    /// favorite toggle on a fake-info deck; DeInit removes its listeners.
    /// </summary>
    public readonly UnityEvent OnDeckButtonClicked = new UnityEvent();
    /// <summary>
    /// Invoked with false for use and true for transfer; the large and small variants of each
    /// button share one handler.
    /// </summary>
    public readonly UseDeckEvent OnDeckUseButtonClicked = new UseDeckEvent();

    [SerializeField]
    private TextMeshProUGUI _name;
    [SerializeField]
    private GradientImage _bgGradient;
    [SerializeField]
    private ManaColorBg _colorBg;
    [SerializeField]
    private Button _useButton;
    [SerializeField]
    private Button _transferButton;
    [SerializeField]
    private GameObject _splitButtonsGroup;
    [SerializeField]
    private Button _smallUseButton;
    [SerializeField]
    private Button _smallTransferButton;
    [SerializeField]
    private GameObject _disabledContent;
    [SerializeField]
    private GameObject _transferSourceContent;
    [SerializeField]
    private GameObject _transferTargetContent;
    /// <summary>
    /// Played by PlayModified; OnDisable cancels it and rewinds its time to 0, so a re-enabled slot
    /// starts from the first frame.
    /// </summary>
    [SerializeField]
    private TweenGroup _modifiedTweenGroup;
    [SerializeField]
    private TextMeshProUGUI _eventTimer;

    [Header("Locked Slot Content")]
    [SerializeField]
    private GameObject _lockedSlotContent;
    [SerializeField]
    private GameObject _levelLockContent;
    [SerializeField]
    private TextMeshProUGUI _unlockLevel;
    [SerializeField]
    private TextMeshProUGUI _unlockText;
    [SerializeField]
    private Text _costText;
    [SerializeField]
    private Image _costImage;
    [SerializeField]
    private Image m_pLockedImageButton;

    [Header("Unlocked Empty Slot Content")]
    [SerializeField]
    private GameObject _unlockedEmptySlotContent;
    [SerializeField]
    private GameObject _emptyEventSlotContent;

    [Header("Unlocked Slot Content")]
    [SerializeField]
    private GameObject _planeswalkerFocusObject;
    [SerializeField]
    private DeckTypeView _planeswalkerFocusIcons;
    [SerializeField]
    private GameObject _typeFocusObject;
    [SerializeField]
    private DeckTypeView _typeFocusIcons;
    [SerializeField]
    private GameObject _unlockedSlotContent;
    [SerializeField]
    private TextMeshProUGUI _ownedCountLabel;
    [SerializeField]
    private Button _deckButton;
    [SerializeField]
    private GameObject _incompleteContainer;
    [SerializeField]
    private GameObject _invalidContainer;
    [SerializeField]
    private TextMeshProUGUI _shortValidCount;
    [SerializeField]
    private TextMeshProUGUI _longInvalidCount;
    /// <summary>
    /// Fill colors for the progress image, chosen by whether the card count has reached
    /// Constants.kMaxCardsInDeck.
    /// </summary>
    [SerializeField]
    private Color _incompleteDeckColor;
    [SerializeField]
    private Color _completeDeckColor;
    [SerializeField]
    private GameObject _progressionGroup;
    [SerializeField]
    private Slider _completionProgression;
    [SerializeField]
    private Image _progressionImage;
    [SerializeField]
    private GameObject _notificationBadge;
    /// <summary>
    /// Switched on and off together by SetUnlockedActiveObjects; the loop does not skip entries, so
    /// each one must be assigned.
    /// </summary>
    [SerializeField]
    private GameObject[] _unlockedActiveObjects;
    [SerializeField]
    private GameObject _selectedHighlight;
    [SerializeField]
    private GameObject _legacyContent;
    [SerializeField]
    private Image m_pUnlockedImageButton;

    // PlaneswalkerContent
    [Header("PlaneswalkerContent")]
    [SerializeField]
    private float _planeswalkerRatio = 0.9f;
    /// <summary>
    /// This value and _planeswalkerRatio are both passed to ArtManager.GetClippedRect, which sets
    /// which part of the art each portrait shows.
    /// </summary>
    [SerializeField]
    private float _planeswalkerFocus = 0.35f;
    /// <summary>
    /// Every entry gets the same loaded texture in OnPlaneswalkerArtLoaded; the images stay hidden
    /// until then.
    /// </summary>
    [SerializeField]
    private RawImage[] _planeswalkerImages;
    [Header("VIP Content")]
    [SerializeField]
    private GameObject _vipImageLocked;
    [SerializeField]
    private TextMeshProUGUI _vipTextLocked;
    [SerializeField]
    private GameObject _vipImageUnlocked;
    [SerializeField]
    private TextMeshProUGUI _vipTextUnlocked;
    [SerializeField]
    private GameObject _vipBannerBackgroud;

    /// <summary>
    /// Set by Setup and cleared by DeInit; ShowPlaneswalker writes PlaneswalkerShown back into it
    /// so RefreshData can restore that choice.
    /// </summary>
    private DeckViewParameters _parameters;
    /// <summary>
    /// Planeswalker of the current deck, or null when there is no deck; DoClaimReward replaces it
    /// after a successful claim.
    /// </summary>
    private Planeswalker _planeswalker;
    /// <summary>
    /// Pending art load, kept so it can be cancelled when a newer load starts or the view is
    /// disabled; it is set back to null once the load callback runs.
    /// </summary>
    private ArtManager.Texture2DRequest _artRequest;
    [Header("Favorite Deck")]
    [SerializeField]
    private GameObject m_pFavoriteImageRoot = null;
    [SerializeField]
    private Button m_pFavoriteButton = null;
    [SerializeField]
    private GameObject m_pFavoriteImage = null;
    [SerializeField]
    private GameObject m_pNotFavoriteImage = null;
    [SerializeField]
    private MainMenuEventDispatcher m_pMainMenuEventDispatcher = null;
    [SerializeField]
    private DeckBuildingEventDispatcher m_pDeckBuildingEventDispatcher = null;
    /// <summary>
    /// When true, the favorite button opens deck building instead of toggling the favorite state;
    /// it is read only when the button is enabled.
    /// </summary>
    [SerializeField]
    private bool m_bOnFavoriteGoToDeckBuiling = false;
    /// <summary>
    /// Loaded on first use in EnableFavoriteDeckButton; ToggleFavoriteDeckState returns at once
    /// while it is null.
    /// </summary>
    private IGameConfigurationDatabase m_pGameConfig = null;
    /// <summary>
    /// Guards Enable and Disable, so the favorite click listener is added once and removed once per
    /// enabled period.
    /// </summary>
    private bool m_bIsFavoriteDeckEnabled = false;


    /// <summary>
    /// Portraits stay hidden until art has loaded.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < _planeswalkerImages.Length; i++)
        {
            _planeswalkerImages[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Drops the pending art request so the next ShowPlaneswalker starts a fresh one, and switches
    /// off both sets of focus icons.
    /// </summary>
    private void OnDisable()
    {
        if (_artRequest != null)
        {
            _artRequest.Cancel();
            _artRequest = null;
        }
        _modifiedTweenGroup.CancelAll(false);
        _modifiedTweenGroup.UpdateTime(0);

        _planeswalkerFocusIcons.SetIconsActive(false);
        _typeFocusIcons.SetIconsActive(false);
    }

    /// <summary>
    /// Rebuilds the whole slot from parameters. A gameEvent shows a countdown timer, and
    /// bIsSelected forces the unlocked layout even when the deck is not owned or its segment
    /// requirement is unmet.
    /// </summary>
    public void Setup(DeckViewParameters parameters, GameEvent gameEvent = null, bool bIsSelected = false)
    {
        if (gameEvent != null)
        {
            TimerUI.SetTimer(gameEvent, _eventTimer, true);

            _eventTimer.gameObject.SetActive(true);
        }
        else
        {
            _eventTimer.gameObject.SetActive(false);
        }

        // Hidden by default; only a non-empty owned deck that is claimable turns it back on
        // further down.
        _notificationBadge.SetActive(false);
        _parameters = parameters;

        var deck = parameters.Deck;
        _planeswalker = deck != null ? deck.GetPlaneswalker() : null;

        // Clearing before adding stops repeated Setup calls on a reused view from stacking
        // duplicate handlers.
        _deckButton.onClick.RemoveAllListeners();
        _deckButton.onClick.AddListener(OnClick);
        _deckButton.interactable = true;
        _useButton.onClick.RemoveAllListeners();
        _useButton.onClick.AddListener(OnClickUse);
        _smallUseButton.onClick.RemoveAllListeners();
        _smallUseButton.onClick.AddListener(OnClickUse);
        _transferButton.onClick.RemoveAllListeners();
        _transferButton.onClick.AddListener(OnClickTransfer);
        _smallTransferButton.onClick.RemoveAllListeners();
        _smallTransferButton.onClick.AddListener(OnClickTransfer);

        // Cleared so that only the locked or unlocked image chosen below becomes the button's
        // graphic; with no deck it stays null.
        _deckButton.targetGraphic = null;

        if (deck != null)
        {
            // A deck counts as unlocked when it is owned and its segment requirement is met, and
            // selection overrides that. For example, an owned deck with an unmet segment that is
            // not selected shows the locked content and the locked image.
            _lockedSlotContent.SetActive(!(deck.Owned && deck.SegmentRequirementMet) && !bIsSelected);
            m_pLockedImageButton.gameObject.SetActive(!(deck.Owned && deck.SegmentRequirementMet) && !bIsSelected);
            _unlockedSlotContent.SetActive((deck.Owned && deck.SegmentRequirementMet) || bIsSelected);
            m_pUnlockedImageButton.gameObject.SetActive((deck.Owned && deck.SegmentRequirementMet) || bIsSelected);
            _deckButton.targetGraphic = (deck.Owned && deck.SegmentRequirementMet) || bIsSelected ? m_pUnlockedImageButton : m_pLockedImageButton;
            // With a threshold of 0.5, Unity ignores clicks on the image's mostly transparent
            // pixels; it is raised here only for unlocked decks and is not reset in this method.
            if (_deckButton.image != null)
            {
                if (deck.Owned && deck.SegmentRequirementMet)
                {
                    _deckButton.image.alphaHitTestMinimumThreshold = 0.5f;
                }
            }
        }
        else
        {
            _lockedSlotContent.SetActive(false);
            _unlockedSlotContent.SetActive(false);
        }

        _selectedHighlight.SetActive(parameters.Highlighted);
        // At most one transfer overlay shows at a time; the None state shows none of them.
        _disabledContent.SetActive(parameters.TransferState == DeckTransferState.Invalid);
        _transferTargetContent.SetActive(parameters.TransferState == DeckTransferState.Target);
        _transferSourceContent.SetActive(parameters.TransferState == DeckTransferState.Source);
        if (deck != null)
            SetUnlockedActiveObjects(deck.Owned && deck.SegmentRequirementMet);
        else
            SetUnlockedActiveObjects(false);

        // Portraits are hidden again until the new art arrives; ShowPlaneswalker(true) starts the
        // load and shows the planeswalker focus rather than the type focus.
        for (int i = 0; i < _planeswalkerImages.Length; i++)
        {
            _planeswalkerImages[i].gameObject.SetActive(false);
        }
        ShowPlaneswalker(true);
        _unlockText.text = Localization.GetString("Deckslot_Unlock_Title");

        // The layouts are tried in order: no deck; owned and either segment met, event deck or
        // selected; a VIP deck available to this player; otherwise locked or for sale.
        if (deck == null)
        {
            _unlockedEmptySlotContent.SetActive(true);
            _useButton.gameObject.SetActive(false);
            _transferButton.gameObject.SetActive(false);
            _splitButtonsGroup.SetActive(false);
            DisableFavoriteDeckButton();
            _name.text = string.Empty;
        }
        else if ((deck.Owned && deck.SegmentRequirementMet) ||
            (deck.Owned && deck.IsEventDeck) ||
            (deck.Owned && bIsSelected))
        {
            // The background gradient key depends on the kind of deck: theme, event, or otherwise
            // a player-built deck, which is the only kind flagged isPlayerDeck.
            bool isPlayerDeck = false;
            Texture2D bgTexture;
            GradientProvider gp = ApplicationContextProxy.ApplicationContext.GradientProvider;
            if (deck.IsThemeDeck)
            {
                bgTexture = gp.GetGradientTexture("Deck_Theme");
            }
            else if (deck.IsEventDeck)
            {
                bgTexture = gp.GetGradientTexture("Deck_Event");

                // Event decks don't have filters.
                _planeswalkerFocusIcons.SetEvent();
                _typeFocusIcons.SetEvent();
            }
            else
            {
                bgTexture = gp.GetGradientTexture("Deck_Custom");
                isPlayerDeck = true;
            }
            _bgGradient.SetOverloadtexture(bgTexture);

            _name.text = deck.LocalizedName;
            bool isEmptyDeck = false;
            // Only player and event decks can show as empty, and a deck with IsFakeInfo never
            // does. For example, 0 cards and 0 wishlist entries give the empty layout with the
            // progression group and an enabled favorite button.
            if (isPlayerDeck || deck.IsEventDeck)
            {
                if (!deck.IsFakeInfo && deck.Cards.Count + deck.Wishlist.Count <= 0)
                {
                    _unlockedEmptySlotContent.SetActive(true);
                    _emptyEventSlotContent.SetActive(deck.IsEventDeck);
                    _unlockedSlotContent.SetActive(false);
                    SetUnlockedActiveObjects(false);
                    _useButton.gameObject.SetActive(false);
                    _transferButton.gameObject.SetActive(false);
                    _splitButtonsGroup.gameObject.SetActive(false);
                    _progressionGroup.SetActive(true);
                    EnableFavoriteDeckButton();
                    RefreshFavoriteDeckUI();
                    isEmptyDeck = true;
                }
            }
            // In a non-empty deck, event decks get no favorite button; all other decks get one
            // with its current state.
            if (!isEmptyDeck)
            {
                if (!deck.IsEventDeck)
                {
                    EnableFavoriteDeckButton();
                    RefreshFavoriteDeckUI();
                }
                else
                {
                    DisableFavoriteDeckButton();
                }
                _emptyEventSlotContent.SetActive(false);
                _unlockedEmptySlotContent.SetActive(false);
                _unlockedSlotContent.SetActive(true);
                SetUnlockedActiveObjects(true);
                _ownedCountLabel.gameObject.SetActive(true);
                // For example, 30 cards against a limit of 40 give the label "30/40", a slider
                // value of 0.75 and the incomplete color, and the invalid-cards message receives
                // 10.
                int cardCount = deck.Cards.Count;
                bool isDeckCompleted = (cardCount >= Constants.kMaxCardsInDeck);
                _ownedCountLabel.text = string.Format("{0}/{1}", cardCount, Constants.kMaxCardsInDeck);
                _completionProgression.value = (float)cardCount / Constants.kMaxCardsInDeck;
                _progressionImage.color = isDeckCompleted ? _completeDeckColor : _incompleteDeckColor;
                // On the signed-in player's own profile, a locked planeswalker also marks the deck
                // incomplete; on another profile only the card count decides.
                if (GetParameterUserProfile() == ApplicationContextProxy.UserProfile)
                {
                    _incompleteContainer.SetActive((_planeswalker.Locked || !isDeckCompleted));
                }
                else
                {
                    _incompleteContainer.SetActive(!isDeckCompleted);
                }

                _invalidContainer.SetActive(parameters.IsInvalid);
                _shortValidCount.text = cardCount.ToString();
                _longInvalidCount.text = string.Format(Localization.GetString("General_Deck_Invalid_Cards"), (Constants.kMaxCardsInDeck - cardCount).ToString());

                // A full, valid deck with both actions allowed uses the pair of small split
                // buttons and hides progress. Otherwise each large button shows on its own, and
                // progress shows only when neither button does, the deck is not full and no
                // transfer is in progress.
                if (parameters.ShowUse && parameters.ShowTransfer && isDeckCompleted && !parameters.IsInvalid)
                {
                    _useButton.gameObject.SetActive(false);
                    _transferButton.gameObject.SetActive(false);
                    _splitButtonsGroup.SetActive(true);
                    _progressionGroup.SetActive(false);
                }
                else
                {
                    // Use needs a full, valid deck; transfer shows whenever the parameters ask for
                    // it.
                    bool showUse = parameters.ShowUse && isDeckCompleted && !parameters.IsInvalid;
                    bool showTransfer = parameters.ShowTransfer;

                    _useButton.gameObject.SetActive(showUse);
                    _transferButton.gameObject.SetActive(showTransfer);
                    _splitButtonsGroup.SetActive(false);
                    _progressionGroup.SetActive(!showUse && !showTransfer && !isDeckCompleted && parameters.TransferState == DeckTransferState.None);
                }

                _notificationBadge.SetActive(deck.IsClaimable);
            }

            _legacyContent.SetActive(deck.IsLegacy);
            // VIP deck names are format strings, and vipIndex fills their {0}.
            if (deck.IsDeckVIP)
            {
                var fakeDeckName = deck.LocalizedName;
                _name.text = string.Format(fakeDeckName, parameters.vipIndex);
            }
        }
        // A deck not owned but we are VIP.
        else if ((deck.SegmentRequirementMet && deck.IsDeckVIP && _planeswalker.Owned) || (bIsSelected && deck.IsDeckVIP))
        {
            // Reached for an unowned VIP deck whose segment requirement is met and whose
            // planeswalker is owned, or for a selected VIP deck; it is drawn as an empty unlocked
            // slot with a favorite button.
            _unlockedEmptySlotContent.SetActive(true);
            _emptyEventSlotContent.SetActive(false);
            _unlockedSlotContent.SetActive(false);
            SetUnlockedActiveObjects(false);
            _useButton.gameObject.SetActive(false);
            _transferButton.gameObject.SetActive(false);
            _splitButtonsGroup.gameObject.SetActive(false);
            _progressionGroup.SetActive(true);
            EnableFavoriteDeckButton();
            RefreshFavoriteDeckUI();
            var fakeDeckName = deck.LocalizedName;
            _name.text = string.Format(fakeDeckName, parameters.vipIndex);
        }
        else
        {
            // In the locked layout, the level lock is hidden only when the level is reached, the
            // segment requirement is met and the slot is not selected.
            DisableFavoriteDeckButton();

            _progressionGroup.SetActive(true);
            if (_planeswalker.Level >= deck.LevelRequirement && deck.SegmentRequirementMet && !bIsSelected)
            {
                _levelLockContent.gameObject.SetActive(false);
            }
            else
            {
                _levelLockContent.gameObject.SetActive(true);
                _unlockLevel.text = string.Format(Localization.GetString("General_AtLevel"), deck.LevelRequirement);

                // A VIP deck with an unmet segment requirement shows no level text, only the lock.
                if (!deck.SegmentRequirementMet && deck.IsDeckVIP)
                {
                    _unlockLevel.text = string.Empty;
                }
            }

            if (deck.IsDeckVIP && !bIsSelected)
            {
                _unlockText.text = Localization.GetString("Deckslot_Onlyfor");
            }

            _useButton.gameObject.SetActive(false);
            _transferButton.gameObject.SetActive(false);
            _splitButtonsGroup.SetActive(false);

            // A product id makes the slot purchasable. The price comes from the product's currency
            // cost, and the button can be clicked only if the planeswalker is owned.
            if (!string.IsNullOrEmpty(deck.ProductId))
            {
                var product = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>().GetProduct(deck.ProductId);
                var costData = product.GetComponent<ProductCurrencyCostData>();
                SetPrice(costData.SoftCurrency, costData.HardCurrency, costData.EliteCurrency);
                _deckButton.interactable = _planeswalker.Owned;
            }

            _name.text = string.Empty;
        }

		if (deck != null)
		{
			// Runs after the layout and can override it: for event decks it hides the cost and the
			// locked content set above.
			SetVIPBanner(deck.IsDeckVIP, deck.SegmentRequirementMet || bIsSelected, deck.IsEventDeck, deck.DeckVIPType);

			// For a VIP deck that no longer meets its segment requirement, each favorite entry
			// holding its inventory id calls ToggleFavoriteDeckState. For a deck that is not fake
			// info and is currently a favorite, that clears the entry.
			if ( deck.IsDeckVIP && !deck.SegmentRequirementMet)
			{
                var emptyDeckId = FavoriteDeckUtils.GetGameConfig().GetConfigurationValue("empty_deck_slot_id");
                var listFavoriteDeck = ApplicationContextProxy.UserProfile.Collection.FavoriteDecks;
                foreach(var pFavDeck in listFavoriteDeck)
                {
                    if (deck.InventoryId != null && String.Equals(pFavDeck.GetDeckId(), deck.InventoryId))
                    {
                        ToggleFavoriteDeckState();
                    }
                }
			}
		}

    }

    /// <summary>
    /// Only valid between Setup and DeInit, since it reads _parameters directly.
    /// </summary>
    public Deck GetDeckData()
    {
        return _parameters.Deck;
    }

    public void PlayModified()
    {
        _modifiedTweenGroup.PlayGroup();
    }

    /// <summary>
    /// Records the choice for RefreshData and cancels any earlier request, so only the newest load
    /// finishes. The request key and path both use the art id with "_alpha" appended. Without a
    /// planeswalker nothing loads, and the focus objects keep their current state.
    /// </summary>
    public void ShowPlaneswalker(bool show)
    {
        _parameters.PlaneswalkerShown = show;
        if (_artRequest != null)
        {
            _artRequest.Cancel();
            _artRequest = null;
        }
        if (_planeswalker != null)
        {
            _colorBg.Setup(_planeswalker.Data.Mana, true);

            _planeswalkerFocusObject.SetActive(show);
            _typeFocusObject.SetActive(!show);

            _artRequest = new ArtManager.Texture2DRequest(
                _planeswalker.Art.ArtId + "_alpha",
                ArtManager.GetPlaneswalkerArtPath(_planeswalker.Data.Series, _planeswalker.Art.ArtId + "_alpha"),
                true,
                OnPlaneswalkerArtLoaded);
        }
    }

    /// <summary>
    /// Applies the texture to each non-null portrait. xRatio is that portrait's width over its
    /// height, so a 200×100 rect gives 2. The same constant is passed to GetClippedRect and set as
    /// UICircleImage.YRatio. SetVerticesDirty makes Unity rebuild the mesh with the new uvRect.
    /// </summary>
    private void OnPlaneswalkerArtLoaded(Texture2D texture)
    {
        for (int i = 0; i < _planeswalkerImages.Length; i++)
        {
            var rawImage = _planeswalkerImages[i];
            if (rawImage == null)
            {
                continue;
            }
            rawImage.texture = texture;
            rawImage.gameObject.SetActive(true);

            Vector2 size = rawImage.rectTransform.GetSize();
            float xRatio = size.x / size.y;

            rawImage.uvRect = ArtManager.GetClippedRect(xRatio, 2.0063694f, _planeswalkerRatio, _planeswalkerFocus);
            rawImage.SetVerticesDirty();

            UICircleImage CircleImage = rawImage.GetComponent<UICircleImage>();
            if (CircleImage != null)
            {
                CircleImage.YRatio = 2.0063694f;
            }
        }
        // Marks that no request is pending, so later cancels skip it.
        _artRequest = null;
    }

    private void SetUnlockedActiveObjects(bool active)
    {
        for (int i = 0; i < _unlockedActiveObjects.Length; i++)
        {
            _unlockedActiveObjects[i].SetActive(active);
        }
    }

    /// <summary>
    /// Clears the deck state, the deck button's listeners and OnDeckButtonClicked's listeners;
    /// Setup must run again before the view is used.
    /// </summary>
    public void DeInit()
    {
        _parameters = null;
        _planeswalker = null;

        _deckButton.onClick.RemoveAllListeners();
        OnDeckButtonClicked.RemoveAllListeners();
    }

    /// <summary>
    /// Setup always calls ShowPlaneswalker(true), which overwrites PlaneswalkerShown, so the flag
    /// is saved first and applied again afterwards. Because the defaults are used, the event timer
    /// is hidden and selection is cleared.
    /// </summary>
    public void RefreshData()
    {
        bool show = _parameters.PlaneswalkerShown;
        Setup(_parameters);
        this.ShowPlaneswalker(show);
    }

    /// <summary>
    /// Event decks hide the banner, the cost and the locked content. VIP decks show the unlocked or
    /// locked banner with text keyed by "Subscription_Plan" plus the enum value's name. Other decks
    /// hide the banner but leave the cost as it was.
    /// </summary>
    private void SetVIPBanner(bool bIsVIP, bool bIsDeckOwned, bool bIsEventDeck, VIPType pDeckVIPType)
    {
        if (bIsEventDeck)
        {
            _vipBannerBackgroud.SetActive(false);
            _vipImageUnlocked.SetActive(false);
            _vipTextUnlocked.gameObject.SetActive(false);
            _costImage.gameObject.SetActive(false);
            _costText.gameObject.SetActive(false);
            _vipImageLocked.SetActive(false);
            _vipTextLocked.gameObject.SetActive(false);
            _lockedSlotContent.SetActive(false);
        }
        else if (bIsVIP)
        {
            _costImage.gameObject.SetActive(false);
            _costText.gameObject.SetActive(false);
            if (bIsDeckOwned)
            {
                _vipBannerBackgroud.SetActive(true);
                _vipImageUnlocked.SetActive(true);
                _vipTextUnlocked.gameObject.SetActive(true);
                _vipTextUnlocked.text = Localization.GetString("Subscription_Plan" + pDeckVIPType);
                _vipImageLocked.SetActive(false);
                _vipTextLocked.gameObject.SetActive(false);
            }
            else
            {
                _vipImageLocked.SetActive(true);
                _vipTextLocked.gameObject.SetActive(true);
                _vipTextLocked.text = Localization.GetString("Subscription_Plan" + pDeckVIPType);
                _vipBannerBackgroud.SetActive(false);
                _vipImageUnlocked.SetActive(false);
                _vipTextUnlocked.gameObject.SetActive(false);
            }
        }
        else
        {
            _vipBannerBackgroud.SetActive(false);
            _vipImageUnlocked.SetActive(false);
            _vipTextUnlocked.gameObject.SetActive(false);
            _vipImageLocked.SetActive(false);
            _vipTextLocked.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only one currency is shown, in the order elite, soft, hard. For example, soft 500, hard 20
    /// and elite 0 show the soft icon with "500". If all three are zero, the icon and text become
    /// visible but keep their earlier contents.
    /// </summary>
    private void SetPrice(int soft, int hard, int elite)
    {
        _costImage.gameObject.SetActive(true);
        _costText.gameObject.SetActive(true);
        _vipImageLocked.SetActive(false);
        _vipTextLocked.gameObject.SetActive(false);

        if (elite > 0)
        {
            _costImage.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Elite);
            _costText.text = string.Format("{0}", elite);
        }
        else if (soft > 0)
        {
            _costImage.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Soft);
            _costText.text = string.Format("{0}", soft);
        }
        else if (hard > 0)
        {
            _costImage.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Hard);
            _costText.text = string.Format("{0}", hard);
        }
    }

    /// <summary>
    /// The event fires first; a claim starts only for a claimable deck that has Info.
    /// </summary>
    private void OnClick()
    {
        OnDeckButtonClicked.Invoke();

        if (_parameters.Deck != null && _parameters.Deck.Info != null && _parameters.Deck.IsClaimable)
        {
            CoroutineHelper.Instance.StartCoroutine(DoClaimReward());
        }
    }

    /// <summary>
    /// A claimable deck is claimed through the use button instead of being used. The button is only
    /// reachable with a deck, because Setup hides every use button when there is none.
    /// </summary>
    private void OnClickUse()
    {
        if (_parameters.Deck.Info != null && _parameters.Deck.IsClaimable)
        {
            OnDeckButtonClicked.Invoke();
            CoroutineHelper.Instance.StartCoroutine(DoClaimReward());
        }
        else
        {
            OnDeckUseButtonClicked.Invoke(false);
        }
    }

    private void OnClickTransfer()
    {
        OnDeckUseButtonClicked.Invoke(true);
    }

    /// <summary>
    /// The deck is captured up front, so a later Setup cannot change which deck is claimed or
    /// rewarded. On success the reward list is replaced with the deck's rewards, the claim event
    /// fires, the deck and planeswalker are read again from the collection by static id, and
    /// RefreshData redraws the slot. On failure nothing changes.
    /// </summary>
    private IEnumerator DoClaimReward()
    {
        var deckToClaim = _parameters.Deck;
        var factory = ServiceRequestFactory.CreateFactory(() => ProfileService.ClaimThemedDeck(deckToClaim.Id));

        BackendServiceRequestRepo backendServiceRequestRepo = ApplicationContextProxy.BackendServiceRequestRepo;
        int requestId = backendServiceRequestRepo.QueueBackendServiceRequest(
            Localization.GetString("Service_Purchase_ClaimProduct"),
            factory,
            new BackendServiceRequestSettings(
                true,
                false,
                -1,
                null,
                false,
                false)
            {
                AllowCancelOnError = true,
                ShowWaitingPopup = true
            });

        // Polls once per frame. The coroutine is started on CoroutineHelper's behaviour, so
        // disabling this view does not stop it.
        while (!backendServiceRequestRepo.IsBackendServiceRequestCompleted(requestId))
        {
            yield return null;
        }

        if (backendServiceRequestRepo.IsBackendServiceRequestSuccessful(requestId))
        {
            RewardController.CurrentRewards.Clear();
            RewardController.CurrentRewards.AddRange(deckToClaim.RewardsData.Rewards);
            SingletonBehaviour<MixpanelManager>.Instance.RewardSource = "Deck_Slot";
            ApplicationContextProxy.ApplicationContext.ApplicationDispatcher.TriggerEvent(ApplicationEvents.OnClaimReward);
            // Replaces the stale deck with the collection's current copy before the redraw.
            _parameters.Deck = ApplicationContextProxy.UserProfile.Collection.GetDeckByStaticId(deckToClaim.Id);
            _planeswalker = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(deckToClaim.GetPlaneswalker().StaticId);
            RefreshData();
            SingletonBehaviour<MixpanelManager>.Instance.TrackThemeDeckCollect(deckToClaim);
        }
    }

    /// <summary>
    /// Uses the profile from the parameters when one is given, such as another player's, and
    /// otherwise the signed-in profile.
    /// </summary>
    private UserProfile GetParameterUserProfile()
    {
        if (_parameters != null && _parameters.UserProfile != null)
        {
            return _parameters.UserProfile;
        }
        return ApplicationContextProxy.UserProfile;
    }

    /// <summary>
    /// A deck is a favorite if some entry holds its inventory id and that id is not the empty-slot
    /// id, so a deck whose id equals the empty id never counts. It needs m_pGameConfig, which
    /// EnableFavoriteDeckButton loads.
    /// </summary>
    private bool GetFavoriteDeckButtonState()
    {
        bool bIsFavorite = false;
        Deck pDeck = _parameters.Deck;
        var emptyDeckId = m_pGameConfig.GetConfigurationValue("empty_deck_slot_id");
        var listFavoriteDeck = GetParameterUserProfile().Collection.FavoriteDecks;
        foreach (var pFavDeck in listFavoriteDeck)
        {
            var sFavDeckId = pFavDeck.GetDeckId();
            if (!String.Equals(sFavDeckId, emptyDeckId) && String.Equals(pDeck.InventoryId, sFavDeckId))
            {
                bIsFavorite = true;
                break;
            }
        }
        return bIsFavorite;
    }
    /// <summary>
    /// Adds exactly one click handler per enabled period; m_bOnFavoriteGoToDeckBuiling chooses
    /// which one.
    /// </summary>
    private void EnableFavoriteDeckButton()
    {
        if (!m_bIsFavoriteDeckEnabled)
        {
            if (m_pGameConfig == null)
            {
                m_pGameConfig = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            }
            m_pFavoriteButton.image.alphaHitTestMinimumThreshold = 0.5f;
            m_pFavoriteImageRoot.gameObject.SetActive(true);
            m_pFavoriteButton.gameObject.SetActive(true);
            if (!m_bOnFavoriteGoToDeckBuiling)
            {
                m_pFavoriteButton.onClick.AddListener(ToggleFavoriteDeckState);
            }
            else
            {
                m_pFavoriteButton.onClick.AddListener(GoToDeckBuilding);
            }
            m_bIsFavoriteDeckEnabled = true;
        }
    }

    /// <summary>
    /// Does nothing while the button is disabled, so it is safe to call as a dispatcher listener at
    /// any time.
    /// </summary>
    public void RefreshFavoriteDeckUI()
    {
        if (m_bIsFavoriteDeckEnabled)
        {
            bool bIsFavorite = GetFavoriteDeckButtonState();
            m_pFavoriteImage.gameObject.SetActive(bIsFavorite);
            m_pNotFavoriteImage.gameObject.SetActive(!bIsFavorite);
        }
    }

    /// <summary>
    /// Removes both possible handlers, since either may be attached, unsubscribes from the
    /// dispatcher's add and remove events, and hides both the button and its root.
    /// </summary>
    public void DisableFavoriteDeckButton()
    {
        if (m_bIsFavoriteDeckEnabled)
        {
            if (m_pFavoriteButton.onClick != null)
            {
                m_pFavoriteButton.onClick.RemoveListener(ToggleFavoriteDeckState);
                m_pFavoriteButton.onClick.RemoveListener(GoToDeckBuilding);
            }
            m_pFavoriteButton.gameObject.SetActive(false);
            m_pFavoriteImageRoot.gameObject.SetActive(false);
			if (m_pDeckBuildingEventDispatcher != null)
			{
				if (m_pDeckBuildingEventDispatcher.OnAddFavoriteDeck != null)
				{
                	m_pDeckBuildingEventDispatcher.OnAddFavoriteDeck.RemoveListener(RefreshFavoriteDeckUI);
				}
				if (m_pDeckBuildingEventDispatcher.OnRemoveFavoriteDeck != null)
				{
                	m_pDeckBuildingEventDispatcher.OnRemoveFavoriteDeck.RemoveListener(RefreshFavoriteDeckUI);
				}
			}
            m_bIsFavoriteDeckEnabled = false;
        }
    }

    /// <summary>
    /// Same as DisableFavoriteDeckButton, except the image root stays visible.
    /// </summary>
    public void DisableFavoriteDeckButtonOnly()
    {
        if (m_bIsFavoriteDeckEnabled)
        {
            if (m_pFavoriteButton.onClick != null)
            {
                m_pFavoriteButton.onClick.RemoveListener(ToggleFavoriteDeckState);
                m_pFavoriteButton.onClick.RemoveListener(GoToDeckBuilding);
            }
            m_pFavoriteButton.gameObject.SetActive(false);
            m_pFavoriteImageRoot.gameObject.SetActive(true);
			if (m_pDeckBuildingEventDispatcher != null)
			{
				if (m_pDeckBuildingEventDispatcher.OnAddFavoriteDeck != null)
				{
                	m_pDeckBuildingEventDispatcher.OnAddFavoriteDeck.RemoveListener(RefreshFavoriteDeckUI);
				}
				if (m_pDeckBuildingEventDispatcher.OnRemoveFavoriteDeck != null)
				{
                	m_pDeckBuildingEventDispatcher.OnRemoveFavoriteDeck.RemoveListener(RefreshFavoriteDeckUI);
				}
			}
            m_bIsFavoriteDeckEnabled = false;
        }
    }

    /// <summary>
    /// For a deck that is not fake info, it takes the "Favorite Deck" input lock, then fills the
    /// first empty favorite entry or clears the entry holding this deck, flips the icons and saves.
    /// The save callback releases the lock. If no entry matches, a toast is shown and the lock is
    /// released at once. A fake-info deck starts a claim instead.
    /// </summary>
    private void ToggleFavoriteDeckState()
    {
        if (m_pGameConfig == null)
        {
            return;
        }
        Deck pDeck = _parameters.Deck;
        if (!pDeck.IsFakeInfo)
        {
            if (!UGUIUtility.IsInputLocked("Favorite Deck"))
            {
                UGUIUtility.InputLock("Favorite Deck");
            }
            string sEmptyDeckID = m_pGameConfig.GetConfigurationValue("empty_deck_slot_id");
            bool bIsFavorite = GetFavoriteDeckButtonState();
            if (!bIsFavorite)
            {
                bool bCanAdd = false;
                var listFavoriteDeck = GetParameterUserProfile().Collection.FavoriteDecks;
                // For example, with entries [A, empty, empty] the second entry gets this deck's
                // id; if every entry is filled, nothing matches and the "cannot add" toast
                // appears.
                foreach (var pFavDeck in listFavoriteDeck)
                {
                    var sFavDeckId = pFavDeck.GetDeckId();
                    if (String.Equals(sFavDeckId, sEmptyDeckID))
                    {
                        pFavDeck.SetDeckId(pDeck.InventoryId);
                        bCanAdd = true;
                        m_pDeckBuildingEventDispatcher.OnAddingFavoriteDeck.Invoke();
                        CoroutineHelper.Instance.StartCoroutine(FavoriteDeckUtils.SaveFavoriteDeckRequest(pFavDeck, OnFinishAddFavoriteDeck));
                        break;
                    }
                }
                if (!bCanAdd)
                {
                    var pToastMessage = Lorrorio.Localization.Localization.GetString("FavoriteDeck_CannotAddFavorite");
                    ApplicationContextProxy.Toast.ShowToast(pToastMessage, 3.5f, UIToast.ToastPosition.MiddleTop);
                    UGUIUtility.InputUnlock("Favorite Deck");
                }
                else
                {
                    // The icon flips before the save finishes; the callbacks call
                    // RefreshFavoriteDeckUI, which reads the entries again, and those were already
                    // changed in memory.
                    m_pFavoriteImage.gameObject.SetActive(bCanAdd);
                    m_pNotFavoriteImage.gameObject.SetActive(!bCanAdd);
                }
            }
            else
            {
                bool bCanRemove = false;
                var listFavoriteDeck = GetParameterUserProfile().Collection.FavoriteDecks;
                foreach (var pFavDeck in listFavoriteDeck)
                {
                    var sFavDeckId = pFavDeck.GetDeckId();
                    if (String.Equals(sFavDeckId, pDeck.InventoryId))
                    {
                        pFavDeck.SetDeckId(sEmptyDeckID);
                        bCanRemove = true;
                        m_pDeckBuildingEventDispatcher.OnRemovingFavoriteDeck.Invoke();
                        CoroutineHelper.Instance.StartCoroutine(FavoriteDeckUtils.SaveFavoriteDeckRequest(pFavDeck, OnFinishRemoveFavoriteDeck));
                        break;
                    }
                }
                if (!bCanRemove)
                {
                    var pToastMessage = Lorrorio.Localization.Localization.GetString("FavoriteDeck_CannotRemoveFavorite");
                    ApplicationContextProxy.Toast.ShowToast(pToastMessage, 3.5f, UIToast.ToastPosition.MiddleTop);
                    UGUIUtility.InputUnlock("Favorite Deck");
                }
                else
                {
                    m_pFavoriteImage.gameObject.SetActive(!bCanRemove);
                    m_pNotFavoriteImage.gameObject.SetActive(bCanRemove);
                }
            }
        }
        else
        {
            CoroutineHelper.Instance.StartCoroutine(ClaimDeckCoroutine(pDeck));
        }
    }

    /// <summary>
    /// Holds the "Claim Deck" lock for the whole claim. Yielding the nested coroutine makes the
    /// unlock wait for DoClaimReward, while a deck that cannot be claimed is unlocked right after
    /// the event fires.
    /// </summary>
    private IEnumerator ClaimDeckCoroutine(Deck pDeck)
    {
        if (!UGUIUtility.IsInputLocked("Claim Deck"))
        {
            UGUIUtility.InputLock("Claim Deck");
        }
        OnDeckButtonClicked.Invoke();
        if (pDeck.Info != null && pDeck.IsClaimable)
        {
            yield return CoroutineHelper.Instance.StartCoroutine(DoClaimReward());
        }
        UGUIUtility.InputUnlock("Claim Deck");
    }

    /// <summary>
    /// Opens deck building on the decks list with the planeswalker tab hidden; the parameter is set
    /// before the event is triggered, so the handler can read it.
    /// </summary>
    private void GoToDeckBuilding()
    {
        DeckBuildingStateParameters pDeckBuildingParams = new DeckBuildingStateParameters();
        pDeckBuildingParams.HidePlaneswalkerTab = true;
        pDeckBuildingParams.OpenAtDecks = true;
        m_pMainMenuEventDispatcher.Parameter = pDeckBuildingParams;
        m_pMainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DeckBuilding);
    }

    /// <summary>
    /// A null or error status is logged, and a success notifies the deck-building and main-menu
    /// dispatchers. In every case the icon is read again and the lock is released, so a failed save
    /// still unlocks input.
    /// </summary>
    private void OnFinishAddFavoriteDeck(IServiceRequestStatus pServiceRequestStatus)
    {
        if (pServiceRequestStatus == null || pServiceRequestStatus.State == ServiceRequestStatusState.Error)
        {
            Debug.LogError(pServiceRequestStatus != null ? (object)pServiceRequestStatus.Error : "Favorite deck request failed");
        }
        else if (pServiceRequestStatus.State == ServiceRequestStatusState.Success)
        {
            Debug.Log("Added Favorite Deck");
            m_pDeckBuildingEventDispatcher.OnAddFavoriteDeck.Invoke();
            m_pMainMenuEventDispatcher.TriggerEvent(MainMenuEvents.OnAddedFavoriteDeck);
        }
        RefreshFavoriteDeckUI();
        UGUIUtility.InputUnlock("Favorite Deck");
    }

    /// <summary>
    /// Same flow as OnFinishAddFavoriteDeck for removal, firing the remove events on success and
    /// always releasing the "Favorite Deck" lock.
    /// </summary>
    private void OnFinishRemoveFavoriteDeck(IServiceRequestStatus pServiceRequestStatus)
    {
        if (pServiceRequestStatus == null || pServiceRequestStatus.State == ServiceRequestStatusState.Error)
        {
            Debug.LogError(pServiceRequestStatus != null ? (object)pServiceRequestStatus.Error : "Favorite deck request failed");
        }
        else if (pServiceRequestStatus.State == ServiceRequestStatusState.Success)
        {
            Debug.Log("Removed Favorite Deck");
            m_pDeckBuildingEventDispatcher.OnRemoveFavoriteDeck.Invoke();
            m_pMainMenuEventDispatcher.TriggerEvent(MainMenuEvents.OnRemovedFavoriteDeck);
        }
        RefreshFavoriteDeckUI();
        UGUIUtility.InputUnlock("Favorite Deck");
    }
}
