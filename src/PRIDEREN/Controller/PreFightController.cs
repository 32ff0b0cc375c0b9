/*
 * Runs the pre-fight screen, where the player picks a planeswalker and then one of its decks, for
 * either an ordinary encounter or a game event with eligibility rules. Setup builds a filtered and
 * sorted planeswalker list and wires the carousel and grid clicks. Carousel focus changes call
 * OnPlaneswalkerSelected, which rebuilds the deck list, filters it, inserts an event deck slot and
 * configures each DeckView through SetupDeckViewData. Deck clicks and Use buttons build deck-edit
 * parameters whose OnSelected callbacks set SelectedPlaneswalker and SelectedDeck and raise
 * Validate one frame later. _transferringDeck, _queuedDeckBounce and _filteredDecksForEvent carry
 * state between rebuilds, and Setup must run before any selection handler because they read
 * Parameters and _elligibilityData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Localization;
using Lorrorio.UI;
using Lorrorio.Utilities.Extensions;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.View;
using Newtonsoft.Json.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// Serialized references are assigned in the scene; Awake registers the listeners that
    /// OnDestroy removes in the same pairs.
    /// </summary>
    public class PreFightController : MonoBehaviour
    {
        [SerializeField] private ProgressionEventDispatcher _progressionEventDispatcher;
        [SerializeField] private DeckEditEventDispatcher     _deckEditEventDispatcher;
        [SerializeField] private UISelectionList             _planeswalkerSelection;
        [SerializeField] private UISelectionList             _planeswalkerSelectionGrid;            
        [SerializeField] private GameObject                  m_pFavoriteDeckSelectionContent;
        [SerializeField] private UGUIFavoriteDeckListView    m_pFavoriteDeckSelection;
        [SerializeField] private UISelectionList             _deckSelection;
        [SerializeField] private PreFightEventDispatcher     _dispatcher;
        [SerializeField] private TextMeshProUGUI             _planeswalkerNameText;
        [SerializeField] private GameObject                  _experienceGroup;
        [SerializeField] private PlaneswalkerLevelBar        _experienceBar;
        [SerializeField] private TextMeshProUGUI             _experienceText;
        [SerializeField] private GameObject                  _eventDeckGroup;
        [SerializeField] private MainMenuEventDispatcher     _mainMenuEventDispatcher;
        [SerializeField] private PrefightTutorial            _prefightTutorial;
        [SerializeField] private GameObject                  _eventDeckInfo;
        [SerializeField] private PlaneswalkerInfoView        _planeswalkerInfoView;
        [SerializeField] private GameObject                  _deckTransferView;
        [SerializeField] private TextMeshProUGUI             _deckTransferText;
        [SerializeField] private Graphic                     _bg;
        /// <summary>
        /// Planeswalker of the deck active when the screen opened. OnBackClicked and
        /// CancelSelection restore it, and OnValidateSelecton replaces it with the confirmed
        /// choice.
        /// </summary>
        private Planeswalker              _initalPlaneswalker;
        /// <summary>
        /// Deck taken from the fighting node or the encounter, possibly null; GetHighlightedDeck
        /// derives the highlighted entry from it.
        /// </summary>
        private Deck                 _initialDeck;
        /// <summary>
        /// Eligibility from the fighting node or the encounter; when null, the planeswalker list is
        /// left unfiltered and the event deck filter in OnPlaneswalkerSelected is skipped.
        /// </summary>
        private ElligibilityData          _elligibilityData;
        /// <summary>
        /// Cache from a Deck reference to its owned and eligible cards, rebuilt on each event-mode
        /// rebuild so SetupDeckViewData and GetShowDeckParameters do not filter again.
        /// </summary>
        private readonly Dictionary<Deck, List<CollectionCard>> _filteredDecksForEvent = new Dictionary<Deck, List<CollectionCard>>();
        /// <summary>
        /// True when the parameters carry a GameEvent; it switches deck filtering, event deck
        /// insertion and how a selection is stored.
        /// </summary>
        private bool                      _eventDeckMode;
        private int                       _currentCarouselIndex;
        /// <summary>
        /// Non-null only in transfer mode: the regular deck whose cards are about to seed an event
        /// deck, with the background turned black meanwhile.
        /// </summary>
        private Deck                 _transferringDeck;
        /// <summary>
        /// Background colour captured in Awake, restored whenever transfer mode ends.
        /// </summary>
        private Color                     _bgColor;
        /// <summary>
        /// List index whose DeckView plays its modified animation on the next rebuild; -1 means
        /// none, and each rebuild resets it to -1 when it finishes.
        /// </summary>
        private int                       _queuedDeckBounce = -1;
        public Planeswalker SelectedPlaneswalker { get; private set; }
        public Deck            SelectedDeck         { get; private set; }
        public PreFightStateParameters Parameters { get; private set; }

        /// <summary>
        ///  List of the planeswalkers take into account the eligiblity
        /// </summary>
        private List<Planeswalker> m_lLegitPlaneswalkers;

        /// <summary>
        /// Called by the owning state before the screen is used; can run again with new parameters
        /// because every listener it adds is first cleared.
        /// </summary>
        public void Setup(PreFightStateParameters parameters)
        {
            // A null argument becomes a default parameter object, so later code never checks
            // Parameters itself for null.
            if (parameters == null)
            {
                parameters = new PreFightStateParameters();
            }
            
            this.Parameters = parameters; // useful for external controllers that need access this data (like tutorial datas).
            
            GameEvent        gameEvent   = parameters.GameEvent;
            FightingNode fightingNode = parameters.FightingNode;

            _eventDeckMode = gameEvent != null;
            _eventDeckGroup.SetActive(_eventDeckMode);

            // A fighting node's assigned deck takes priority over the encounter's selected deck.
            if (Parameters.FightingNode != null)
            {
                _initialDeck = Parameters.FightingNode.AssignedDeck;
            }
            else
            {
                _initialDeck = Parameters.Encounter.SelectedDeck;
            }

            // Without an initial deck the initial planeswalker is not set here, and later the
            // carousel falls back to index 0.
            if (_initialDeck != null)
            {
                _initalPlaneswalker = _initialDeck.GetPlaneswalker();
            }

            List<Planeswalker> planeswalkers = new List<Planeswalker>();

            // The node's eligibility wins over the encounter's; when neither has one, the field is
            // not assigned here.
            if (fightingNode != null)
            {
                _elligibilityData = fightingNode.Eligibility;
            }
            else if (parameters.Encounter.Eligibility != null)
            {
                _elligibilityData = parameters.Encounter.Eligibility;
            }

            // The list is rebuilt from the collection unless the node fixes a planeswalker and
            // forbids changing it, in which case only that one is offered.
            if (fightingNode == null || fightingNode.AssignedPlaneswalker == null || fightingNode.AllowChangePlaneswalker)
            {
                // A mandatory planeswalker reduces the list to that single entry and skips every
                // other filter.
                if (_elligibilityData != null && !string.IsNullOrEmpty(_elligibilityData.MandatoryPlaneswalker))
                {
                    planeswalkers.Add(ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(_elligibilityData.MandatoryPlaneswalker));
                }
                else
                {
                    List<Planeswalker> pwdata = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(true, false, false, true);
                    // Filter the valid pws
                    if (_elligibilityData != null)
                    {
                        // A non-null IncludeThemedDecks means only the listed theme decks may be
                        // played, so the event deck group is hidden and planeswalkers owning none
                        // of those decks are dropped.
                        var forbidPW_ThemedDecksOwns = _elligibilityData.IncludeThemedDecks != null;
                        if (forbidPW_ThemedDecksOwns)
                        {
                            _eventDeckGroup.SetActive(false);                            
                        }
                        var filterData = _elligibilityData.Color;
                        for (int i = 0; i < pwdata.Count; i++)
                        {
                            var pwMana = pwdata[i].Data.Mana;
                            // Colorless planeswalkers always pass; any other one must match the
                            // eligibility mana colors under its operator.
                            var manaFilterOk = ManaUtilities.IsColorless(pwMana) || ManaUtilities.CheckManaFilter(pwMana, filterData.ManaColors, filterData.Operator);
                            if ( manaFilterOk )
                            {
                                // Owned all decks By Theme, So don't add pw without deck
                                if (forbidPW_ThemedDecksOwns == false || pwdata[i].ThemeDecks.Count(t => _elligibilityData.IncludeThemedDecks.Contains(t.Id)) > 0)
                                {
                                    planeswalkers.Add(pwdata[i]);
                                }
                            }
                        }
                    }
                    else
                    {
                        planeswalkers.AddRange(pwdata);
                    }

                    // Filter by limitation
                    if (gameEvent != null && !gameEvent.AllowReusePlaneswalker)
                    {
                        for (int i = 0; i < gameEvent.FightingNodes.Count; ++i)
                        {
                            var f = gameEvent.FightingNodes[i];
                            if (f.Id == parameters.FightingNode.Id)
                            {
                                continue;
                            }
                            if (gameEvent.FightingNodes[i].AssignedPlaneswalker != null)
                            {
                                planeswalkers.Remove(gameEvent.FightingNodes[i].AssignedPlaneswalker);
                            }
                            // Mandatory PW or Mono PW => Remove PW
                            var eligibilityData = gameEvent.FightingNodes[i].Eligibility;                            
                            if (eligibilityData != null && !string.IsNullOrEmpty(eligibilityData.MandatoryPlaneswalker))
                            {
                                // Mandatory planeswalkers are matched by StaticId, while assigned
                                // ones are removed by Remove, which uses the list's equality
                                // check.
                                planeswalkers.RemoveAll(p => p.StaticId.Equals(eligibilityData.MandatoryPlaneswalker));
                            }
                        }
                    }
                }
            }
            else
            {
                planeswalkers.Add(fightingNode.AssignedPlaneswalker);
            }

            // Stores the same list instance that is sorted next, so the favourites filter sees the
            // sorted list.
            m_lLegitPlaneswalkers = planeswalkers;

            // Unlocked planeswalkers come first, then names compare case-insensitively; for
            // example, unlocked "b", locked "A" and unlocked "a" sort as a, b, A.
            planeswalkers.Sort((l, r) =>
            {
                if (l.Locked != r.Locked)
                {
                    return l.Locked ? 1 : -1;
                }
                return String.Compare(l.LocalizedName, r.LocalizedName, StringComparison.InvariantCultureIgnoreCase);
            });

            // The carousel and the grid get the same list, so the loop below can pair item i of
            // one with item i of the other.
            _planeswalkerSelection.Replace(planeswalkers);
            _planeswalkerSelectionGrid.Replace(planeswalkers);

            if (_planeswalkerSelection.Carousel != null)
            {
                List<UISelectionListItem> items     = _planeswalkerSelection.GetItems();
                List<UISelectionListItem> itemsGrid = _planeswalkerSelectionGrid.GetItems();
                // Items are reused between Setup calls, so every OnClicked is cleared before a
                // listener is added.
                for (int i = 0; i < items.Count; i++)
                {
                    // Copied into a local so each closure captures its own index rather than the
                    // loop variable.
                    int  pwIndex = i;
                    UGUIPlaneswalkerSelectionItemView listView = items[i].GetComponent<UGUIPlaneswalkerSelectionItemView>();
                    listView.SetNameVisible(false);
                    listView.OnClicked.RemoveAllListeners();
                    listView.SetSelected(_initalPlaneswalker == listView.Planeswalker);
                    listView.OnClicked.AddListener(() =>
                        {
                            // A click on the focused planeswalker opens its info panel; any other
                            // click scrolls the carousel to it over 0.25 seconds, and the focus
                            // change then runs the selection.
                            if (SelectedPlaneswalker == listView.Planeswalker)
                            {
                                _planeswalkerInfoView.Setup(SelectedPlaneswalker);
                                _planeswalkerInfoView.gameObject.SetActive(true);
                            }
                            else
                            {
                                _planeswalkerSelection.Carousel.GoToIndex(pwIndex, 0.25f);
                            }
                        }
                    );

                    UGUIPlaneswalkerSelectionItemView gridView = itemsGrid[i].GetComponent<UGUIPlaneswalkerSelectionItemView>();
                    gridView.OnClicked.RemoveAllListeners();
                    // A grid pick moves the carousel to the same index and closes the grid.
                    gridView.OnClicked.AddListener(() =>
                        {
                            _planeswalkerSelection.Carousel.GoToIndex(pwIndex, 0.25f);
                            _planeswalkerSelectionGrid.gameObject.SetActive(false);
                        }
                    );
                }
                // Both carousel events feed the item's data to OnPlaneswalkerSelected, so every
                // change of the closest element rebuilds the deck list.
                UnityAction<RectTransform> onClose = rt => OnPlaneswalkerSelected(rt.GetComponent<UISelectionListItem>().data);
                _planeswalkerSelection.Carousel.OnClosestElementChanged.RemoveAllListeners();
                _planeswalkerSelection.Carousel.OnClosestElementChanged.AddListener(onClose);
                _planeswalkerSelection.Carousel.OnElementFocused.RemoveAllListeners();
                _planeswalkerSelection.Carousel.OnElementFocused.AddListener(onClose);
            }
            _planeswalkerSelectionGrid.gameObject.SetActive(false);
            // The initial planeswalker is found by StaticId rather than by reference.
            int index = _initalPlaneswalker != null ? planeswalkers.IndexOf(p => p.StaticId == _initalPlaneswalker.StaticId) : -1;
            if (index > -1)
            {
                if (_planeswalkerSelection.Carousel != null)
                {
                    _planeswalkerSelection.Carousel.GoToIndex(index, -1.0f);
                }
                // Turns on the toggle of the profile's current deck when it has an item in the
                // deck list.
                GameObject selectedDeck = _deckSelection.GetItem(ApplicationContextProxy.UserProfile.CurrentDeck);
                if (selectedDeck != null)
                {
                    Toggle selectedToggle = selectedDeck.GetComponentInChildren<Toggle>();
                    if (selectedToggle != null)
                    {
                        selectedToggle.isOn = true;
                    }
                }
            }
            else
            {
                // No initial planeswalker in the list: the selection is cleared and the carousel
                // shows the first entry.
                SelectedPlaneswalker   = null;
                SelectedDeck = null;
                if (_planeswalkerSelection.Carousel != null)
                {
                    _planeswalkerSelection.Carousel.GoToIndex(0, -1.0f);
                }
            }

            // The first-event-deck tutorial is shown once in event mode, until its id is recorded
            // as completed.
            if (_eventDeckMode && !ApplicationContextProxy.UserProfile.Tutorials.CompletedContextualTutorials.Contains("FirstEventDeck"))
            {
                _prefightTutorial.ShowFirstEventDeckTutorial();
            }
        }

        private void Awake()
        {
            // Captured before transfer mode can turn the background black.
            _bgColor = _bg.color;
            _planeswalkerSelection.OnItemSelected.AddListener(OnPlaneswalkerSelected);
            _progressionEventDispatcher.AddListener(ProgressionEvents.ExperienceUpdated,  OnExperienceUpdated);
            _progressionEventDispatcher.AddListener(ProgressionEvents.CommitExperienceGain, OnExperienceUpdated);
            _deckEditEventDispatcher.DeckEditClosed.AddListener(RefreshDeckData);
            // The event deck info panel starts hidden; ShowEventDeckInfo opens it.
            ShowEventDeckInfo(false);
        }

        private void OnDestroy()
        {
            _planeswalkerSelection.OnItemSelected.RemoveListener(OnPlaneswalkerSelected);
            _progressionEventDispatcher.RemoveListener(ProgressionEvents.ExperienceUpdated,  OnExperienceUpdated);
            _progressionEventDispatcher.RemoveListener(ProgressionEvents.CommitExperienceGain, OnExperienceUpdated);
            _deckEditEventDispatcher.DeckEditClosed.RemoveListener(RefreshDeckData);
        }

        public void OnFocusChanged(bool focused)
        {
        }

        /// <summary>
        /// Leaves transfer mode and rebuilds the list so the views drop their transfer states and
        /// show the Use button again.
        /// </summary>
        public void OnCancelDeckTransfer()
        {
            _transferringDeck = null;
            _bg.color    = _bgColor;
            OnPlaneswalkerSelected();
        }

        /// <summary>
        /// In transfer mode only a click on an event deck acts, building an event deck from the
        /// transferring deck; other clicks are ignored.
        /// </summary>
        private void OnDeckSelected(object data, int index)
        {
            Deck deck = data as Deck;
            if (_transferringDeck != null)
            {
                if (deck.IsEventDeck) // transfering on eventDeck
                {
                    CreateEventDeck(_transferringDeck);
                    _transferringDeck = null;
                    _bg.color    = _bgColor;
                }
            }
            else
            {
                // An empty event deck with a broken source link means no event deck exists yet, so
                // one is created, after the first-assign tutorial when that tutorial has not been
                // completed.
                if (deck.IsEventDeck && deck.IsSourceLinkBroken && deck.Cards.Count == 0)
                {
                    if (!ExecuteFirstDeckTutorial(() => CreateEventDeck()))
                    {
                        CreateEventDeck();
                    }
                }
                else
                {
                    ShowDeckInfo(deck, index);
                }                
            }
        }
        
        /// <summary>
        /// Returns true when the tutorial takes over; the callback then runs on the tutorial's
        /// static dismissal event, otherwise the caller must run the action itself.
        /// </summary>
        private bool ExecuteFirstDeckTutorial(Action callback)
        {
            if (_eventDeckMode && !ApplicationContextProxy.UserProfile.Tutorials.CompletedContextualTutorials.Contains("FirstEventDeckAssign"))
            {
                PrefightTutorial.OnFirstEventDeckDismissed += callback;
                _prefightTutorial.ShowFirstDeckAssignTutorial();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same pattern as ExecuteFirstDeckTutorial, but not limited to event mode, and the
        /// callback goes straight to the tutorial.
        /// </summary>
        private bool ExecuteInvalidTranferTutorial(Action callback)
        {
            if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedContextualTutorials.Contains("FirstInvalidTranfer"))
            {
                _prefightTutorial.ShowInvalidTransferTutorial(callback);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Entry for list and carousel events; data that is not a Planeswalker leaves
        /// SelectedPlaneswalker null.
        /// </summary>
        private void OnPlaneswalkerSelected(object data)
        {
            SelectedPlaneswalker = data as Planeswalker;
            OnPlaneswalkerSelected();
        }

        private void OnPlaneswalkerSelected()
        {
            // Reuses any index queued by a save or an event deck change, so that deck animates
            // after the rebuild.
            OnPlaneswalkerSelected(_queuedDeckBounce);
        }

        /// <summary>
        /// Returns the source of the initial deck while its link is intact, otherwise the initial
        /// deck itself, or null when there is none; an event deck built from a regular deck thus
        /// highlights that regular deck.
        /// </summary>
        private Deck GetHighlightedDeck()
        {
            Deck result = null;
            if (_initialDeck != null)
            {
                if (_initialDeck.DeckHasSource && !_initialDeck.IsSourceLinkBroken)
                {
                    result = _initialDeck.SourceDeck;
                }
                else
                {
                    result = _initialDeck;
                }
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the deck list for SelectedPlaneswalker, which must be non-null here; the
        /// first-assign tutorial is tried when index 0 is queued.
        /// </summary>
        private void OnPlaneswalkerSelected(int updatedDeckIndex)
        {
            SelectedDeck = null;
            _deckSelection.Clear();
            if (updatedDeckIndex == 0)
            {
                ExecuteFirstDeckTutorial(null);
            }
            _planeswalkerNameText.text = SelectedPlaneswalker.LocalizedName;
            if (SelectedPlaneswalker.Locked)
            {
                _experienceGroup.SetActive(false);
            }
            else
            {
                OnExperienceUpdated();
            }
            // Tells the progression system which planeswalker now receives experience.
            _progressionEventDispatcher.SetPlaneswalker.Invoke(SelectedPlaneswalker);

            // Copied so the removals below leave the planeswalker's own deck list untouched.
            List<Deck> decks = new List<Deck>(SelectedPlaneswalker.GetAllDecks(true));
            var highlightedDeck = GetHighlightedDeck();

            if (_eventDeckMode)
            {
                // The cache is cleared on each rebuild, so it only holds decks of the current
                // planeswalker.
                _filteredDecksForEvent.Clear();
                // Filtering
                if (_elligibilityData != null)
                {
                    var forbidPW_ThemedDecksOwns = _elligibilityData.IncludeThemedDecks != null;

                    // Walks backwards so RemoveAt does not shift entries that are still to be
                    // visited.
                    for (int i = decks.Count - 1; i >= 0; --i)
                    {
                        Deck d = decks[i];
                        if (forbidPW_ThemedDecksOwns)
                        {                            
                            // In themed-deck mode only listed deck ids stay, and their owned cards
                            // are cached without an eligibility filter.
                            if ( !_elligibilityData.IncludeThemedDecks.Contains(d.Id) ) 
                            {
                                decks.RemoveAt(i);
                            }
                            else
                            {
                                _filteredDecksForEvent.Add(d, GetCollectionCards(d, true, false));
                            }
                        }
                        else 
                        {
                                                          
                            // For an owned planeswalker, theme decks lacking level or ownership
                            // and any deck failing its segment requirement are dropped, except a
                            // highlighted VIP deck with the same Id.
                            if ( d.GetPlaneswalker().Owned && (d.IsThemeDeck && (!d.LevelRequirementMet || !d.Owned) || !d.SegmentRequirementMet) )
                            {
                                if (highlightedDeck != null && highlightedDeck.IsDeckVIP && highlightedDeck.Id.Equals(decks[i].Id))
                                {
                                    continue;
                                }
                                decks.RemoveAt(i);
                                continue;
                            }
                            // Owned cards are filtered by eligibility against the selected
                            // planeswalker's mana and cached; decks of an unowned planeswalker
                            // with no eligible card are then removed.
                            List<CollectionCard> cards = GetCollectionCards(d, true, false);
                            cards = DeckEditController.FilterElligibleCollection(cards, _elligibilityData, SelectedPlaneswalker.Data.Mana);
                            _filteredDecksForEvent.Add(decks[i], cards);
                            if (!d.GetPlaneswalker().Owned && cards.Count <= 0)
                            {
                                decks.RemoveAt(i);
                            }
                        }
                    }
                }
            }

            bool forceDisplayAllPrefightTutorial = false;
            // Full VIP decks that meet their segment always stay; a highlighted VIP deck together
            // with any failing segment sets the flag that moves _initialDeck below.
            for (int i = decks.Count - 1; i >= 0; --i)
            {
                if (decks[i].IsDeckVIP && decks[i].SegmentRequirementMet && decks[i].Cards.Count + decks[i].Wishlist.Count == Constants.kMaxCardsInDeck)
                {
                    continue;
                }
                else if (highlightedDeck != null && highlightedDeck.IsDeckVIP && !decks[i].SegmentRequirementMet)
                {
                    forceDisplayAllPrefightTutorial = true;
                }

                // Drops decks without Info or whose cards plus wishlist differ from
                // kMaxCardsInDeck, and outside event mode those failing their segment; in event
                // mode the highlighted VIP deck is kept.
                if (decks[i].Info == null || decks[i].Cards.Count + decks[i].Wishlist.Count != Constants.kMaxCardsInDeck || (!decks[i].SegmentRequirementMet && !_eventDeckMode))
                {
                    if (_eventDeckMode && highlightedDeck != null && highlightedDeck.IsDeckVIP && highlightedDeck.Id.Equals(decks[i].Id))
                    {
                        continue;
                    }
                    decks.RemoveAt(i);
                }
            }

            bool isTransferMode = _transferringDeck != null;
            _deckTransferView.SetActive(isTransferMode);
            // The transfer banner shows how many cards the event deck would get, that is the
            // source's owned and eligible cards.
            if (isTransferMode)
            {
                _deckTransferText.text = String.Format(Localization.GetString("General_Deck_Invalid_Cards"), GetNewEventDeckParameters(_transferringDeck).Deck.Cards.Count);
            }

            // Get Event Decks and add in list
            if (_eventDeckMode && !Parameters.GameEvent.DisallowEventDeck)
            {
                UserEventDecks eventDecks = ApplicationContextProxy.UserProfile.EventDecks;
                // When the screen reopens on the same planeswalker with an event deck whose source
                // is an event deck, that source goes first; otherwise an owned planeswalker gets a
                // new Deck around the stored event deck info, or around fresh info.
                if (_initalPlaneswalker == SelectedPlaneswalker && _initialDeck.IsEventDeck && !_initialDeck.IsSourceLinkBroken && _initialDeck.SourceDeck.IsEventDeck)
                {
                    decks.Insert(0, _initialDeck.SourceDeck);
                }
                else if (SelectedPlaneswalker.Owned)
                {
                    DeckInfo infos = eventDecks.GetDeck(Parameters.GameEvent, Parameters.Encounter.Id, SelectedPlaneswalker.StaticId);
                    if (infos == null)
                    {
                        infos = UserEventDecks.CreateInfo(SelectedPlaneswalker.StaticId);
                    }
                    decks.Insert(0, new Deck(new Entity(Guid.NewGuid()), infos));
                }
            }

            _eventDeckGroup.SetActive(_eventDeckMode);
            // Reordered before binding, so item indices and the queued bounce index refer to the
            // sorted order.
            decks = FavoriteDeckUtils.SortDecks(decks);
            
            _deckSelection.Replace(decks);
            List<UISelectionListItem> items = _deckSelection.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                UISelectionListItem item = items[i];
                DeckView          view = item.GetComponent<DeckView>();
                Deck         deck = item.data as Deck;

                // Outside event mode, when the flag is set, the first item with at least
                // kMaxCardsInDeck cards becomes _initialDeck, which changes the highlighted deck
                // for this view and the ones after it.
                if (forceDisplayAllPrefightTutorial && deck.Cards.Count >= Constants.kMaxCardsInDeck && !_eventDeckMode)
                {
                    _initialDeck = deck;
                    forceDisplayAllPrefightTutorial = false;
                }

                if (i == updatedDeckIndex)
                {
                    view.PlayModified();
                }

                // Each view gets its own index; SetupDeckViewData and GetShowDeckParameters treat
                // -1 as a view-only deck.
                SetupDeckViewData(view, deck, i);
            }
            
            _queuedDeckBounce = -1;
        }

        private void SetupDeckViewData(DeckView deckView, Deck deck, int index)
        {
            // In event mode an incomplete deck is invalid at once; otherwise it is invalid when
            // filtering for ownership and eligibility changes the card count, for example 40 cards
            // with one unowned gives 39.
            bool invalid = _eventDeckMode && !deck.IsCompleted;
            if (!invalid)
            {
                List<CollectionCard> filteredCards;
                // Cached lists from the last rebuild are reused; other decks, such as favourites,
                // are filtered here.
                if ( _filteredDecksForEvent.TryGetValue(deck, out filteredCards) )
                {
                    // Not re-filter the cards
                } 
                else 
                {
                    List<CollectionCard> cards = GetCollectionCards(deck, true, false);
                    PlaneswalkerData     data  = SelectedPlaneswalker.Data;        
                    filteredCards = DeckEditController.FilterElligibleCollection(cards, _elligibilityData, data.Mana);
                }

                if (filteredCards != null)
                {
                    invalid = filteredCards.Count != deck.Cards.Count;
                }
            }
            bool highlighted = deck == GetHighlightedDeck();
            bool isTransferMode = _transferringDeck != null;
            // Use is offered only outside transfer mode and only for an owned planeswalker.
            bool showUse = !isTransferMode && SelectedPlaneswalker.Owned;
            DeckTransferState transferState = DeckTransferState.None;            
            // During a transfer, event decks are targets, the transferring deck is the source and
            // every other deck is invalid.
            if (isTransferMode)
            {
                if (deck.IsEventDeck)
                {
                    transferState = DeckTransferState.Target;
                }
                else if (deck == _transferringDeck)
                {
                    transferState = DeckTransferState.Source;
                }
                else
                {
                    transferState = DeckTransferState.Invalid;
                }
            }

            bool showTransfer = false;
            // Transfer is offered for regular decks in event mode when the event allows event
            // decks; index -1 from the favourites panel excludes it.
            if (deck != null && _eventDeckMode && !Parameters.GameEvent.DisallowEventDeck && showUse && !deck.IsEventDeck && index >= 0)
            {
                showTransfer = true;
            }

            DeckViewParameters parameters = new DeckViewParameters
            {
                Deck                = deck,
                IsInvalid           = invalid,
                ShowUse             = showUse,
                Highlighted         = highlighted,
                ShowTransfer        = showTransfer,
                TransferState       = transferState,
            };

            // Matches by Id, while the highlighted flag above compares references.
            bool highlightedDeckEqualsDeckPlaneswalker = GetHighlightedDeck() != null && deck.Id.Equals(GetHighlightedDeck().Id);
            deckView.Setup(parameters, deck.IsEventDeck ? Parameters.GameEvent : null, highlightedDeckEqualsDeckPlaneswalker);
            // Views are reused, so both button events are cleared before closures capturing this
            // deck and index are added.
            deckView.OnDeckButtonClicked.RemoveAllListeners();
            deckView.OnDeckButtonClicked.AddListener(() => OnDeckSelected(deck, index));
            deckView.OnDeckUseButtonClicked.RemoveAllListeners();
            deckView.OnDeckUseButtonClicked.AddListener((bool transfer) => UseDeckImmediate(transfer, deck, index));
        }

        /// <summary>
        /// Runs when deck editing closes; each view re-reads its deck without the list being
        /// rebuilt.
        /// </summary>
        private void RefreshDeckData()
        {
            List<UISelectionListItem> items = _deckSelection.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                UISelectionListItem item = items[i];
                DeckView          view = item.GetComponent<DeckView>();
                view.RefreshData();
            }
        }

        /// <summary>
        /// Resolves the deck's card ids and wishlist ids to collection cards, then applies the
        /// ownership filter; a null deck gives an empty list.
        /// </summary>
        public static List<CollectionCard> GetCollectionCards(Deck deck, bool getOwned = true, bool getUnowned = true)
        {
            if (deck == null) return new List<CollectionCard>();
            List<CollectionCard> cards = ApplicationContextProxy.UserProfile.Collection.GetCardsByStaticId(deck.Cards);
            cards.AddRange(ApplicationContextProxy.UserProfile.Collection.GetCardsByStaticId(deck.Wishlist));
            return GetCollectionCards(cards, getOwned, getUnowned);
        }

        /// <summary>
        /// Edits and returns the same list: owned cards are removed when getOwned is false and
        /// unowned ones when getUnowned is false, so the defaults keep everything.
        /// </summary>
        public static List<CollectionCard> GetCollectionCards(List<CollectionCard> cards, bool getOwned = true, bool getUnowned = true)
        {
            if (cards == null) return new List<CollectionCard>();
            for (int i = cards.Count - 1; i >= 0; --i)
            {
                CollectionCard c = cards[i];
                if (!getOwned && c.Owned || !getUnowned && !c.Owned) cards.RemoveAt(i);
            }
            return cards;
        }

        private void UseDeckImmediate(bool transfer, Deck deck, int index)
        {
            // Using the initial deck without a transfer counts as going back, so the original
            // selection is kept and the screen closes.
            if (deck == _initialDeck && !transfer)
            {
                OnBackClicked();
            }
            else
            {
                if (_eventDeckMode)
                {
                    DeckEditStateParameters parameters = GetNewEventDeckParameters(deck);
                    // A transfer enters transfer mode: the list scrolls to the top, the background
                    // turns black and the rebuild shows the transfer states.
                    if (transfer)
                    {
                        _transferringDeck            = deck;
                        _deckSelection.GetComponentInChildren<ScrollRect>().normalizedPosition = new Vector2(0, 1);
                        _bg.color               = Color.black;
                        OnPlaneswalkerSelected();
                    }
                    else
                    {
                        // Selects an event deck copy of this deck through OnSelectetDeck.
                        parameters.OnSelected(false, false);
                    }
                }
                else
                {
                    // Outside event mode this selection sets SelectedDeck and validates at once,
                    // without opening the editor.
                    DeckEditStateParameters parameters = GetShowDeckParameters(deck, index);
                    parameters.OnSelected(false, false);
                }
            }
        }

        private void ShowDeckInfo(Deck deck, int index)
        {
            // Hands the parameters to the main menu dispatcher, which opens the deck edit state.
            DeckEditStateParameters parameters = GetShowDeckParameters(deck, index);
            _mainMenuEventDispatcher.Parameter = parameters;
            _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DeckEdit);
        }

        public DeckEditStateParameters GetShowDeckParameters(Deck deck, int index)
        {
            // A deck can be selected only when complete and, if cached, when no card was lost to
            // filtering.
            bool canSelect = deck.IsCompleted;
            if (canSelect && _filteredDecksForEvent.TryGetValue(deck, out List<CollectionCard> filteredCards))
            {
                canSelect = filteredCards.Count == deck.Cards.Count;
            }
            // OnExit rebuilds the list, and OnSave queues this index so the saved deck animates on
            // that rebuild.
            DeckEditStateParameters showParameters = new DeckEditStateParameters
            {
                Deck                 = deck,
                ShowCurrentDeck      = _initialDeck != null && deck == _initialDeck.SourceDeck,
                ForSelection         = deck.GetPlaneswalker().Owned,
                CanSelect            = canSelect,
                CanTransfer          = _eventDeckMode && !Parameters.GameEvent.DisallowEventDeck && !deck.IsEventDeck,
                CanEditDeck          = true,
                CanRename            = true,
                ElligibilityData     = _elligibilityData,
                ShowElligibility     = _eventDeckMode,
                SelectOnSave         = deck.IsEventDeck,
                ExitOnSave           = true,
                ExitOnSelect         = true,
                OnExit               = OnPlaneswalkerSelected,
                OnSave               = () => _queuedDeckBounce = index,
            };
            
            // Runs when the editor selects the deck; locked planeswalkers raise PlaneswalkerLocked
            // with the planeswalker as parameter.
            showParameters.OnSelected = (forTransfer, edited) =>
            {
                Planeswalker pw = deck.GetPlaneswalker();
                if (pw.Locked)
                {
                    _dispatcher.ParameterObject = pw;
                    _dispatcher.TriggerEvent(PreFightEvents.PlaneswalkerLocked);
                }
                else
                {
                	if (_eventDeckMode)
                	{
                	    // In themed-deck mode an incomplete deck cannot become an event deck, so
                	    // DeckMissingCards is raised.
                	    if (_elligibilityData != null && _elligibilityData.IncludeThemedDecks != null && !deck.IsCompleted)
                	    {
                	        _dispatcher.TriggerEvent(PreFightEvents.DeckMissingCards);
                	    }
                	    else
                	    {
                	        // A full event deck copy is selected directly; a transfer enters
                	        // transfer mode; an event deck queues bounce 0 and rebuilds; any other
                	        // case asks for confirmation with both parameter sets.
                	        DeckEditStateParameters newParameters = GetNewEventDeckParameters(deck, false, true);
                	        if (!forTransfer && newParameters.Deck.Cards.Count == Constants.kMaxCardsInDeck)
                	        {
                	            newParameters.OnSelected(false, edited);
                	        }
                	        else if (forTransfer)
                	        {
                	            _transferringDeck            = deck;
                	            _deckSelection.GetComponentInChildren<ScrollRect>().normalizedPosition = new Vector2(0, 1);
                	            _bg.color               = Color.black;
                	            OnPlaneswalkerSelected();
                	        }
                	        else if (deck.IsEventDeck)
                	        {
                	            _queuedDeckBounce = 0;
                	            OnPlaneswalkerSelected();
                	        }
                	        else
                	        {
                	            _deckEditEventDispatcher.ParameterObject = new[] { showParameters, newParameters };
                	            _deckEditEventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.ConfirmSelection);
                	        }
                	    }
                	}
                	else 
                	{
                	    // Outside event mode the deck itself is selected and validated.
                	    SelectedDeck = deck;
                	    OnValidateSelecton();
                	}
                }
            };
            
            // Index -1 comes from the favourites panel: editing, transfer and selection are all
            // turned off.
            if (index == -1) // Dummy/Miss deck
            {
                showParameters.CanEditDeck = false;
                showParameters.CanTransfer = false;
                showParameters.CanSelect   = false;
            }

            return showParameters;
        }

        /// <summary>
        /// Public entry that builds an event deck with no source deck.
        /// </summary>
        public void CreateEventDeck()
        {
            CreateEventDeck(null);
        }

        private void CreateEventDeck(Deck source)
        {
            // A locked planeswalker cannot get an event deck, so the locked event is raised and
            // nothing is created.
            if (SelectedPlaneswalker.Locked)
            {
                _dispatcher.ParameterObject = SelectedPlaneswalker;
                _dispatcher.TriggerEvent(PreFightEvents.PlaneswalkerLocked);
                return;
            }

            Action onValidateChoice = () =>
                {
                    // forceBreak points the new deck's source at the stored event deck info, so
                    // the selection is saved as that event deck.
                    DeckEditStateParameters parameters = GetNewEventDeckParameters(source, true);
                    parameters.ExitOnSelect = true;
                    var oldAction = parameters.OnSelected;
                    // Wraps the selection: the original callback runs as a transfer, so
                    // OnSelectetDeck skips validation, then transfer mode ends, bounce 0 is queued
                    // and the list rebuilds.
                    parameters.OnSelected = (dummy, dummy2) =>
                    {
                        oldAction(true, false);
                        _transferringDeck            = null;
                        _bg.color               = _bgColor;
                        _queuedDeckBounce       = 0;
                        OnPlaneswalkerSelected();
                    };
                    _mainMenuEventDispatcher.Parameter = parameters;
                    // A full copy is selected at once; otherwise the editor opens, after the
                    // invalid-transfer tutorial when there is a source and that tutorial is still
                    // pending.
                    if (parameters.Deck.Cards.Count == Constants.kMaxCardsInDeck)
                    {
                        parameters.OnSelected(true, false);
                    }
                    else if (source == null || !ExecuteInvalidTranferTutorial(()=> _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DeckEdit)))
                    {
                        _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DeckEdit);
                    }
                }
            ;

            // Stored event decks are keyed by game event, encounter id and planeswalker static id.
            DeckInfo info = ApplicationContextProxy.UserProfile.EventDecks.GetDeck(Parameters.GameEvent, Parameters.Encounter.Id, SelectedPlaneswalker.StaticId);
            if (info != null)
            {
                // The overwrite prompt runs onValidateChoice on confirm and only reselects the
                // planeswalker on cancel.
                _dispatcher.ParameterObject = new[] { onValidateChoice, (Action) OnPlaneswalkerSelected };
                _dispatcher.TriggerEvent(PreFightEvents.OverwriteDeck);
            }
            else
            {
                onValidateChoice();
            }
        }

        private DeckEditStateParameters GetNewEventDeckParameters(Deck source, bool forceBreak = false, bool forEdit = false)
        {
            // Eventdecks are never instantiated till the player enter in deckbuilding
            // Beginning on fight, if player has missing card, he won't be allowed to respond to an event 
            // so replace cards missing to not create inconsistancy between event deck and non event deck
            List<CollectionCard> cards = GetCollectionCards(source, true, false);
            for (int i = cards.Count - 1; i >= 0; --i)
            {
                if (cards[i].Owned == false)
                {
                    cards.RemoveAt(i);
                }
            }
            // The source deck's planeswalker supplies the mana for filtering and the ownership of
            // the new deck, so a transfer keeps its own planeswalker.
            Planeswalker pw = null;
            // Use the source pw instead of the actual selected pw
            if (source != null )
            {
                pw = source.GetPlaneswalker();
            }
            if ( pw == null )
            {
                pw = SelectedPlaneswalker; 
            }
            cards = DeckEditController.FilterElligibleCollection(cards, _elligibilityData, pw.Data.Mana);

            // The new deck lists the entity ids of the remaining collection cards.
            List<string> cardIds = cards.Select(x => x.Entity.Id).ToList();

            Entity    deckEntity = new Entity(Guid.NewGuid());
            DeckData  deckData   = deckEntity.AddComponent<DeckData>();
            deckData.Cards = cardIds;
            // Marked completed even when cards were removed; the name is a localization key.
            DeckInfo info = new DeckInfo
            {
                Cards              = cardIds,
                Name               = "General_EventDeck",
                Completed          = true,
                Wishlist           = new List<string>(),
                IsThemeDeck        = false,
                IsEventDeck        = true,
                PlaneswalkerId     = pw.StaticId,
                SourceDeckId       = source != null ? source.Id : null,
            };
            Deck newDeck = new Deck(deckEntity, info);

            // Only a full copy of a source keeps its link to that source; a forced call, a short
            // copy or a deck without a source is re-pointed at the stored event deck, or at fresh
            // info, and relinked.
            if (forceBreak || (newDeck.DeckHasSource && cardIds.Count != Constants.kMaxCardsInDeck) || (newDeck.IsEventDeck && !newDeck.DeckHasSource))
            {
                UserEventDecks eventDecks = ApplicationContextProxy.UserProfile.EventDecks;
                DeckInfo infos = eventDecks.GetDeck(Parameters.GameEvent, Parameters.Encounter.Id, pw.StaticId);
                if (infos == null)
                {
                    infos = UserEventDecks.CreateInfo(pw.StaticId);
                }
                newDeck.OverrideSourceDeck(new Deck(new Entity(Guid.NewGuid()), infos));
                newDeck.RestoreSourceLink();
            }

            // Opens straight in edit mode; cancelling exits without validation, saving also
            // selects, and selection goes through OnSelectetDeck with forEdit captured.
            DeckEditStateParameters parameters = new DeckEditStateParameters
            {
                Deck               = newDeck,
                ForSelection       = true,
                CanSelect          = true,
                CanTransfer        = _eventDeckMode,
                CanEditDeck        = true,
                CanRename          = true,
                AllowShowAllCards  = true,
                ElligibilityData   = _elligibilityData,
                InitialState       = DeckEditController.EditState.EditDeck,
                ExitOnCancelEdit   = true,
                SelectOnSave       = true,
                SkipValidationOnCancel = true,
                OnExit             = OnPlaneswalkerSelected,
                OnSelected         = (forTransfer, edited) => OnSelectetDeck(newDeck, forEdit, forTransfer, edited),
            };
            return parameters;
        }

        /// <summary>
        /// Unless transferring, or finishing an edit that changed the deck, the selection is set
        /// one frame later and Validate is raised.
        /// </summary>
        public void OnSelectetDeck(Deck newDeck, bool forEdit, bool forTransfer, bool edited)
        {
            if (!forTransfer)
            {
                if (!forEdit || !edited) 
                {
                    // re-select the deck to refill the deck card.
                    StartCoroutine(FrameDelayed(() => 
                    {
                        SelectedPlaneswalker = newDeck.GetPlaneswalker();
                        SelectedDeck = newDeck;
                        _dispatcher.TriggerEvent(PreFightEvents.Validate);
                    }));
                }
            }

            // Even if the deck has some cards missing, keep it
            if (newDeck.IsEventDeck && !newDeck.IsSourceLinkBroken && newDeck.SourceDeck.IsEventDeck)
            {
                _queuedDeckBounce = 0;
                ApplicationContextProxy.UserProfile.EventDecks.SetDeck(Parameters.GameEvent, Parameters.Encounter.Id, SelectedPlaneswalker.StaticId, newDeck.Cards);
                ApplicationContextProxy.UserProfile.PersistEventDecks();
            }
        }

        /// <summary>
        /// Yields once so the action runs on the next frame; a null action is skipped.
        /// </summary>
        static IEnumerator FrameDelayed(Action delayedAction) {
            yield return null;
            if (delayedAction!=null) {
                delayedAction();
            }
        }

        /// <summary>
        /// Back first closes the planeswalker grid when it is open; otherwise the initial selection
        /// is restored and Close is raised.
        /// </summary>
        public void OnBackClicked()
        {
            if (_planeswalkerSelectionGrid.gameObject.activeSelf)
            {
                _planeswalkerSelectionGrid.gameObject.SetActive(false);
            }
            else
            {
                SelectedPlaneswalker   = _initalPlaneswalker;
                SelectedDeck = _initialDeck;
                _dispatcher.TriggerEvent(PreFightEvents.Close);
            }
        }

        /// <summary>
        /// Outside event mode the profile's current planeswalker and deck revert to the initial
        /// ones; event mode never writes them.
        /// </summary>
        public void CancelSelection()
        {
            if (!_eventDeckMode)
            {
                ApplicationContextProxy.UserProfile.SetCurrentPlaneswalker(_initalPlaneswalker);
                ApplicationContextProxy.UserProfile.SetCurrentDeck(_initialDeck);
            }
        }

        public void OnShowAllPlaneswalkers()
        {
            _planeswalkerSelectionGrid.gameObject.SetActive(true);
        }

        /// <summary>
        /// Toggles the favourites panel; when it opens, favourites are limited to eligible
        /// planeswalkers and each view is set up with index -1, making it view-only with no
        /// transfer.
        /// </summary>
        public void OnToggleFavoriteDecks()
        {
            if (m_pFavoriteDeckSelectionContent != null && m_pFavoriteDeckSelection != null)
            {
                bool bShowFavoriteDecks = !m_pFavoriteDeckSelectionContent.activeSelf;

                m_pFavoriteDeckSelectionContent.SetActive(bShowFavoriteDecks);

                if (bShowFavoriteDecks)
                {
                    List<Deck> lFavoriteDecks = m_pFavoriteDeckSelection.GetValidFavoriteDecks();

                    FilterLegitPlaneswalkers(lFavoriteDecks, m_lLegitPlaneswalkers);

                    m_pFavoriteDeckSelection.ShowFavoriteDecks(lFavoriteDecks, true);

                    DeckView[] pFavoriteDeckDecksViews = m_pFavoriteDeckSelection.GetComponentsInChildren<DeckView>();
                    foreach (DeckView pDeckView in pFavoriteDeckDecksViews)
                    {
                        SetupDeckViewData(pDeckView, pDeckView.GetDeckData(), -1);

                        pDeckView.DisableFavoriteDeckButtonOnly();
                    }
                   
                }
            }
        }

        /// <summary>
        /// Removes decks whose planeswalker is not in the list by Contains, walking backwards so
        /// removals do not skip entries.
        /// </summary>
        private void FilterLegitPlaneswalkers(List<Deck> lDecks, List<Planeswalker> lLegitPlaneswalkers)
        {
            for (int i = lDecks.Count - 1; i >= 0; --i)
            {
                Deck pDeck = lDecks[i];

                if (!lLegitPlaneswalkers.Contains(pDeck.GetPlaneswalker()))
                {
                    lDecks.RemoveAt(i);
                }
            }
        }


        /// <summary>
        /// Prefers the deck's own planeswalker over the carousel selection; nothing happens without
        /// a selected deck.
        /// </summary>
        public void OnValidateSelecton()
        {
            Planeswalker pw = null;
            if (SelectedDeck != null && SelectedDeck.GetPlaneswalker() != null)
            {
                pw = SelectedDeck.GetPlaneswalker();
            }
            else
            {
                pw = SelectedPlaneswalker;
            }

            if (pw != null && SelectedDeck != null)
            {
                // Only ordinary selections become the profile's current planeswalker and deck.
                if (!_eventDeckMode)
                {
                    ApplicationContextProxy.UserProfile.SetCurrentPlaneswalker(pw);
                    ApplicationContextProxy.UserProfile.SetCurrentDeck(SelectedDeck);
                }
                // Later back or cancel actions now return to this confirmed choice.
                _initalPlaneswalker   = pw;
                _initialDeck      = SelectedDeck;
                StartCoroutine(NextFrame(() =>
                {
                    _dispatcher.TriggerEvent(PreFightEvents.Validate);
                }));
            }
        }
        /// <summary>
        /// Same one-frame delay as FrameDelayed, without the null check.
        /// </summary>
        private IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }

        private void OnExperienceUpdated()
        {
            // A max-level planeswalker hides the experience group.
            if (SelectedPlaneswalker.IsMaxLevel)
            {
                _experienceGroup.SetActive(false);
            }
            else
            {
                _experienceGroup.SetActive(true);
                // Fill is 1 minus remaining over the level span: required 1000, current 850 and
                // additional 300 leave 150, so 1 - 0.5 = 0.5.
                _experienceBar.Value = 1.0f - (float) (SelectedPlaneswalker.ExperienceRequired - SelectedPlaneswalker.CurrentExperience) / SelectedPlaneswalker.AdditionalExperienceRequired;
                // Shows the remaining experience and the next level number.
                _experienceText.text = String.Format(Localization.GetString("Deckslot_Pw_LevelText"), SelectedPlaneswalker.ExperienceRequired - SelectedPlaneswalker.CurrentExperience, (SelectedPlaneswalker.Level + 1));
            }
        }

        public void OnHoldGainExperience()
        {
            // With no soft currency the out-of-currency event is raised and experience gain stays
            // off.
            if (ApplicationContextProxy.UserProfile.Currency.Soft <= 0)
            {
                _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.OutOfCurrency);
                return;
            }
            _progressionEventDispatcher.TriggerEvent(ProgressionEvents.EnableExperienceGain);
        }

        public void OnReleaseDisableExperience()
        {
            // Uses the same currency check as the hold handler before disabling gain.
            if (ApplicationContextProxy.UserProfile.Currency.Soft <= 0)
            {
                return;
            }
            _progressionEventDispatcher.TriggerEvent(ProgressionEvents.DisableExperienceGain);
        }

        public void ShowEventDeckInfo(bool show)
        {
            // Shows or hides the event deck info panel.
            _eventDeckInfo.SetActive(show);
        }
    }
}
