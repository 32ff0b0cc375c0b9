/*
 * Shows a planeswalker as a selection list entry: name, mana colours, art, level, health, potions,
 * a claimable-deck badge, a completed-deck count and locked or store states. The planeswalker
 * starts as the sibling UISelectionListItem's data, and RefreshData swaps it for the entry with
 * the same static id from the user's collection. RefreshData then runs DoRefreshData on the shared
 * coroutine helper. DoRefreshData waits for a planeswalker, builds the widgets and requests art,
 * whose callback fits the texture into the image. It finishes with OnDataUpdated, which
 * progression events also call directly; profile updates rerun RefreshData. Clicks go out through
 * OnClicked and heal requests through the main-menu dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using Lorrorio.UI;
using PRIDEREN.Events;
using PRIDEREN.Data;
using UnityEngine;
using UnityEngine.UI;
using PRIDEREN.Utilities;
using Lorrorio.Localization;
using Lorrorio.Utils;

namespace PRIDEREN.View
{
    [RequireComponent(typeof(UISelectionListItem))]
    public class UGUIPlaneswalkerSelectionItemView : MonoBehaviour
    {
        #region Static
        /// <summary>
        /// These two values, with a fixed aspect value, go to ArtManager.GetClippedRect in
        /// OnArtReceived to choose the visible part of the art.
        /// </summary>
        private const float PlaneswalkerImageFocus = 0.35f;
        private const float PlaneswalkerImageHeightRatio = 0.9f;

        /// <summary>
        /// Creates one colour icon from the prefab, tints it, parents it under the container, and
        /// resets its scale to 1 and z to 0 while keeping x and y. GetComponent results are used
        /// directly, so the prefab needs both UGUIDeckColorView and RectTransform.
        /// </summary>
        public static void InstantiateMana(Color manaColor, GameObject deckColorPrefab, Transform colorContainer)
        {
            GameObject icon = Instantiate(deckColorPrefab);
            icon.GetComponent<UGUIDeckColorView>().SetDeckColor(manaColor);
            RectTransform tr = icon.GetComponent<RectTransform>();
            tr.SetParent(colorContainer);
            tr.localScale = Vector3.one;
            tr.anchoredPosition3D = new Vector3(tr.anchoredPosition3D.x, tr.anchoredPosition3D.y, 0f);
        }
        #endregion Static

        #region Fields

        [SerializeField]
        private ProgressionEventDispatcher _progressionEventDispatcher;

        [SerializeField]
        private MainMenuEventDispatcher _mainMenuEventDispatcher;

        [SerializeField]
        private GameObject _nameGroup;

        [SerializeField]
        private TMPro.TextMeshProUGUI _nameLabel;

        [SerializeField]
        private GameObject _selected;

        [Header("Level")]
        [SerializeField]
        private TMPro.TextMeshProUGUI _levelLabel;

        [Header("Hp")]
        [SerializeField]
        private GameObject _hpContainer;

        [SerializeField]
        private TMPro.TextMeshProUGUI _hpLabel;

        [SerializeField]
        private GameObject _healGroup;

        [SerializeField]
        private TMPro.TextMeshProUGUI _potionCount;

        [Header("Decks")]
        [SerializeField]
        private TMPro.TextMeshProUGUI _deckCountLabel;

        [SerializeField]
        private Color _incompleteDeckColor;

        [Header("Notification")]
        [SerializeField]
        private GameObject _notificationBadge;

        [Header("Others")]
        [SerializeField]
        private ManaColorBg _manaBg;

        [SerializeField]
        private RawImage _imageBackground;

        [SerializeField]
        private Button _triggerButton;

        [SerializeField]
        private GameObject _lockContainer;

        [SerializeField]
        private GameObject _availableForSale;

        [SerializeField]
        private GameObject _availableSoon;

        [SerializeField]
        private CanvasGroup _canvas;

        [SerializeField]
        private GameObject _colorContainer;

        [SerializeField]
        private GameObject _deckColorPrefab;
        
        /// <summary>
        /// Receives the planeswalker in DoRefreshData, only for an unlocked one and only when
        /// assigned.
        /// </summary>
        [SerializeField]
        private PlaneswalkerPredictedHealthView _healthView;
        
        [NonSerialized]
        public readonly UnityEngine.Events.UnityEvent OnDataRefreshed = new UnityEngine.Events.UnityEvent();

        [NonSerialized]
        public readonly UnityEngine.Events.UnityEvent OnClicked = new UnityEngine.Events.UnityEvent();

        private UISelectionListItem _listItem;
        /// <summary>
        /// RefreshData clears this and replaces it with the collection's instance; otherwise the
        /// getter fills it from the list item's data.
        /// </summary>
        private Model.Planeswalker _planeswalker;
        private ArtManager.Texture2DRequest _artRequest;

        #endregion Fields

        #region Properties

        /// <summary>
        /// With no cached value it casts the list item's data, which throws if that data is not a
        /// Model.Planeswalker; it returns null until the list item has data.
        /// </summary>
        public Model.Planeswalker Planeswalker
        {
            get
            {
                if (_planeswalker == null &&
                    _listItem != null &&
                    _listItem.data != null)
                {
                    _planeswalker = (Model.Planeswalker)_listItem.data;
                }

                return _planeswalker;
            }
        }

        public Button TriggerButton
        {
            get { return _triggerButton; }
        }

        /// <summary>
        /// When false, custom decks without cards are left out of the deck count.
        /// </summary>
        public bool IncludeEmptyDecks { get; set; }

        #endregion Properties

        #region Cycle
        void Awake()
        {
            // Must be set before RefreshData, because the Planeswalker getter reads the list item;
            // RequireComponent ensures the component exists.
            _listItem = GetComponent<UISelectionListItem>();

            RefreshData();

            _progressionEventDispatcher.AddListener(ProgressionEvents.ExperienceUpdated, OnDataUpdated);
            _progressionEventDispatcher.AddListener(ProgressionEvents.HealthUpdated, OnDataUpdated);
            // Every profile info update reruns RefreshData; the handler is removed in OnDestroy.
            ApplicationContextProxy.UserProfile.OnInfoUpdated += RefreshData;
        }

        void OnEnable()
        {
            // Hidden before the refresh; DoRefreshData shows it again only for an unlocked
            // planeswalker with claimable decks. On first activation RefreshData runs from both
            // Awake and here.
            _notificationBadge.SetActive(false);
            RefreshData();
        }

        void OnDisable()
        {
            if (_artRequest != null)
            {
                _artRequest.Cancel();
                _artRequest = null;                
            }
        }

        void OnDestroy()
        {
            if (Planeswalker != null)
            {
                Planeswalker.AlternateFormActive = false;
            }

            _progressionEventDispatcher.RemoveListener(ProgressionEvents.ExperienceUpdated, OnDataUpdated);
            _progressionEventDispatcher.RemoveListener(ProgressionEvents.HealthUpdated, OnDataUpdated);
            ApplicationContextProxy.UserProfile.OnInfoUpdated -= RefreshData;
        }
        #endregion Cycle

        #region Getters

        /// <summary>
        /// Clears the cache so the getter re-reads the list item's data, then replaces it with the
        /// collection's planeswalker of the same StaticId. If the list item has no data yet, the
        /// cache stays null and DoRefreshData waits.
        /// </summary>
        public void RefreshData()
        {
            _planeswalker = null;

            if(Planeswalker != null)
            {
                _planeswalker = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(Planeswalker.StaticId);
            }

            SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(DoRefreshData());
        }

        private IEnumerator DoRefreshData()
        {
            ApplicationContextProxy.UserProfile.CalculatePotionsRegenerated();
            // Potions are recalculated and shown before the wait, so the count updates even when
            // no planeswalker is available yet.
            _potionCount.text = ApplicationContextProxy.UserProfile.PotionsRemaining.ToString();

            // Both store badges reset on every refresh; only the locked branch can show them
            // again.
            _availableForSale.SetActive(false);
            _availableSoon.SetActive(false);

            // The getter re-checks the list item each frame; data that arrives during this wait is
            // used as is, without the collection lookup RefreshData made.
            while (Planeswalker == null)
            {
                yield return null;
            }

            _nameLabel.text = Planeswalker.LocalizedName;            

            if (_manaBg != null)
            {
                _manaBg.Setup(_planeswalker.Data.Mana, true);
            }

            // Any earlier request is cancelled and dropped, so only the latest art request stays
            // referenced and can be cancelled in OnDisable.
            if (_artRequest != null)
            {
                _artRequest.Cancel();
                _artRequest = null;
            }

            if (Planeswalker.Art != null)
            {
                // Requests the art id with the "_alpha" suffix; OnArtReceived applies the texture
                // when it arrives.
                _artRequest = new ArtManager.Texture2DRequest(Planeswalker.Art.ArtId + "_alpha", ArtManager.GetPlaneswalkerArtPath(Planeswalker.Data.Series, Planeswalker.Art.ArtId + "_alpha"), true, OnArtReceived);
            }

            // Icons are created only while the container holds none, so repeated refreshes do not
            // duplicate them; GetCardColors yields one icon per colour.
            if (_deckColorPrefab != null && _colorContainer != null && _colorContainer.GetComponentsInChildren<UGUIDeckColorView>().Length == 0)
            {
                ManaData mana = Planeswalker.Data.Mana;
                foreach (Color col in ManaUtilities.GetCardColors(mana))
                {
                    InstantiateMana(col, _deckColorPrefab, _colorContainer.transform);
                }
            }

            if (Planeswalker.Locked)
            {
                _notificationBadge.SetActive(false);
                _hpContainer.SetActive(false);
                _levelLabel.gameObject.SetActive(false);
                _lockContainer.SetActive(true);
                // Store availability needs the cached product data; without it the cache is
                // acquired and both badges are set in the callback.
                if (ApplicationContextProxy.ApplicationContext.DataCache.HasCachedData(DataCache.Cache.PlaneswalkerProducts))
                {
                    _availableForSale.SetActive(Planeswalker.IsAvailableInStore);
                    _availableSoon.SetActive(Planeswalker.WillBeAvailableSoon);
                }
                else
                {
                    // The callback reads Planeswalker when it runs, which may be after later
                    // refreshes changed it.
                    ApplicationContextProxy.ApplicationContext.DataCache.AcquireCache(DataCache.Cache.PlaneswalkerProducts, () =>
                    {
                        _availableForSale.SetActive(Planeswalker.IsAvailableInStore);
                        _availableSoon.SetActive(Planeswalker.WillBeAvailableSoon);
                    });
                }
            }
            else
            {
                _hpContainer.SetActive(true);                
                if(_healthView != null)
                    _healthView.SetPlaneswalker(Planeswalker);
                _levelLabel.gameObject.SetActive(true);
                _levelLabel.color = new Color(_levelLabel.color.r, _levelLabel.color.g, _levelLabel.color.b, 1f);
                _levelLabel.text = string.Format(Localization.GetString("General_Level"), Planeswalker.Level);
                _lockContainer.SetActive(false);
                // Counts claimable decks: 2 shows the badge with "2", 0 hides it.
                // GetComponentInChildren with true also finds inactive children, so the text is
                // set even while the badge is hidden.
                var count = Planeswalker.GetAllDecks().Count(d => d.IsClaimable);
                _notificationBadge.SetActive(count > 0);
                _notificationBadge.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = count.ToString();
            }

            OnDataUpdated();
            OnDataRefreshed.Invoke();
        }

        /// <summary>
        /// Ignores a null texture or missing image. Otherwise it shows the image, assigns the
        /// texture and takes the image rect's width to height ratio, for example 300x200 gives 1.5.
        /// GetClippedRect turns that ratio into the uvRect.
        /// </summary>
        private void OnArtReceived(Texture2D texture)
        {
            if (texture == null || _imageBackground == null)
            {
                return;
            }

            _imageBackground.gameObject.SetActive(true);
            _imageBackground.texture = texture;
            Vector2 size = _imageBackground.rectTransform.GetSize();
            float normalizedTextureWidth = size.x / size.y;
            _imageBackground.uvRect = ArtManager.GetClippedRect(normalizedTextureWidth, 2.0063694f, PlaneswalkerImageHeightRatio, PlaneswalkerImageFocus);
        }

        /// <summary>
        /// Stops clicks and raycasts on the whole item without changing how it looks.
        /// </summary>
        public void DisableCanvas()
        {
            _canvas.interactable = false;
            _canvas.blocksRaycasts = false;
        }

        #endregion Getters

        #region Setters
        /// <summary>
        /// Handles ExperienceUpdated and HealthUpdated events and closes DoRefreshData. Labels are
        /// written only when their text changes, and each block checks for a null planeswalker.
        /// </summary>
        private void OnDataUpdated()
        {
            if(_levelLabel != null && Planeswalker != null)
            {
                string levelText = string.Format(Localization.GetString("General_Level"), Planeswalker.Level);
                if (_levelLabel.text != levelText)
                {
                    _levelLabel.text = levelText;
                }

                // The HP number's colour comes from the application's HealthColor for current
                // against max HP.
                string hpText = TextUtil.Colorize(Planeswalker.PredictedCurrentHp, ApplicationContextProxy.ApplicationContext.HealthColor.GetHealthColor(Planeswalker.PredictedCurrentHp, Planeswalker.MaxHp));
                hpText = string.Format("{0}/{1}", hpText, Planeswalker.MaxHp);
                if (_hpLabel.text != hpText)
                {
                    _hpLabel.text = hpText;
                }
            }

            if (Planeswalker != null)
            {
                _healGroup.SetActive(Planeswalker.PredictedCurrentHp < Planeswalker.MaxHp);
            }

            if (_deckCountLabel != null && Planeswalker != null)
            {
                List<Model.Deck> totalDeck = new List<Model.Deck>();

                // A theme deck counts only when its cards plus wishlist exactly equal
                // Constants.kMaxCardsInDeck; a null list counts as 0.
                foreach (Model.Deck d in Planeswalker.ThemeDecks)
                {
                    int currentCardCount = d.Cards == null ? 0 : d.Cards.Count;
                    int currentWishCount = d.Wishlist == null ? 0 : d.Wishlist.Count;
                    if (currentCardCount + currentWishCount == Constants.kMaxCardsInDeck)
                    {
                        totalDeck.Add(d);
                    }
                }

                List<Model.Deck> customAndNotifiableDecks = new List<Model.Deck>(Planeswalker.CustomDecks);
                if (!IncludeEmptyDecks)
                {
                    customAndNotifiableDecks.RemoveAll(d => d.Cards.Count <= 0);
                }
                totalDeck.AddRange(customAndNotifiableDecks);

                // A deck is complete if IsCompleted, or if the planeswalker is locked and the deck
                // is not a theme deck, since && binds tighter than ||.
                int completedDeckCount = totalDeck.Count(d => d.IsCompleted || Planeswalker.Locked && !d.IsThemeDeck);
                // 3 complete of 4 gives the tinted 3 followed by /4; 4 of 4 gives plain 4/4; an
                // empty list gives plain 0/0.
                string completedCount = completedDeckCount == totalDeck.Count ? completedDeckCount.ToString() : TextUtil.Colorize(completedDeckCount, _incompleteDeckColor);
                _deckCountLabel.text = string.Format("{0}/{1}", completedCount, totalDeck.Count);
            }
        }

        public void SetNameVisible(bool visible)
        {
            _nameGroup.SetActive(visible);
        }

        public void SetSelected(bool selected)
        {
            _selected.SetActive(selected);
        }

        #endregion Getters

        #region Action Event Handlers
        public void OnViewClicked()
        {
            OnClicked.Invoke();
        }

        /// <summary>
        /// Only a planeswalker below max HP is sent, through the main-menu dispatcher, with the
        /// parameter set before the event is triggered.
        /// </summary>
        public void OnClickHeal()
        {
            if (Planeswalker.PredictedCurrentHp < Planeswalker.MaxHp)
            {
                _mainMenuEventDispatcher.Parameter = Planeswalker;
                _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.RegeneratePlaneswalker);
            }
        }
        #endregion Action Event Handlers
    }
}
