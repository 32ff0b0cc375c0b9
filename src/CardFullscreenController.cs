/*
 * Shows a swipeable fullscreen viewer over a list of collection cards. ShowCard resolves the ids
 * into cards, fills the container, jumps to the focused index and subscribes OnFocusChanged to
 * index changes. Each focus change refreshes the counter text, the unowned and exclusive overlays,
 * the card's new flag, the deck buttons and, in mastered mode, per-color mastery points. In deck
 * edit mode, DeckManager add and remove events refresh the card in view. Closing may play a
 * mastered-card effect, reports the last index to the caller and then raises the Close state
 * event.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using Solmevio.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Lorrorio.Localization;
using Lorrorio.Tween;

/// <summary>
/// Carries the index focused at close time.
/// </summary>
public class FullscreenIndexEvent : UnityEvent<Int32> { }

public class CardFullscreenParameters {
    public List<String> CardIDs;
    public int FocusedIndex;
    public Vector2 TransitionOriginPoint;
    /// <summary>
    /// Invoked with the index in view when the viewer closes.
    /// </summary>
    public FullscreenIndexEvent OnClose;
    public bool MasteredCardsMode;
    public bool DuplicatesAllowed;
    public bool DeckEditMode;
    /// <summary>
    /// These three callbacks are used only when DeckEditMode is true, and SetupAddRemoveButton
    /// calls them without a null check.
    /// </summary>
    public Action<CollectionCard> AddCardAction;
    public Action<CollectionCard> RemoveCardAction;
    public Func<CollectionCard, bool> CheckCardInDeckAction;

    public bool ShowCardXp = true;
    public bool ShowCount = true;
    public bool ShowCardFinder = true;
}

public class CardFullscreenController : MonoBehaviour {        

    [SerializeField]
    private DeckEditEventDispatcher _deckEditEventDispatcher;

    [SerializeField]
    private CardFullscreenStateEventDispatcher _fullscreenEventDispatcher;

    [SerializeField]
    private FullscreenCardContainer _container;

    [SerializeField]
    private TextMeshProUGUI _cardCountText;

    [SerializeField]
    private GameObject _unownedCardContent;

    [SerializeField]
    private GameObject _exclusiveCardContent;

    [SerializeField]
    private Text _exclusiveCardText;

    [SerializeField]
    private Button _addToDeckButton;

    [SerializeField]
    private Button _removeFromDeckButton;

    [SerializeField]
    private Button _cardFinderbutton;

    [SerializeField]
    private GameObject _manaIconsPanel;

    [SerializeField]
    private ManaIconAndPointsView _redIconAndPoints;

    [SerializeField]
    private ManaIconAndPointsView _blueIconAndPoints;

    [SerializeField]
    private ManaIconAndPointsView _greenIconAndPoints;

    [SerializeField]
    private ManaIconAndPointsView _blackIconAndPoints;

    [SerializeField]
    private ManaIconAndPointsView _whiteIconAndPoints;

    [SerializeField]
    private RectTransform _blastMasteredCardContainer;
    [SerializeField]
    private GameObject _blastMasteredCardPrefab;

    [SerializeField]
    private TweenGroup _openTween;
    [SerializeField]
    private TweenGroup _masteredCloseTween;

    /// <summary>
    /// One entry per id in CardIDs order; entries are null-checked in OnFocusChanged.
    /// </summary>
    private readonly List<CollectionCard> _cards = new List<CollectionCard>();
    private CardFullscreenParameters _parameters;
    /// <summary>
    /// -1 means no card is in view, and currentCardId then returns an empty string.
    /// </summary>
    private Int32 _currentIndex = -1;
    private int _totalCards;

    /// <summary>
    /// Started on enable; DoClose ignores close requests during the first second.
    /// </summary>
    private OktStopwatch m_pTimer;

    public string currentCardId {
        get {
            if (_currentIndex > -1 && _currentIndex < _cards.Count) {
                return _cards[_currentIndex].StaticId;
            } else {
                return String.Empty;
            }
        }
    }        

    protected void OnEnable() {
        m_pTimer = new OktStopwatch();
        m_pTimer.Start();
    }

    /// <summary>
    /// Detaches from the DeckManager singleton so it stops calling into this destroyed controller,
    /// then asks deck edit to refresh.
    /// </summary>
    private void OnDestroy() {
        DeckManager.Instance.OnCardAddedToDeck.RemoveListener(OnCardMovedFromDeck);
        DeckManager.Instance.OnCardRemovedFromDeck.RemoveListener(OnCardMovedFromDeck);
        _deckEditEventDispatcher.RefreshDeckEdit.Invoke();
    }
    
    public void ShowCard(CardFullscreenParameters parameters) {            
        _parameters = parameters;
        // Listeners are removed before being added so repeated calls never subscribe twice.
        DeckManager.Instance.OnCardAddedToDeck.RemoveListener(OnCardMovedFromDeck);
        DeckManager.Instance.OnCardRemovedFromDeck.RemoveListener(OnCardMovedFromDeck);
        if (parameters.DeckEditMode) {
            DeckManager.Instance.OnCardAddedToDeck.AddListener(OnCardMovedFromDeck);
            DeckManager.Instance.OnCardRemovedFromDeck.AddListener(OnCardMovedFromDeck);
        }
        Collection collection = ApplicationContextProxy.UserProfile.Collection;
        for (int i = 0; i < parameters.CardIDs.Count; ++i) {
            _cards.Add(collection.GetCardByStaticId(parameters.CardIDs[i]));
        }
        _totalCards = _cards.Count;
        _container.SetDuplicatesAllowed(parameters.DuplicatesAllowed);
        _container.ContentRoot.gameObject.SetActive(true);
        // The content starts at zero scale before _openTween plays.
        _container.ContentRoot.localScale = Vector3.zero;
        _container.ShowMastery = _parameters.ShowCardXp;
        _container.ClearData();
        _container.Add(_cards);
        // A single card disables dragging.
        if (_cards.Count == 1) {
            _container.DragRate = 0.0f;
        }
        _currentIndex = parameters.FocusedIndex;
        _container.GoToElementImmediate(parameters.FocusedIndex);
        _container.OnIndexChanged.AddListener(OnFocusChanged);
        // Called directly so the counter and buttons reflect the focused card immediately.
        OnFocusChanged(parameters.FocusedIndex);
        _manaIconsPanel.SetActive(parameters.MasteredCardsMode);
        _cardFinderbutton.gameObject.SetActive(parameters.ShowCardFinder);

        _openTween.PlayGroup();
    }

    /// <summary>
    /// Ignores out-of-range indices. For example, index 2 of 5 cards shows "(3/5)", and mastered
    /// mode puts the localized message before it.
    /// </summary>
    private void OnFocusChanged(Int32 newIndex) {
        if (newIndex < 0 || newIndex >= _totalCards) {
            return;
        }
        _currentIndex = newIndex;

        if (!_parameters.MasteredCardsMode) {
            _cardCountText.text = String.Format("({0}/{1})", newIndex + 1, _totalCards);
        } else {
            _cardCountText.text = String.Format("{0} ({1}/{2})", Localization.GetString("MasteredCard_Message"), newIndex + 1, _totalCards);
        }
        CollectionCard card = _cards[newIndex];
        if (card != null) {
            _unownedCardContent.SetActive(!card.Owned);
            CardData data = _cards[newIndex].Data;
            if (!String.IsNullOrEmpty(data.InventoryFullscreenString)) {
                _exclusiveCardText.text = Localization.GetString(data.InventoryFullscreenString);
                _exclusiveCardContent.SetActive(true);
            } else {
                _exclusiveCardContent.SetActive(false);
            }

            _unownedCardContent.SetActive(!card.Owned);
            if (card.Owned) {
                // Viewing an owned card clears its new flag in the collection.
                ApplicationContextProxy.UserProfile.Collection.SetCardNew(card.StaticId, false, true);
            }

            SetupAddRemoveButton(card);
            
            if (_parameters.MasteredCardsMode) {
                SetMasteryPoints(card);
            }
        }
    }

    /// <summary>
    /// Refreshes only when the moved card is the one in view, matched by static id.
    /// </summary>
    private void OnCardMovedFromDeck(CollectionCard card) {
        if (_cards[_currentIndex].StaticId == card.StaticId) {
            OnFocusChanged(_currentIndex);
        }
    }

    public void OnClose() {
        // _animating is set once and never cleared here, so only the first accepted close runs.
        if (!_animating) {
            StartCoroutine(DoClose());
        }
    }
    
    bool _animating = false;
    public IEnumerator DoClose() {
        // Requests in the first second after enable, or before OnEnable ran, end without closing
        // and without setting _animating.
        if (m_pTimer == null || m_pTimer.GetTimePast() < 1.0f) {
            yield break;
        }
        _animating = true;
        if (_parameters != null) {
            if (_parameters.MasteredCardsMode) {
                // Spawns the blast effect at the card container's position under the same parent
                // and waits for the close tween before notifying the caller.
                GameObject blastMasteredCard = (GameObject)Instantiate(_blastMasteredCardPrefab);
                blastMasteredCard.transform.SetParent(_blastMasteredCardContainer.transform.parent, false);
                blastMasteredCard.transform.localPosition = _blastMasteredCardContainer.transform.localPosition;
                yield return StartCoroutine(_masteredCloseTween.PlayAndWait());
            }
            if (_parameters.OnClose != null) {
                _parameters.OnClose.Invoke(_currentIndex);
            }
        }
        _fullscreenEventDispatcher.TriggerEvent(CardFullscreenStateEvents.Close);
    }

    public void OnFindCard() {
        _fullscreenEventDispatcher.TriggerEvent(CardFullscreenStateEvents.FindCard);
    }

    /// <summary>
    /// Listeners are cleared on every focus change so the buttons act only on the current card.
    /// Outside deck edit mode both buttons are hidden. Otherwise exactly one shows, chosen by
    /// CheckCardInDeckAction.
    /// </summary>
    private void SetupAddRemoveButton(CollectionCard card) {
        _addToDeckButton.onClick.RemoveAllListeners();
        _removeFromDeckButton.onClick.RemoveAllListeners();
        if (!_parameters.DeckEditMode) {
            _addToDeckButton.gameObject.SetActive(false);
            _removeFromDeckButton.gameObject.SetActive(false);
            return;
        }

        _addToDeckButton.onClick.AddListener(delegate () {
            _parameters.AddCardAction(card);
        });

        _removeFromDeckButton.onClick.AddListener(delegate () {
            _parameters.RemoveCardAction(card);
        });

        bool cardInDeck = _parameters.CheckCardInDeckAction(card);
        _addToDeckButton.gameObject.SetActive(!cardInDeck);
        _removeFromDeckButton.gameObject.SetActive(cardInDeck);
    }

    /// <summary>
    /// Hides all five colors, then reads the reward for the card's rarity; rarities not listed give
    /// 0. Each color with positive mana shows the full value, so a red-blue card shows it on both.
    /// </summary>
    private void SetMasteryPoints(CollectionCard card) {
        _redIconAndPoints.Hide();
        _blueIconAndPoints.Hide();
        _greenIconAndPoints.Hide();
        _blackIconAndPoints.Hide();
        _whiteIconAndPoints.Hide();

        CardData cardData = card.Data;
        IGameConfigurationDatabase configurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
        Rarity rarity = cardData.Rarity;
        int masteryValue = 0;
        switch (rarity) {
            case Rarity.Common:
                masteryValue = configurationDatabase.GetConfigurationValue<int>("card_mastery_reward_common");
                break;

            case Rarity.Uncommon:
                masteryValue = configurationDatabase.GetConfigurationValue<int>("card_mastery_reward_uncommon");
                break;

            case Rarity.Rare:
                masteryValue = configurationDatabase.GetConfigurationValue<int>("card_mastery_reward_rare");
                break;

            case Rarity.Mythic:
                masteryValue = configurationDatabase.GetConfigurationValue<int>("card_mastery_reward_mythic");
                break;

            case Rarity.Masterpiece:
                masteryValue = configurationDatabase.GetConfigurationValue<int>("card_mastery_reward_masterpiece");
                break;
        }

        ManaData manaData = card.ManaData;
        if (manaData.Red > 0) {
            _redIconAndPoints.SetPoints(masteryValue);
            _redIconAndPoints.Show();
        }
        if (manaData.Blue > 0) {
            _blueIconAndPoints.SetPoints(masteryValue);
            _blueIconAndPoints.Show();
        }
        if (manaData.Green > 0) {
            _greenIconAndPoints.SetPoints(masteryValue);
            _greenIconAndPoints.Show();
        }
        if (manaData.Black > 0) {
            _blackIconAndPoints.SetPoints(masteryValue);
            _blackIconAndPoints.Show();
        }
        if (manaData.White > 0) {
            _whiteIconAndPoints.SetPoints(masteryValue);
            _whiteIconAndPoints.Show();
        }

        // A colorless-only card shows half the reward, rounded up, on all five colors. For
        // example, 5 gives CeilToInt(2.5) = 3.
        if (manaData.Colorless > 0 &&
            manaData.Red == 0 &&
            manaData.Blue == 0 &&
            manaData.Green == 0 &&
            manaData.Black == 0 &&
            manaData.White == 0) {
            int masteryForColorless = Mathf.CeilToInt(masteryValue / 2f);
            _redIconAndPoints.SetPoints(masteryForColorless);
            _redIconAndPoints.Show();
            _blueIconAndPoints.SetPoints(masteryForColorless);
            _blueIconAndPoints.Show();
            _greenIconAndPoints.SetPoints(masteryForColorless);
            _greenIconAndPoints.Show();
            _blackIconAndPoints.SetPoints(masteryForColorless);
            _blackIconAndPoints.Show();
            _whiteIconAndPoints.SetPoints(masteryForColorless);
            _whiteIconAndPoints.Show();
        }
    }
}
