/*
 * Drives the deck-building screen. It shows either one deck's cards or the player's card pool as
 * pages in a grid or a list, and lets the player add and remove cards, auto-fill, clear, save or
 * cancel edits. Setup builds the card pools, trims each by eligibility, and creates three
 * PaginationData objects; _currentState then decides which of them CurrentPagination returns.
 * Every visible change ends in UpdateCardPage, which redraws the page, scrollbar, empty-state
 * panels and card views. Deck mutations run one at a time as coroutines through StartDeckAction,
 * and DeckManager events keep the deck pagination and a ModifiedDeckInfo up to date, so edits
 * since the last save can be detected or rolled back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using Lorrorio.Localization;
using Lorrorio.Tween;
using Lorrorio.UI;
using PRIDEREN;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.UI;
using PRIDEREN.View;
using Solmevio.UGUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Most public members read Parameters or the pagination objects created in Setup, so Setup must
/// have run before they are called.
/// </summary>
public class DeckEditController : MonoBehaviour
{
    /// <summary>
    /// Page sizes for the grid and list layouts. CardsPerPage picks one of them, and SetListView
    /// pushes it into every PaginationData.
    /// </summary>
    [SerializeField]
    private int _cardsPerGridPage = 10;
    [SerializeField]
    private int _cardsPerListPage = 10;

    /// <summary>
    /// Carries the screen's state events (close, invalid deck, confirmations, cancel) and delivers
    /// the answer to a cancel prompt back to OnDeckEditCancelled.
    /// </summary>
    [SerializeField]
    private DeckEditEventDispatcher _eventDispatcher;
    [SerializeField]
    private DeckBuildingEventDispatcher _deckBuildingEventDispatcher;
    /// <summary>
    /// Used only for its RefreshDeckEdit event, which forces a UpdateCardPage redraw.
    /// </summary>
    [SerializeField]
    private DeckEditEventDispatcher _deckEditEventDispatcher;

	[Header("Card Lists")]
	[SerializeField]
	private UISelectionList _selectionGrid;
	[SerializeField]
	private UISelectionList _selectionList;
    /// <summary>
    /// Prefab that AddPlaceholders appends after a themed deck's cards in ViewDeck. The slim
    /// variant below is used in list layout.
    /// </summary>
    [SerializeField]
    private GameObject _placeholderFuturCard;
    [SerializeField]
    private GameObject _placeholderFuturCardSlim;
    /// <summary>
    /// Placeholder instances spawned for the current page. AddPlaceholders destroys all of them
    /// before spawning a new set, so they never pile up across redraws.
    /// </summary>
    private readonly List<GameObject> _placesholders = new List<GameObject>();
    
	[Header("Headers")]
	[SerializeField]
	private DeckViewHeader _deckViewHeader;
	[SerializeField]
	private DeckEditHeaderView _deckEditHeader;
	[SerializeField]
	private GameObject _collectionViewHeader;
	[SerializeField]
	private GameObject _popupViewHeader;
	[SerializeField]
	private TextMeshProUGUI _popupTitleText;
	[SerializeField]
	private GameObject _currentDeckContent;

	[Header("Tabs")]
	[SerializeField]
	private GameObject _editTabs;
	[SerializeField]
	private DeckTabView _deckTab;
	[SerializeField]
	private TabView _collectionTab;

	[Header("Footers")]
	[SerializeField]
	private GameObject _deckFooter;
	[SerializeField]
	private GameObject _collectionFooter;
	[SerializeField]
	private GameObject _listToggle;

	[Header("Deck Footer")]
	[SerializeField]
	private GameObject _editDeck;
	[SerializeField]
	private GameObject _autoDeck;
	[SerializeField]
	private TweenGroup _autoDeckAttractTween;
	[SerializeField]
	private Button _selectDeck;
	[SerializeField]
	private Button _transferDeck;
	[SerializeField]
	private Button _transferDeckSmall;
	[SerializeField]
	private GameObject _buttonBg;

	[Header("Scrollbar")]
	[SerializeField]
	private TextMeshProUGUI _pageCount;
	[SerializeField]
	private Scrollbar _scrollbar;

    [Header("Others")]
    [SerializeField]
    private GameObject _collectionScrollBar;
	[SerializeField]
	private UGUIDeckBuildingFilterView _filterView;
	[SerializeField]
	private GameObject _filterSorting;
	[SerializeField]
	private TextMeshProUGUI _collectionCountText;
	[SerializeField]
	private DeckBuildingFilterController _filterController;
	[SerializeField]
	private PlaneswalkerInfoView _planeswalkerInfoView;
    [SerializeField]
    private UGUIConvertDuplicatesView _convertDuplicatesView;
    [SerializeField]
    private OnOffView[] _listToggleViews;
    [SerializeField]
    private GameObject _emptyDeckContent;
    [SerializeField]
    private GameObject _emptySearchContent;

	[Header("Tutorial")]
	[SerializeField]
	private DeckBuildingTutorial _deckBuildingTutorial;

    /// <summary>
    /// Setup sets ViewCollection or ViewDeck. StartEditingDeck, StopEditingDeck and the tab
    /// handlers move between ViewDeck, EditDeck and EditCollection. SelectDeck is only read, by
    /// UpdateCardPage's empty-state check.
    /// </summary>
    public enum EditState
    {
        SelectDeck,
        ViewDeck,
        ViewCollection,
        EditDeck,
        EditCollection
    }

    #region ModifiedDeckInfo class
    /// <summary>
    /// Records a deck's edits since the last save or discard by listening to DeckManager's add,
    /// remove and clear events. Those listeners are registered on DeckManager.Instance, so each
    /// instance must be disposed before it is dropped; Setup and OnDestroy do this.
    /// </summary>
    private class ModifiedDeckInfo : IDisposable
    {
        private readonly DeckEditController _controller;
        private readonly Deck _deck;

        /// <summary>
        /// Baseline of the deck's cards, owned and wishlist, taken at construction or at the last
        /// ApplyModifications. DiscardModifications rebuilds the deck from it.
        /// </summary>
        private readonly List<CollectionCard> _initialDeckCards;
        private string _initialName;
        private readonly List<CollectionCard> _currentCards;
        private readonly List<CollectionCard> _addedCards = new List<CollectionCard>();
        private readonly List<CollectionCard> _removedCards = new List<CollectionCard>();

        public ModifiedDeckInfo(Deck deck, DeckEditController controller)
        {
            _deck = deck;
            _controller = controller;
            _initialDeckCards = _controller.GetCollectionCards(deck, true);
            _currentCards = new List<CollectionCard>(_initialDeckCards);
            _initialName = deck.Name;
            
            DeckManager.Instance.OnCardAddedToDeck.AddListener(AddCard);
            DeckManager.Instance.OnCardRemovedFromDeck.AddListener(RemoveCard);
            DeckManager.Instance.OnDeckCleared.AddListener(ClearDeck);
        }

        /// <summary>
        /// True when the name differs from the baseline or when any add or remove has been recorded
        /// since the baseline was taken. The card lists themselves are not compared.
        /// </summary>
        public bool Modified
        {
            get
            {
                if (_deck.Name != _initialName)
                {
                    return true;
                }
                return _addedCards.Count > 0 || _removedCards.Count > 0;
            }
        }

        /// <summary>
        /// Both counts include wishlist cards, because GetCollectionCards merges a deck's owned
        /// cards and its wishlist entries into one list.
        /// </summary>
        public int CardCount { get { return _currentCards.Count; } }
        public int InitialCardCount { get { return _initialDeckCards.Count; } }

        /// <summary>
        /// Handler for DeckManager.OnCardAddedToDeck. List.Remove drops only the first matching
        /// entry from _removedCards before the addition is recorded.
        /// </summary>
        private void AddCard(CollectionCard card)
        {
            _currentCards.Add(card);

            _removedCards.Remove(card);
            _addedCards.Add(card);
        }

        private void RemoveCard(CollectionCard card)
        {
            _currentCards.Remove(card);

            _addedCards.Remove(card);
            _removedCards.Add(card);
        }

        /// <summary>
        /// Iterates over a copy because RemoveCard changes _currentCards. Routing each card through
        /// RemoveCard records a clear exactly like a series of single removals.
        /// </summary>
        private void ClearDeck()
        {
            var cardsToClear = new List<CollectionCard>(_currentCards);
            for (var i = 0; i < cardsToClear.Count; i++)
            {
                RemoveCard(cardsToClear[i]);
            }
        }

        /// <summary>
        /// Makes the deck as it is now the new baseline. It re-reads the deck with skipFilter true,
        /// so eligibility trimming cannot drop cards from the baseline, and empties both change
        /// lists so Modified turns false unless the name changes again.
        /// </summary>
        public void ApplyModifications()
        {
            _addedCards.Clear();
            _removedCards.Clear();
            _initialDeckCards.Clear();
            _initialDeckCards.AddRange(_controller.GetCollectionCards(_deck, true));
            _currentCards.Clear();
            _currentCards.AddRange(_initialDeckCards);
            _initialName = _deck.Name;
        }

        /// <summary>
        /// Writes the baseline back into the deck, split by ownership: owned cards go to Cards and
        /// unowned ones to Wishlist, which mirrors how GetCollectionCards reads those two lists.
        /// ApplyModifications then re-reads the restored deck as the new baseline. The cancel is
        /// only tracked when the deck has a planeswalker.
        /// </summary>
        public void DiscardModifications()
        {
            _deck.Cards.Clear();
            _deck.Cards.AddRange(_initialDeckCards.Where(x => x.Owned).Select(x => x.Entity.Id));
            _deck.Wishlist.Clear();
            _deck.Wishlist.AddRange(_initialDeckCards.Where(x => x.Owned == false).Select(x => x.Entity.Id));
            _deck.Rename(_initialName);
            ApplyModifications();

			var planeswalker = _deck.GetPlaneswalker();
			if (planeswalker != null)
				Lorrorio.Core.SingletonBehaviour<MixpanelManager>.Instance.TrackDeckEdit(MixpanelManager.DeckEditAction.Canceled, planeswalker.StaticId, planeswalker.Level, _deck);
        }

        /// <summary>
        /// Unregisters the three DeckManager listeners added by the constructor.
        /// </summary>
        public void Dispose()
        {
            DeckManager.Instance.OnCardAddedToDeck.RemoveListener(AddCard);
            DeckManager.Instance.OnCardRemovedFromDeck.RemoveListener(RemoveCard);
            DeckManager.Instance.OnDeckCleared.RemoveListener(ClearDeck);
        }
    }
    #endregion

	/// <summary>
	/// Assigned at the start of Setup. It stays null until then, and nearly every other member
	/// dereferences it.
	/// </summary>
	public DeckEditStateParameters Parameters { get; private set; }
    public bool InEditMode { get { return _currentState == EditState.EditCollection || _currentState == EditState.EditDeck; } }

    /// <summary>
    /// Both collection states page either the full pool or the owned pool, depending on the
    /// show-all toggle; every other state pages the deck. The result can be null, because
    /// _deckPagination is only created when Parameters.Deck is set, and UpdateCardPage checks for
    /// that.
    /// </summary>
    private PaginationData CurrentPagination
    {
        get
        {
            switch (_currentState)
            {
                case EditState.EditCollection:
                case EditState.ViewCollection:
                    return _showAllCards ? _allCardsPagination : _collectionPagination;
                default:
                    return _deckPagination;
            }
        }
    }

    private int CardsPerPage
    {
        get { return _displayAsList ? _cardsPerListPage : _cardsPerGridPage; }
    }

    /// <summary>
    /// The layout currently shown. Setup and SetListView hide the other one, but UpdateCardPage
    /// still configures the items of both.
    /// </summary>
    public UISelectionList SelectionList
    {
        get { return _displayAsList ? _selectionList : _selectionGrid;  }
    }

    private EditState _currentState;
    private bool _displayAsList;
    private bool _showAllCards;

    /// <summary>
    /// Cards on the page currently shown; UpdateCardPage replaces the active list's contents with
    /// it.
    /// </summary>
    private List<CollectionCard> _currentDisplayed;

    private ModifiedDeckInfo _deckInfo;

    /// <summary>
    /// Static, so the show-all choice outlives this controller and is restored by the next Setup.
    /// It is only written while m_bShouldSaveSettings is true, that is, when ForceShowAllCards did
    /// not force the toggle.
    /// </summary>
    private static bool m_bCollectionToggleSetting = false;
    private bool m_bShouldSaveSettings = false;

    /// <summary>
    /// _allCardsUnfiltered holds every card the screen may offer and
    /// _allCardsInCollectionUnfiltered the owned subset. The two lists without "Unfiltered" are the
    /// same pools after FilterElligibleCollection. The user's search filter is applied later into
    /// the paginations and never changes these lists.
    /// </summary>
    private List<CollectionCard> _allCards;
    private List<CollectionCard> _allCardsUnfiltered;
    private List<CollectionCard> _allCardsInCollection;
    private List<CollectionCard> _allCardsInCollectionUnfiltered;

    private PaginationData _allCardsPagination;
    private PaginationData _collectionPagination;
    private PaginationData _deckPagination;

    /// <summary>
    /// PlayerPrefsX key for list versus grid layout; Setup reads it and SetListView writes it.
    /// </summary>
    private const string VIEW_MODE_KEY = "Deck.m_bViewMode";

    /// <summary>
    /// Registers the listeners that keep the page in step with filter changes, deck changes,
    /// external refresh requests and duplicate conversion.
    /// </summary>
    private void Awake()
    {
        _filterController.Initialize(_filterView);
        _filterController.OnFilterChanged.AddListener(OnFilterChanged);
        _eventDispatcher.DeckEditCancelEvent.AddListener(OnDeckEditCancelled);
        DeckManager.Instance.OnCardAddedToDeck.AddListener(OnDeckChanged);
        DeckManager.Instance.OnCardRemovedFromDeck.AddListener(OnDeckChanged);
        DeckManager.Instance.OnDeckCleared.AddListener(OnDeckChanged);
        _deckEditEventDispatcher.RefreshDeckEdit.AddListener(UpdateCardPage);

        _convertDuplicatesView.OnConverted.AddListener(UpdateCardPage);
    }

    /// <summary>
    /// _deckInfo's listeners live on DeckManager.Instance rather than on this object, so they are
    /// removed explicitly here.
    /// </summary>
    private void OnDestroy()
    {
        _eventDispatcher.DeckEditCancelEvent.RemoveListener(OnDeckEditCancelled);
        DeckManager.Instance.OnCardAddedToDeck.RemoveListener(OnDeckChanged);
        DeckManager.Instance.OnCardRemovedFromDeck.RemoveListener(OnDeckChanged);
        DeckManager.Instance.OnDeckCleared.RemoveListener(OnDeckChanged);
        _deckEditEventDispatcher.RefreshDeckEdit.RemoveListener(UpdateCardPage);

        _convertDuplicatesView.OnConverted.RemoveListener(UpdateCardPage);

        if (_deckInfo != null)
        {
            _deckInfo.Dispose();
            _deckInfo = null;
        }
    }

    private UserProfile GetUserProfile()
    {
        return Parameters.UserProfile;
    }

    /// <summary>
    /// Coroutine that configures one opening of the screen. In order, it builds the card pools,
    /// applies eligibility, sets up deck tracking and the paginations, shows the collection or deck
    /// UI, restores the show-all toggle and the layout, waits one frame, renders, and finally
    /// enters the requested initial state.
    /// </summary>
    public IEnumerator Setup(DeckEditStateParameters parameters)
    {
		Parameters = parameters;

        // A missing profile falls back to the application's. Parameters is the same object, so
        // later GetUserProfile calls see this value.
        if(parameters.UserProfile == null) {
		    parameters.UserProfile = ApplicationContextProxy.UserProfile;
        }

        _currentDeckContent.SetActive(parameters.ShowCurrentDeck);

        // With an override collection, the owned pool keeps only cards whose Id also appears in
        // the override. The loop runs backwards so RemoveAt never shifts an index it has not
        // visited yet.
        _allCardsInCollectionUnfiltered = new List<CollectionCard>(GetUserProfile().Collection.OwnedCards);
        if (parameters.OverrideCollection != null)
        {
            _allCardsUnfiltered = parameters.OverrideCollection;
            //Keep only owned cards
            for(int i = _allCardsInCollectionUnfiltered.Count - 1; i >= 0; i--)
            {
                if(_allCardsUnfiltered.Find(x => x.Entity.Id == _allCardsInCollectionUnfiltered[i].Entity.Id) == null)
                {
                    _allCardsInCollectionUnfiltered.RemoveAt(i);
                }
            }
        }
        else
        {
            // Without an override, unreleased cards the player does not own are hidden unless the
            // ApplicationContextProxy.Nicol.Bolas flag is set.
            _allCardsUnfiltered = new List<CollectionCard>(GetUserProfile().Collection.AllCards);
            for (var i = _allCardsUnfiltered.Count - 1; i >= 0; i--)
            {
                if (_allCardsUnfiltered[i].Unreleased && !_allCardsUnfiltered[i].Owned && !ApplicationContextProxy.Nicol.Bolas)
                {
                    _allCardsUnfiltered.RemoveAt(i);
                }
            }
        }

        // Planeswalker mana used for color eligibility. It stays null when there is no deck or no
        // planeswalker data, and that null is passed on to FilterElligibleCollection.
        ManaData pPWManaData = null;
        if (Parameters.Deck != null)
        {
            var pws = Parameters.Deck.GetPlaneswalker();
            if (pws != null && pws.Data != null)
                pPWManaData = pws.Data.Mana;
        }

        _allCards = FilterElligibleCollection(_allCardsUnfiltered, Parameters.ElligibilityData, pPWManaData);
        _allCardsInCollection = FilterElligibleCollection(_allCardsInCollectionUnfiltered, Parameters.ElligibilityData, pPWManaData);

        _filterController.ApplyEligibilityFilter(Parameters.ElligibilityData);

        if (parameters.Deck != null)
        {
            // Disposes the tracker from an earlier Setup on this controller, so its listeners stop
            // recording before the replacement is created.
            if (_deckInfo != null)
            {
                _deckInfo.Dispose();
            }
            _deckInfo = new ModifiedDeckInfo(parameters.Deck, this);

            // skipFilter true, so the deck pagination shows every card the deck holds even when
            // eligibility would exclude it.
            var deckCards = GetCollectionCards(parameters.Deck, true);
            _deckPagination = new PaginationData(deckCards, CardsPerPage);

            var pws = parameters.Deck.GetPlaneswalker();
            if (pws != null)
            {
                _planeswalkerInfoView.Setup(parameters.Deck.GetPlaneswalker());

                // When the eligibility data filters colors for this planeswalker, the color filter
                // is set to exactly the eligibility colors, with 1 for each listed color and 0
                // otherwise. For example, forced Red and Green give Red=1, Green=1 and 0 for
                // Black, White and Blue. Otherwise the planeswalker's own mana is used.
                if (Parameters.ElligibilityData != null && Parameters.ElligibilityData.FilterColors(pws.Data.Mana))
                {
                    // Filtering by forced eligibility colors
                    ManaData fixedColorData = new ManaData();
                    List<ManaColor> forcedPickerColors = new List<ManaColor>(Parameters.ElligibilityData.Color.ManaColors);
                    fixedColorData.Black = forcedPickerColors.Contains(ManaColor.Black) ? 1 : 0;
                    fixedColorData.White = forcedPickerColors.Contains(ManaColor.White) ? 1 : 0;
                    fixedColorData.Blue = forcedPickerColors.Contains(ManaColor.Blue) ? 1 : 0;
                    fixedColorData.Red = forcedPickerColors.Contains(ManaColor.Red) ? 1 : 0;
                    fixedColorData.Green = forcedPickerColors.Contains(ManaColor.Green) ? 1 : 0;

                    _filterController.ActivateColorFilter(fixedColorData);
                }
                else
                {
                    _filterController.ActivateColorFilter(pws.Data.Mana);
                }

                // Sets the category caps first, so the OnDeckChanged call below can fill in the
                // current counts against them.
                _deckEditHeader.Setup(pws.CreaturesMax, pws.SpellsMax, pws.SupportsMax);
                OnDeckChanged();
            }

            if (!GetUserProfile().Tutorials.CompletedThemedDeckIntroductionFTUE && parameters.Deck.IsThemeDeck && parameters.CanShowThemedDeckTuto)
            {
                _deckBuildingTutorial.ShowThemedDeckTutorial();
            }
        }
        // Applies the current filter to both pools, working on copies. Sorting then reorders those
        // copies in place. OnFilterChanged repeats the same steps whenever the filter changes.
        var filter = _filterController.GetCurrentFilter();
        var allCards = FilterCollection(_allCards, filter);
        if (!Parameters.DisableSorting)
        {
            _filterController.ApplySorting(allCards);
        }
        _allCardsPagination = new PaginationData(allCards, CardsPerPage);

        var collectionCards = FilterCollection(_allCardsInCollection, filter);
        if (!Parameters.DisableSorting)
        {
            _filterController.ApplySorting(collectionCards);
        }
        _collectionPagination = new PaginationData(collectionCards, CardsPerPage);

        _filterSorting.SetActive(!Parameters.DisableSorting);

        // Auto-fill state is reset on each Setup, so the battle tracking flag reflects only
        // auto-fills made since this opening.
        _autoDeck.SetActive(false);
        _autoFilledDeck = false;
        MixpanelManager.Instance.AutoFilledBeforeBattle = false;

        if (parameters.ViewCollection)
        {
            _currentState = EditState.ViewCollection;

            _deckEditHeader.gameObject.SetActive(false);
            _deckViewHeader.gameObject.SetActive(false);
            _selectDeck.gameObject.SetActive(false);
            _transferDeck.gameObject.SetActive(false);
            _transferDeckSmall.gameObject.SetActive(false);
            _buttonBg.SetActive(false);
            _collectionViewHeader.SetActive(!parameters.OpenAsPopup);
            _popupViewHeader.SetActive(parameters.OpenAsPopup);

            // The pre-localized title wins when it is non-empty; either way the text goes through
            // Localization.GetString.
            if (string.IsNullOrEmpty(Parameters.PopupTitleStringLocalized))
                _popupTitleText.text = Localization.GetString(Parameters.PopupTitleString);
            else
                _popupTitleText.text = Localization.GetString(Parameters.PopupTitleStringLocalized);

            // Duplicate conversion is only set up when showing the player's real collection.
            if (parameters.OverrideCollection == null)
            {
                _convertDuplicatesView.Setup();
            }
        }
        else
        {
            // This branch dereferences Parameters.Deck, and at the edit-button step its
            // planeswalker, without null checks, so both must exist when the collection is not
            // requested.
            _currentState = EditState.ViewDeck;

            _collectionViewHeader.SetActive(false);
            _deckEditHeader.gameObject.SetActive(false);
            _deckViewHeader.gameObject.SetActive(true);

            // _currentState is ViewDeck at this point, so InEditMode is false and renaming depends
            // only on CanRename.
            _deckViewHeader.Setup(parameters.Deck, GetCollectionCards(parameters.Deck, true),
                !InEditMode && parameters.CanRename, parameters.vipIndexCount);
            // Listeners are cleared before adding, so repeated Setup calls do not stack handlers
            // on the header or the buttons.
            _deckViewHeader.OnDeckDataChanged.RemoveAllListeners();
            _deckViewHeader.OnDeckDataChanged.AddListener(OnDeckUpdated);

            // Select only appears for a completed deck. The large transfer button shows when
            // Select is hidden and the small one when Select shows, so at most one transfer button
            // is visible. The background follows whether any of the three is active.
            _selectDeck.gameObject.SetActive(Parameters.ForSelection && Parameters.Deck.IsCompleted && Parameters.CanSelect);
            _selectDeck.onClick.RemoveAllListeners();
            _selectDeck.onClick.AddListener(() => OnDeckSelected(false, false));

            _transferDeck.gameObject.SetActive(Parameters.ForSelection && Parameters.CanTransfer && !_selectDeck.gameObject.activeSelf);
            _transferDeck.onClick.RemoveAllListeners();
            _transferDeck.onClick.AddListener(() => OnDeckSelected(true, false));

            _transferDeckSmall.gameObject.SetActive(Parameters.ForSelection && Parameters.CanTransfer && _selectDeck.gameObject.activeSelf);
            _transferDeckSmall.onClick.RemoveAllListeners();
            _transferDeckSmall.onClick.AddListener(() => OnDeckSelected(true, false));

            _buttonBg.SetActive(_selectDeck.gameObject.activeSelf || _transferDeck.gameObject.activeSelf || _transferDeckSmall.gameObject.activeSelf);

            //Show edit button only for non-themed decks that we own
            var showEditButton = !Parameters.Deck.IsThemeDeck && Parameters.CanEditDeck &&
                                 Parameters.Deck.GetPlaneswalker().Owned;
            _editDeck.SetActive(showEditButton);
        }

        _filterView.CollectionToggle.gameObject.SetActive(parameters.AllowShowAllCards && !parameters.ForceShowAllCards);
        // A forced show-all is applied without being remembered. Otherwise the remembered choice
        // is applied and mirrored on the toggle.
        if(parameters.ForceShowAllCards)
        {
            m_bShouldSaveSettings = false;
            SetShowAllCards(parameters.ForceShowAllCards);
        }
        else
        {
            m_bShouldSaveSettings = true;
            SetShowAllCards(m_bCollectionToggleSetting);
            _filterView.CollectionToggle.isOn = m_bCollectionToggleSetting;
        }

        _editTabs.SetActive(false);

        // Uses the layout left over from before. SetListView below switches and redraws only if
        // the stored preference differs.
        _selectionGrid.gameObject.SetActive(!_displayAsList);
        _selectionList.gameObject.SetActive(_displayAsList);

        _collectionScrollBar.SetActive(parameters.ViewCollection);
        _deckFooter.SetActive(!parameters.ViewCollection);
        _collectionFooter.SetActive(parameters.ViewCollection);
        _filterView.gameObject.SetActive(parameters.ViewCollection);

        _currentDisplayed = CurrentPagination.GetPageCards();

        var bList = PlayerPrefsX.GetBool(VIEW_MODE_KEY);
        SetListView(bList);

        // The layout toggle is hidden while viewing a deck; StartEditingDeck shows it again.
        _listToggle.SetActive(!(_currentState == EditState.ViewDeck));

        // Waits one frame before the first render.
        yield return null;

        UpdateCardPage();

        // Until the deck-building tutorial is complete, both edit states open on the deck tab;
        // afterwards EditCollection opens on the collection tab. StartEditingDeck does nothing for
        // themed decks, so those stay in ViewDeck.
        if (!GetUserProfile().Tutorials.CompletedDeckBuildingFTUE)
        {
            if(parameters.InitialState == EditState.EditCollection || parameters.InitialState == EditState.EditDeck)
            {
                StartEditingDeck();
                OnDeckTab();
            }
        }
        else
        {
            switch(parameters.InitialState)
            {
                case EditState.EditCollection:
                    StartEditingDeck();
                    OnCollectionTab();
                    break;
                case EditState.EditDeck:
                    StartEditingDeck();
                    break;
            }
        }

        // Raises this screen's camera depth and canvas sorting order. If the parent or either
        // component is missing, the null dereference is caught and logged.
        if(parameters.ShowInFrontierCamera)
        {
            UGUIUtility.InputUnlock("Show Deck");
            var parentCanvas = transform.parent;
            try
            {
                parentCanvas.GetComponentInChildren<Camera>().depth = 17;
                parentCanvas.GetComponentInChildren<Canvas>().sortingOrder = 1;
            }
            catch(Exception)
            {
                Debug.LogError("could not set Camera and Canvas order for ShowInFrontierCamera");
            }
        }
    }

    /// <summary>
    /// Refreshes the header name and tells listeners outside this screen that the deck data
    /// changed.
    /// </summary>
    private void OnDeckUpdated()
    {
        _deckViewHeader.RefreshName();
        _deckBuildingEventDispatcher.OnDeckUpdated.Invoke();
    }

    /// <summary>
    /// Clears the action lock. A coroutine halted by deactivation never reaches the reset in
    /// WrapAction, and without this StartDeckAction would refuse every later action.
    /// </summary>
    private void OnDisable()
    {
        _deckActionRoutine = null;
    }

    /// <summary>
    /// The new toggle value is ignored: DoCardToggle decides from the deck's contents whether to
    /// add or remove. While another deck action runs, the toggle is dropped.
    /// </summary>
    private void OnCardToggled(bool value, CollectionCard card)
    {
        StartDeckAction(DoCardToggle(card));
    }

    /// <summary>
    /// Deck membership is checked against the deck pagination's cards, which DeckManager events
    /// keep in sync through OnDeckChanged. On the deck tab the list shown is the deck itself, so it
    /// is redrawn after the change.
    /// </summary>
    private IEnumerator DoCardToggle(CollectionCard card)
    {
        var inDeck = DeckManager.Instance.IsCardPartOfDeck(card, _deckPagination.Cards);
        if (inDeck)
        {
            yield return StartCoroutine(DeckManager.Instance.DoRemoveCardFromDeck(Parameters.Deck, card, true));
        }
        else
        {
            yield return StartCoroutine(DeckManager.Instance.DoAddCardToDeck(_deckPagination.Cards, Parameters.Deck, card, true));
        }

        if (_currentState == EditState.EditDeck)
        {
            UpdateCardPage();
        }
    }

    /// <summary>
    /// Adapter that lets the card-carrying DeckManager events reach the parameterless
    /// OnDeckChanged.
    /// </summary>
    private void OnDeckChanged(CollectionCard card)
    {
        OnDeckChanged();
    }

    /// <summary>
    /// Reports whether auto-fill was used and tracks the deck, then hands off to the caller's
    /// callback. forTransfer tells it which button was used, and edited whether the selection
    /// followed a save.
    /// </summary>
    private void OnDeckSelected(bool forTransfer, bool edited)
    {
        MixpanelManager.Instance.AutoFilledBeforeBattle = _autoFilledDeck;
        MixpanelManager.Instance.TrackBattleDeckEdit(Parameters.Deck);

        if (Parameters.OnSelected != null)
        {
            Parameters.OnSelected(forTransfer, edited);
        }

        if (Parameters.ExitOnSelect)
        {
            _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.Close);
        }
    }

    /// <summary>
    /// Recomputes everything derived from the deck's contents: the pagination, the tab count, the
    /// creature, spell and support counts, the legacy flag in the edit header, and the view header.
    /// </summary>
    private void OnDeckChanged()
    {
        UpdateDeckPagination();
        GetUserProfile().Collection.UpdateCardsCardSet();

        _deckTab.SetCardCount(_deckPagination.Cards.Count);

        var creaturesInDeck = DeckManager.GetCardCountByTypes(_deckPagination.Cards, FilterUtilities.CreatureCategoryTypes);
        var spellsInDeck = DeckManager.GetCardCountByTypes(_deckPagination.Cards, FilterUtilities.SpellCategoryTypes);
        var supportsInDeck = DeckManager.GetCardCountByTypes(_deckPagination.Cards, FilterUtilities.SupportCategoryTypes);

        var leg = CheckForLegacy(_deckPagination.Cards);

        _deckEditHeader.SetCreatureCount(creaturesInDeck);
        _deckEditHeader.SetSpellCount(spellsInDeck);
        _deckEditHeader.SetSupportCount(supportsInDeck);
        _deckEditHeader.SetLegacy(leg);
        _deckViewHeader.Setup(Parameters.Deck, GetCollectionCards(Parameters.Deck, true), !InEditMode && Parameters.CanRename, Parameters.vipIndexCount);

        
    }

    /// <summary>
    /// Returns true as soon as any card's set is in Legacy format, and false for an empty list.
    /// </summary>
    private static bool CheckForLegacy(List<CollectionCard> cards)
    {
        for(int i = 0; i < cards.Count; ++i)
        {
            if(cards[i].CardSet.Format == FormatType.Legacy)
                return true;
        }
        
        return false;

    }
    /// <summary>
    /// Re-filters both pools starting from the eligibility-trimmed lists rather than from the
    /// previous result, so loosening a filter brings cards back. Assigning Cards recomputes the
    /// page count, and the current page is clamped on its next read.
    /// </summary>
    private void OnFilterChanged()
    {
        var filter = _filterController.GetCurrentFilter();

        _allCardsPagination.Cards = FilterCollection(_allCards, filter);
        if (!Parameters.DisableSorting)
        {
            _filterController.ApplySorting(_allCardsPagination.Cards);
        }

        _collectionPagination.Cards = FilterCollection(_allCardsInCollection, filter);
        if (!Parameters.DisableSorting)
        {
            _filterController.ApplySorting(_collectionPagination.Cards);
        }


        _collectionCountText.text = string.Format(Localization.GetString("General_Filters"),
            CurrentPagination.Cards.Count);
        UpdateCardPage();
    }

    public void ShowDeckInfo()
    {
        if (Parameters.Deck != null)
        {
            _planeswalkerInfoView.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// Transforms the deck's planeswalker and rebinds the info view to show its new state.
	/// </summary>
	public void TransformDeckInfo()
	{
		if (Parameters.Deck != null)
		{
			Parameters.Deck.GetPlaneswalker().TransformPlaneswalker();
			_planeswalkerInfoView.Setup(Parameters.Deck.GetPlaneswalker());
		}
	}

    /// <summary>
    /// Themed decks cannot be edited, so the call leaves the screen unchanged. Otherwise it swaps
    /// headers and footer buttons into edit mode, selects the deck tab, and refreshes counts and
    /// the page. The autofill tutorial is only offered once the deck-building tutorial is complete
    /// and the deck's owned cards number fewer than kMaxCardsInDeck.
    /// </summary>
    public void StartEditingDeck()
    {
        if (Parameters.Deck.IsThemeDeck)
        {
            return;
        }
        _deckEditHeader.gameObject.SetActive(true);
        _deckViewHeader.gameObject.SetActive(false);
        _editDeck.SetActive(false);
        _selectDeck.gameObject.SetActive(false);
        _transferDeck.gameObject.SetActive(false);
        _transferDeckSmall.gameObject.SetActive(false);
        _buttonBg.SetActive(false);
        _autoDeck.SetActive(true);
        _listToggle.SetActive(true);

        _currentState = EditState.EditDeck;

        _editTabs.SetActive(true);
        _collectionScrollBar.SetActive(true);

        _deckTab.SetSelected(true);
        _collectionTab.SetSelected(false);

        OnDeckChanged();
        UpdateCardPage();

        if (!GetUserProfile().Tutorials.CompletedDeckBuildingFTUE)
        {
			_deckBuildingTutorial.DeckBuildingTutorialStart();
        }
        else if (!GetUserProfile().Tutorials.CompletedAutoFillTutorial && Parameters.Deck.Cards.Count < Constants.kMaxCardsInDeck)
        {
			_deckBuildingTutorial.ShowAutofillTutorial();
		}
    }

    /// <summary>
    /// OnDeckCleared is added before the action starts, so it catches DeckManager's clear event,
    /// and it removes itself when it fires.
    /// </summary>
    public void ClearDeck()
    {
        DeckManager.Instance.OnDeckCleared.AddListener(OnDeckCleared);
        StartDeckAction(DeckManager.Instance.DoClearDeck(Parameters.Deck));
    }

    private void OnDeckCleared()
    {
        DeckManager.Instance.OnDeckCleared.RemoveListener(OnDeckCleared);
        UpdateDeckPagination();
        UpdateCardPage();
    }

    /// <summary>
    /// A full deck (at least kMaxCardsInDeck cards, wishlist included) needs confirmation. The
    /// first call raises ConfirmAutoFill and sets _autoFillConfirmShown; any later call clears and
    /// refills directly, since the flag is never reset. A deck that is not full is topped up from
    /// the eligible owned pool, and each added card redraws the page as it arrives.
    /// </summary>
    public void AutoFillDeck()
    {
        var deckCards = GetCollectionCards(Parameters.Deck, true);

        if (deckCards.Count >= Constants.kMaxCardsInDeck)
        {
            if (_autoFillConfirmShown)
            {
                ClearAndAutoFillDeck();
            }
            else
            {
                //Show confirmation
                _autoFillConfirmShown = true;
                _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.ConfirmAutoFill);
            }
        }
        else
        {
            DeckManager.Instance.OnCardAddedToDeck.AddListener(OnDeckAutoFillAdd);
            DeckManager.Instance.OnDeckAutoFilled.AddListener(OnDeckAutoFilled);
            StartDeckAction(DeckManager.Instance.DoAutoFill(deckCards, _allCardsInCollection, Parameters.Deck, true));
        }
    }

    /// <summary>
    /// Uses the same pair of listeners as a partial fill; OnDeckAutoFilled removes both when
    /// DeckManager reports that the fill is finished.
    /// </summary>
    public void ClearAndAutoFillDeck()
    {
        DeckManager.Instance.OnCardAddedToDeck.AddListener(OnDeckAutoFillAdd);
        DeckManager.Instance.OnDeckAutoFilled.AddListener(OnDeckAutoFilled);
        StartDeckAction(DeckManager.Instance.DoClearAndAutoFill(_allCardsInCollection, Parameters.Deck, true));
    }

    private void OnDeckAutoFillAdd(CollectionCard card)
    {
        UpdateDeckPagination();
        UpdateCardPage();
    }

    /// <summary>
    /// _autoFillConfirmShown makes the full-deck confirmation appear only once. _autoFilledDeck
    /// records a finished auto-fill for the tracking done in OnDeckSelected.
    /// </summary>
    private bool _autoFillConfirmShown;
    private bool _autoFilledDeck;

    private void OnDeckAutoFilled()
    {
        _autoFilledDeck = true;
        DeckManager.Instance.OnDeckAutoFilled.RemoveListener(OnDeckAutoFilled);
        DeckManager.Instance.OnCardAddedToDeck.RemoveListener(OnDeckAutoFillAdd);
        UpdateDeckPagination();
        UpdateCardPage();
    }

    /// <summary>
    /// Non-null while a deck action runs. StartDeckAction uses it as a lock, so only one add,
    /// remove, clear, auto-fill or save runs at a time.
    /// </summary>
    private Coroutine _deckActionRoutine;

    /// <summary>
    /// With SelectOnSave the deck is only validated and selected, not saved here. Otherwise an
    /// invalid deck raises DeckInvalid. A valid deck has its owned cards marked as seen and is then
    /// either saved, if modified, or simply taken out of edit mode.
    /// </summary>
    public void SaveDeck()
    {
        if (Parameters.SelectOnSave)
        {
            if (DeckManager.IsDeckValid(GetCollectionCards(Parameters.Deck, true), Parameters.Deck.GetPlaneswalker()))
            {
                OnDeckSelected(false, true);
            }
            else
            {
                _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.DeckInvalid);
            }
            return;
        }

        if (DeckManager.IsDeckValid(GetCollectionCards(Parameters.Deck, true), Parameters.Deck.GetPlaneswalker()) == false)
        {
            _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.DeckInvalid);
            return;
        }

        //Make sure any non-new card now counts as Seen.
        foreach (var cardId in Parameters.Deck.Cards)
        {
            // Only Deck.Cards, the owned ids, are marked; wishlist ids are left as they are.
            GetUserProfile().Collection.SetCardNew(cardId, false);
        }

        if (_deckInfo.Modified)
        {
            // The save runs as a deck action, and OnDeckSaved finishes the flow when DeckManager
            // reports the result.
            Action actionCallback = () => {
                DeckManager.Instance.OnDeckSaved.AddListener(OnDeckSaved);
                StartDeckAction(DeckManager.Instance.DoSaveDeck(GetCollectionCards(Parameters.Deck, true), Parameters.Deck));
            };

            var breakLinkDialogRequired = false;
            //Break link if modifying an official deck
            if (Parameters.Deck.DeckHasSource && !Parameters.Deck.GetModifiedFromSource() && Parameters.Deck.GetPlaneswalker().Data.Playable)
            {
                breakLinkDialogRequired = true;
            }
            
            if (breakLinkDialogRequired)
            {
                //Show the dialog asking the player for confirmation, we pass in the callback action so that it will be executed if they clicked yes.
                _eventDispatcher.ParameterObject = new Action(() =>
                {
                    Parameters.Deck.BreakSourceLink();
                    actionCallback();
                });
                _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.BreakDeckSource);
            }
            else
            {
                //call the action if we don't need a confirmation
                actionCallback();
            }
        }
        else
        {
            // Nothing changed, so edit mode is left without a save.
            StopEditingDeck();
            if (Parameters.ExitOnSave)
            {
                _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.Close);
            }
        }
    }

    /// <summary>
    /// One-shot handler that removes itself first. On success the saved deck becomes the new
    /// baseline before StopEditingDeck, so a later cancel compares against it. Then OnSave, the
    /// optional selection and the optional close run, in that order. On failure the screen stays in
    /// edit mode.
    /// </summary>
    private void OnDeckSaved(bool success)
    {
        DeckManager.Instance.OnDeckSaved.RemoveListener(OnDeckSaved);
        if (success)
        {
            _deckInfo.ApplyModifications();
            UpdateDeckPagination();
            StopEditingDeck();
            _deckBuildingEventDispatcher.OnDeckUpdated.Invoke();
            if (Parameters.OnSave != null)
            {
                Parameters.OnSave();
            }
            if(Parameters.SelectAfterSave)
            {
                OnDeckSelected(false, true);
            }

            if (Parameters.ExitOnSave)
            {
                _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.Close);
            }
        }
        else
        {
            _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.DeckInvalid);
        }
    }

    /// <summary>
    /// Only closes when the screen was opened as a popup.
    /// </summary>
    public void OnClosePopup()
    {
        if (!Parameters.OpenAsPopup)
            return;

        _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.Close);
    }

    /// <summary>
    /// Unless validation is skipped, a cancel is refused with DeckInvalid when the deck did not
    /// start with exactly kMaxCardsInDeck cards. If anything changed, or the deck is not at exactly
    /// that size now, CancelEdit asks the player and the answer arrives through
    /// OnDeckEditCancelled. Otherwise editing ends immediately.
    /// </summary>
    public void CancelDeckEdits()
    {
        if (!Parameters.SkipValidationOnCancel && _deckInfo.InitialCardCount != Constants.kMaxCardsInDeck)
        {
            _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.DeckInvalid);
            return;
        }
        if (_deckInfo.Modified || _deckInfo.CardCount != Constants.kMaxCardsInDeck)
        {
            _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.CancelEdit);
        }
        else
        {
            StopEditingDeck();
            if (Parameters.ExitOnCancelEdit)
            {
                _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.Close);
            }
        }
    }

    /// <summary>
    /// A false answer keeps editing. A true answer restores the baseline, refreshes the pagination
    /// and leaves edit mode.
    /// </summary>
    private void OnDeckEditCancelled(bool cancelled)
    {
        if (cancelled)
        {
            _deckInfo.DiscardModifications();
            UpdateDeckPagination();
            StopEditingDeck();
            if (Parameters.ExitOnCancelEdit)
            {
                _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.Close);
            }
        }
    }

    /// <summary>
    /// Returns to ViewDeck, restoring the view header and the select and transfer buttons by the
    /// same rules as Setup. It hides the collection scrollbar and filters and forces grid layout;
    /// SetListView(false) also stores that choice in PlayerPrefsX.
    /// </summary>
    public void StopEditingDeck()
    {
        _deckEditHeader.gameObject.SetActive(false);
        _deckViewHeader.gameObject.SetActive(true);
        _editTabs.SetActive(false);

        _editDeck.SetActive(true);
        _autoDeck.SetActive(false);
        _listToggle.SetActive(false);

        _selectDeck.gameObject.SetActive(Parameters.ForSelection && Parameters.Deck.IsCompleted && Parameters.CanSelect);
        _transferDeck.gameObject.SetActive(Parameters.ForSelection && Parameters.CanTransfer && !_selectDeck.gameObject.activeSelf);
        _transferDeckSmall.gameObject.SetActive(Parameters.ForSelection && Parameters.CanTransfer && _selectDeck.gameObject.activeSelf);
        _buttonBg.SetActive(_selectDeck.gameObject.activeSelf || _transferDeck.gameObject.activeSelf || _transferDeckSmall.gameObject.activeSelf);
        _currentState = EditState.ViewDeck;
        _collectionScrollBar.SetActive(false);
        _filterView.gameObject.SetActive(false);

        _deckViewHeader.Setup(Parameters.Deck, GetCollectionCards(Parameters.Deck, true), !InEditMode && Parameters.CanRename, Parameters.vipIndexCount);
        
        SetListView(false);
        OnDeckChanged();
        UpdateCardPage();
    }

	/// <summary>
	/// Rebuilds the deck pagination from the deck and manages the auto-fill attract tween. Below
	/// kMaxCardsInDeck cards, the tween restarts itself on completion and so loops. At full size
	/// the restart listener is removed and the tween stops after its current run.
	/// </summary>
	private void UpdateDeckPagination()
	{
        _deckPagination.Cards = GetCollectionCards(Parameters.Deck, true);
        _deckPagination.Update();

        _autoDeckAttractTween.OnTweenComplete.RemoveAllListeners();

        if (_deckPagination.Cards.Count < Constants.kMaxCardsInDeck)
        {
            _autoDeckAttractTween.OnTweenComplete.AddListener(() => _autoDeckAttractTween.PlayGroup());
            if (!_autoDeckAttractTween.IsPlaying)
                _autoDeckAttractTween.PlayGroup();
        }
    }

    /// <summary>
    /// Only valid from EditDeck. The count text set here is rewritten by UpdateCardPage after the
    /// state switch.
    /// </summary>
    public void OnCollectionTab()
    {
        if (_currentState != EditState.EditDeck)
        {
            return;
        }

        _deckTab.SetSelected(false);
		_collectionTab.SetSelected(true);
		_filterView.gameObject.SetActive(true);

        _collectionCountText.text = string.Format(Localization.GetString("General_Filters"), CurrentPagination.Cards.Count);

        _currentState = EditState.EditCollection;
        UpdateCardPage();
        _deckBuildingTutorial.OnCollectionPanelClicked();
    }

    /// <summary>
    /// Only valid from EditCollection; it hides the filters and shows the deck again.
    /// </summary>
    public void OnDeckTab()
    {
        if (_currentState != EditState.EditCollection)
        {
            return;
        }

        _deckTab.SetSelected(true);
		_collectionTab.SetSelected(false);
		_filterView.gameObject.SetActive(false);

        _currentState = EditState.EditDeck;

        UpdateCardPage();
    }

    /// <summary>
    /// NextPage and PreviousPage redraw only when the page index actually moved.
    /// </summary>
    public void NextPage()
    {
        if (CurrentPagination.NextPage())
        {
            UpdateCardPage();
        }
    }

    public void PreviousPage()
    {
        if (CurrentPagination.PreviousPage())
        {
            UpdateCardPage();
        }
    }

    /// <summary>
    /// Carries the page index across to the newly chosen pool; the CurrentPage setter clamps it to
    /// that pool's page count. For example, page index 7 of the full pool becomes index 3 when
    /// switching to an owned pool with 4 pages.
    /// </summary>
    public void SetShowAllCards(bool showAll)
    {        
        if (showAll)
        {
            _allCardsPagination.CurrentPage = _collectionPagination.CurrentPage;
        }
        else
        {
            _collectionPagination.CurrentPage = _allCardsPagination.CurrentPage;
        }

        _showAllCards = showAll;
        _collectionCountText.text = string.Format(Localization.GetString("General_Filters"), CurrentPagination.Cards.Count);

        UpdateCardPage();

        if(m_bShouldSaveSettings)
        {
            m_bCollectionToggleSetting = showAll;
        }
    }

    public void ToggleListDisplay()
    {
        SetListView(!_displayAsList);
    }

    /// <summary>
    /// The toggle visuals are synced even when the layout does not change. On a change, the old
    /// list is cleared and hidden, the page size is pushed into every pagination (the deck one can
    /// be null in collection-only mode), and the new list is shown and filled. Only a change is
    /// written to PlayerPrefsX.
    /// </summary>
    public void SetListView(bool list)
    {
        for(int i = 0; i < _listToggleViews.Length; i++)
        {
            _listToggleViews[i].IsOn = list;
        }

        if (list == _displayAsList)
        {
            return;
        }

        SelectionList.Clear();
        SelectionList.gameObject.SetActive(false);

        _displayAsList = list;
        if (_deckPagination != null)
        {
            _deckPagination.CardsPerPage = CardsPerPage;
        }
        _allCardsPagination.CardsPerPage = CardsPerPage;
        _collectionPagination.CardsPerPage = CardsPerPage;

        SelectionList.gameObject.SetActive(true);
        UpdateCardPage();

		PlayerPrefsX.SetBool(VIEW_MODE_KEY, list);
    }

    /// <summary>
    /// Central redraw: page label, scrollbar, page contents, empty-state panels, setup of each card
    /// view, placeholders and the count text. Does nothing when the active pagination does not
    /// exist.
    /// </summary>
    public void UpdateCardPage()
    {
        if (CurrentPagination == null)
        {
            return;
        }

        OnPageChanged();

        // With several pages the scrollbar is a stepped slider. For example, 5 pages on page index
        // 2 give value 2/4 = 0.5 and size 0.2 + 1/5 = 0.4.
        if (CurrentPagination.TotalPages > 1)
        {
            _scrollbar.numberOfSteps = CurrentPagination.TotalPages;
            _scrollbar.value = CurrentPagination.CurrentPage / (CurrentPagination.TotalPages - 1f);
            _scrollbar.size = 0.2f + (1f / CurrentPagination.TotalPages);
        }
        else
        {
            _scrollbar.numberOfSteps = 1;
            _scrollbar.value = 0;
            _scrollbar.size = 1;
        }

        _currentDisplayed = CurrentPagination.GetPageCards();
		SelectionList.Replace(_currentDisplayed);

        

        // An empty page shows the empty-deck panel in the deck states and the no-results panel in
        // the collection states.
        if (_currentDisplayed.Count <= 0)
        {
            bool deckEmpty = _currentState == EditState.EditDeck || _currentState == EditState.SelectDeck || _currentState == EditState.ViewDeck;
            _emptyDeckContent.SetActive(deckEmpty);
            _emptySearchContent.SetActive(!deckEmpty);
        }
        else
        {
            _emptyDeckContent.SetActive(false);
            _emptySearchContent.SetActive(false);
        }

        var showCheckmarks = Parameters.Deck != null && _currentState == EditState.EditCollection || _currentState == EditState.EditDeck;
        // Count badges are always hidden on this screen.
        var showCounts = false;

        // Items of both layouts are configured, not only those of the active one.
        var items = _selectionList.GetItems();
        for(int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            var cardView = item.gameObject.GetComponent<UGUIBaseDeckCardView>();

            SetupCardView(cardView, showCounts, showCheckmarks);
        }

        items = _selectionGrid.GetItems();
        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            var cardView = item.gameObject.GetComponent<UGUIBaseDeckCardView>();

            SetupCardView(cardView, showCounts, showCheckmarks);
        }

        // Runs on the shared CoroutineHelper instead of on this behaviour.
        SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(AddPlaceholders());

		_collectionCountText.text = string.Format(Localization.GetString("General_Filters"), CurrentPagination.Cards.Count);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so after the two waits the old placeholders no
    /// longer count as children of the list root.
    /// </summary>
    private IEnumerator AddPlaceholders()
    {
        while(_placesholders.Count > 0)
        {
            Destroy(_placesholders[0]);
            _placesholders.RemoveAt(0);
        }

        yield return null;
        yield return null; //placeholder might screw up positions of the cards if the layout group hasnt been fully updated.:/


        // Placeholders are only added while viewing a themed deck.
        if(SelectionList != null && SelectionList.ListRoot != null && _currentState == EditState.ViewDeck && Parameters.Deck.IsThemeDeck)
        {
            // Fills the page up to min(kMaxCardsInDeck, page size). With 10 per page and 6 cards
            // shown, 4 placeholders are added; a negative shortfall adds none.
            var elligibleCardsCount = Mathf.Min(Constants.kMaxCardsInDeck, CurrentPagination.CardsPerPage);
            var missingCards = elligibleCardsCount - SelectionList.ListRoot.childCount;

            var placeholderPrefab = _placeholderFuturCard;
            if (_displayAsList)
            {
                if (_placeholderFuturCardSlim != null)
                {
                    placeholderPrefab = _placeholderFuturCardSlim;
                }
                else
                {
                    Debug.LogWarning("_placeholderFuturCardSlim is null! Cant spawn \"coming soon\"");
                }
            }

            for (var i = 0; i < missingCards; i++)
            {
                var placeholder = Instantiate(placeholderPrefab);
                placeholder.transform.SetParent(SelectionList.ListRoot, false);
                placeholder.transform.SetAsLastSibling();
                _placesholders.Add(placeholder);
            }
        }


    }
    /// <summary>
    /// Listeners are cleared before being added, so redrawing the same view repeatedly does not
    /// stack handlers. A card is marked invalid when eligibility display is on and the card is not
    /// owned, or when the eligibility data rejects it for the planeswalker's mana.
    /// </summary>
    private void SetupCardView(UGUIBaseDeckCardView cardView, bool showCounts, bool showCheckmarks)
    {
        if (cardView != null)
        {
            cardView.RefreshData();
            cardView.ShowNewCardTag();
            cardView.SetShowCount(showCounts);
            if (showCheckmarks)
            {
                var card = cardView.CollectionCard;
                cardView.SetToggleValue(Parameters.Deck.ContainsCard(card.Entity.Id));

                cardView.OnToggleValueChanged.RemoveAllListeners();
                cardView.OnToggleValueChanged.AddListener(OnCardToggled);
                cardView.SetToggleVisible(true);
            }
            else
            {
                cardView.SetToggleVisible(false);
            }

            var eligibilityData = this.Parameters.ElligibilityData;
            var pws = Parameters.Deck != null ? Parameters.Deck.GetPlaneswalker() : null;
            var pwsMana = pws != null && pws.Data != null ? pws.Data.Mana : null;

            if(Parameters.ShowElligibility && !cardView.CollectionCard.Owned || eligibilityData != null && !eligibilityData.CardIsValid(cardView.CollectionCard, pwsMana))
                cardView.CardView.SetCardInvalid(true);
            else
                cardView.CardView.SetCardInvalid(false);

            cardView.FullscreenButton.onClick.RemoveAllListeners();
            cardView.FullscreenButton.onClick.AddListener(() => OnCardFullscreen(cardView));
        }
    }

    /// <summary>
    /// Passes the whole filtered list, not just the current page, and the card's index in it
    /// (IndexOf gives -1 if the card is missing). Add and remove both go through OnCardToggled,
    /// which decides the action from deck membership.
    /// </summary>
    private void OnCardFullscreen(UGUIBaseDeckCardView card)
    {
        ApplicationContextProxy.ApplicationEventDispatcher.ParameterObject = new CardFullscreenParameters
        {
            CardIDs = CurrentPagination.Cards.Select(x => x.Entity.Id).ToList(),
            FocusedIndex = CurrentPagination.Cards.IndexOf(card.CollectionCard),
            TransitionOriginPoint = card.transform.position,
            DeckEditMode = _currentState == EditState.EditDeck || _currentState == EditState.EditCollection,
            AddCardAction = collectionCard => OnCardToggled(true, collectionCard),
            RemoveCardAction = collectionCard => OnCardToggled(false, collectionCard),
            CheckCardInDeckAction = collectionCard => Parameters.Deck.ContainsCard(collectionCard.Entity.Id)
        };
        ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.ShowCardFullscreen);
    }

    /// <summary>
    /// Maps the released position back to a page. For example, with 5 pages a value of 0.6 gives
    /// round(2.4) = page index 2.
    /// </summary>
    public void OnScrollBarReleased()
    {
        var newPage = Mathf.RoundToInt(_scrollbar.value * (CurrentPagination.TotalPages - 1));
        if (newPage != CurrentPagination.CurrentPage)
        {
            CurrentPagination.CurrentPage = newPage;
            UpdateCardPage();
        }
    }

    /// <summary>
    /// Shown as 1-based with a total of at least 1. An empty list reads 0/1, because CurrentPage is
    /// -1 with zero pages.
    /// </summary>
    public void OnPageChanged()
    {
        _pageCount.text = string.Format("{0}/{1}",
            CurrentPagination.CurrentPage + 1, Mathf.Max(CurrentPagination.TotalPages, 1));
    }

    /// <summary>
    /// Resolves the deck's two id lists; see the overload below.
    /// </summary>
    public List<CollectionCard> GetCollectionCards(Deck deck, bool skipFilter = false)
    {
        return GetCollectionCards(deck.Cards, deck.Wishlist, skipFilter);
    }

    /// <summary>
    /// Owned ids are looked up in the owned pool and must also be Owned; wishlist ids are looked up
    /// in the full pool. Owned cards come first, then wishlist cards. Ids that are not found are
    /// dropped, and a repeated id resolves to the same object each time. skipFilter chooses the
    /// pools as they were before eligibility trimming.
    /// </summary>
    public List<CollectionCard> GetCollectionCards(List<string> cards, List<string> wishlist, bool skipFilter = false)
    {
        var list = new List<CollectionCard>();
        var refAllCards = skipFilter ? _allCardsUnfiltered : _allCards;
        var refAllCardsInCollection = skipFilter ? _allCardsInCollectionUnfiltered : _allCardsInCollection;

        if (cards != null)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                var card = refAllCardsInCollection.Find(c => c.Owned && c.Entity.Id == cards[i]);
                if (card != null)
                {
                    list.Add(card);
                }
            }
        }

        if (wishlist != null)
        {
            for (int i = 0; i < wishlist.Count; i++)
            {
                var card = refAllCards.Find(c => c.Entity.Id == wishlist[i]);
                if (card != null)
                {
                    list.Add(card);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Static. It reads the application profile's collection instead of Parameters, so it works
    /// without a Setup.
    /// </summary>
    public static bool AreAllCardsValid(Deck deck, ElligibilityData elligibilityData, ManaData pPWManaData)
    {
        var collectionRef = ApplicationContextProxy.UserProfile.Collection;
        //Merge the two card lists to simplify validation.
        var all = new List<CollectionCard>();
        all.AddRange(collectionRef.GetCardsByStaticId(deck.Cards));
        all.AddRange(collectionRef.GetCardsByStaticId(deck.Wishlist));

        return AreAllCardsValid(all, elligibilityData, pPWManaData);
    }

    public static bool AreAllCardsValid(List<CollectionCard> all, ElligibilityData elligibilityData, ManaData pPWManaData)
    {
        var cards = new List<CollectionCard>(all);

        // No eligibility data means every card is valid. Cards are only checked when some listed
        // filter, or color filtering for the given mana, is active, and the first invalid card
        // ends the check.
        if (elligibilityData == null)
        {
            return true;
        }

        if (elligibilityData.FilterRarity || elligibilityData.FilterSeries || elligibilityData.FilterSubTypes
	        || elligibilityData.FilterColors(pPWManaData))
        {
            for (var i = cards.Count - 1; i >= 0; i--)
            {
                var collectionCard = cards[i];
                if(!elligibilityData.CardIsValid(collectionCard, pPWManaData))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Always returns a new list, even when the eligibility data is null. It walks backwards so
    /// RemoveAt never skips an item, and cards are only checked when some filter flag, or color
    /// filtering for the given mana, is active.
    /// </summary>
    public static List<CollectionCard> FilterElligibleCollection(List<CollectionCard> all, ElligibilityData elligibilityData, ManaData pPWManaData = null)
    {
        //Create a copy of the array to avoid filtering the list that was passed in parameter.
        var eligibleCards = new List<CollectionCard>(all);

        if (elligibilityData == null)
        {
            return eligibleCards;
        }

        if (elligibilityData.FilterRarity || elligibilityData.FilterFormats || elligibilityData.FilterSeries || elligibilityData.FilterSubTypes
	        || elligibilityData.FilterColors(pPWManaData))
        {
            for (var i = eligibleCards.Count - 1; i >= 0; i--)
            {
                var collectionCard = eligibleCards[i];
                if(!elligibilityData.CardIsValid(collectionCard, pPWManaData))
                {
                    eligibleCards.RemoveAt(i);
                }
            }
        }

        return eligibleCards;
    }

    /// <summary>
    /// Applies the filter's criteria to a copy, then passes the result through the filter
    /// controller's text search, whose return value is used.
    /// </summary>
    private List<CollectionCard> FilterCollection(IList<CollectionCard> all, CollectionCardFilter filter)
    {
        //Create a copy of the array to avoid filtering the list that was passed in parameter.
        var filteredCards = new List<CollectionCard>(all);

        FilterUtilities.ApplyFilterOnCollectionCards(filteredCards, filter, false);

        return _filterController.SynchronousSearch(filteredCards);
    }
    #region DECK EDITS ACTIONS

    /// <summary>
    /// If an action is already running, the new request is dropped rather than queued.
    /// </summary>
    private void StartDeckAction(IEnumerator action)
    {
        if(_deckActionRoutine != null)
        {
            return;
        }

        _deckActionRoutine = StartCoroutine(WrapAction(action));
    }

    /// <summary>
    /// Releases the lock once the inner coroutine has completed.
    /// </summary>
    private IEnumerator WrapAction(IEnumerator action)
    {
        yield return StartCoroutine(action);

        _deckActionRoutine = null;
    }
    #endregion

    #region PAGINATION 
    /// <summary>
    /// Holds a card list and a page size, derives the page count and keeps the page index clamped.
    /// It does not copy the list it is given, so in-place sorting by the caller shows up here.
    /// </summary>
    private class PaginationData
    {
        private List<CollectionCard> _cards;
        private int _cardsPerPage;
        private int _currentPage;

        public PaginationData(List<CollectionCard> cards, int cardsPerPage)
        {
            _cards = cards;
            _cardsPerPage = cardsPerPage;
            Update();
        }

        public int TotalPages { get; private set; }

        /// <summary>
        /// The getter re-clamps through the setter because a new Cards list or page size may have
        /// reduced TotalPages since the last write. With zero pages, Unity's Mathf.Clamp to [0, -1]
        /// gives -1, which GetPageCards treats as empty.
        /// </summary>
        public int CurrentPage
        {
            get { CurrentPage = Mathf.Clamp(_currentPage, 0, TotalPages - 1); return _currentPage; }
            set { _currentPage = Mathf.Clamp(value, 0, TotalPages - 1); }
        }

        public List<CollectionCard> Cards
        {
            get { return _cards; }
            // Assigning a list, or a page size below, recomputes TotalPages right away.
            set { _cards = value; Update(); }
        }

        public int CardsPerPage
        {
            get { return _cardsPerPage; }
            set { _cardsPerPage = value; Update(); }
        }

        /// <summary>
        /// For example, 23 cards at 10 per page give ceil(2.3) = 3 pages, and 0 cards give 0 pages.
        /// </summary>
        public void Update()
        {
            TotalPages = Mathf.CeilToInt(Cards.Count / (float)CardsPerPage);
        }

        public List<CollectionCard> GetPageCards()
        {
            return GetPageCards(CurrentPage);
        }

        /// <summary>
        /// For example, page index 2 of 23 cards at 10 per page gives length min(10, 23 - 20) = 3,
        /// so the range is cards 20 to 22.
        /// </summary>
        private List<CollectionCard> GetPageCards(int page)
        {
            page = Mathf.Clamp(page, 0, TotalPages - 1);
            if (page < 0)
            {
                return new List<CollectionCard>();
            }
            var length = Mathf.Min(CardsPerPage, Cards.Count - (page * CardsPerPage));

            return Cards.GetRange(page * CardsPerPage, length);
        }

        /// <summary>
        /// Returns false at the last page and at zero pages, where CurrentPage is -1 and TotalPages
        /// - 1 is also -1.
        /// </summary>
        public bool NextPage()
        {
            if (CurrentPage >= TotalPages - 1)
            {
                return false;
            }

            CurrentPage++;

            return true;
        }

        /// <summary>
        /// Returns false at the first page, or at -1 when there are no pages.
        /// </summary>
        public bool PreviousPage()
        {
            if (CurrentPage <= 0)
            {
                return false;
            }

            CurrentPage--;

            return true;
        }
    }
    #endregion
}
