/*
 * Builds a pooled list of deck views and sends clicks to deck editing or to a caller's delegate.
 * The ShowDecks overloads narrow in stages: from the collection to planeswalkers, from
 * planeswalkers to their theme and custom decks, then through the filter controller's filter and
 * sort. ShowDecksInternal then recycles every current view into a stack pool and sets up one view
 * per remaining deck. While enabled, the list listens to four favorite-deck events and refreshes
 * favorite buttons.
 */
using System;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Model;
using Solmevio.UGUI;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIDeckListView : MonoBehaviour
    {
        [SerializeField]
        private MainMenuEventDispatcher _mainMenuEventDispatcher;
        [SerializeField]
        private DeckBuildingEventDispatcher _deckBuildingEventDispatcher;
        [SerializeField]
        private GameObject _deckViewPrefab;
        [SerializeField]
        private Transform _contentRoot;

        /// <summary>
        /// Views currently showing decks, in display order. Hidden views wait in _deckViewsPool and
        /// are reused rather than destroyed.
        /// </summary>
        private readonly List<DeckView> _views = new List<DeckView>();
        private readonly Stack<DeckView> _deckViewsPool = new Stack<DeckView>();

        public int CurrentViewCount { get { return _views.Count; } }

        /// <summary>
        /// Returns a copy, so callers cannot change the internal list.
        /// </summary>
        public DeckView[] CurrentViews { get { return _views.ToArray(); } }

        /// <summary>
        /// Listeners are added on enable and removed on disable in matching pairs, so a disabled
        /// list gets no refresh calls and re-enabling adds no duplicates.
        /// </summary>
        protected virtual void OnEnable()
        {
            _deckBuildingEventDispatcher.OnAddFavoriteDeck.AddListener(RefreshFavoriteDecks);
            _deckBuildingEventDispatcher.OnAddingFavoriteDeck.AddListener(RefreshFavoriteDecks);
            _deckBuildingEventDispatcher.OnRemoveFavoriteDeck.AddListener(RefreshFavoriteDecks);
            _deckBuildingEventDispatcher.OnRemovingFavoriteDeck.AddListener(RefreshFavoriteDecks);
        }

        protected virtual void OnDisable()
        {
            _deckBuildingEventDispatcher.OnAddFavoriteDeck.RemoveListener(RefreshFavoriteDecks);
            _deckBuildingEventDispatcher.OnAddingFavoriteDeck.RemoveListener(RefreshFavoriteDecks);
            _deckBuildingEventDispatcher.OnRemoveFavoriteDeck.RemoveListener(RefreshFavoriteDecks);
            _deckBuildingEventDispatcher.OnRemovingFavoriteDeck.RemoveListener(RefreshFavoriteDecks);
        }

        public void ShowDecks(PwDeckFilterController pPwDeckFilterController)
        {
            // The toggle drives the first and last GetPlaneswalkers flags in opposite senses, and
            // empty decks are removed only when the toggle is off.
            bool bUnownedMask = pPwDeckFilterController.View.CollectionToggle.isOn;

            List<Planeswalker> planeswalkers = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(bUnownedMask, false, false, !bUnownedMask);
            ShowDecks(planeswalkers, pPwDeckFilterController, !pPwDeckFilterController.View.CollectionToggle.isOn);
        }

        public void ShowDecks(List<Planeswalker> planeswalkers, PwDeckFilterController filter, bool bRemoveEmptyDecks)
        {
            List<Deck> decks = new List<Deck>();

            for (int i = 0; i < planeswalkers.Count; ++i)
            {
                Planeswalker pw = planeswalkers[i];
                decks.AddRange(pw.ThemeDecks);
                decks.AddRange(pw.CustomDecks);
            }

            // A deck counts as empty when it has zero cards.
            if (bRemoveEmptyDecks)
            {
                decks.RemoveAll(d => d.Cards.Count <= 0);
            }

            ShowDecks(decks, filter);
        }

        public void ShowDecks(List<Deck> decks, PwDeckFilterController filter, Action<Deck> delOnShowDeck = null, UserProfile pUserProfile = null)
        {
            if (filter != null)
            {
                // Apply takes the list by ref and can swap it, so the loop below reads the
                // filtered and sorted list.
                filter.GetCurrentFilter().Apply(ref decks);
                filter.ApplySorting(decks);
            }

            List<KeyValuePair<Deck, Planeswalker>> finalDecks = new List<KeyValuePair<Deck, Planeswalker>>();

            for (int i = 0; i < decks.Count; ++i)
            {
                var deck = decks[i];
                // Null decks are kept here with a null planeswalker and dropped later in
                // ShowDecksInternal.
                if(deck != null)
                    finalDecks.Add(new KeyValuePair<Deck, Planeswalker>(deck, deck.GetPlaneswalker()));
                else
                    finalDecks.Add(new KeyValuePair<PRIDEREN.Model.Deck, Planeswalker>(deck, null));
            }

            ShowDecksInternal(finalDecks, delOnShowDeck, pUserProfile);
        }

        private void ShowDecksInternal(List<KeyValuePair<Deck, Planeswalker>> decks, Action<Deck> delOnShowDeck = null, UserProfile pUserProfile = null)
        {
            // Every current view is hidden and pooled first, so the new list draws on the pool
            // before any new view is instantiated.
            for (int i = 0; i < _views.Count; ++i)
            {
                // Deactivate all views and push them back to pool
                _views[i].gameObject.SetActive(false);
                _deckViewsPool.Push(_views[i]);
            }

            // Segment validation applies only when the dispatcher's parameter is a
            // DeckBuildingStateParameters with ValidateSegments set; any other parameter leaves it
            // off.
            DeckBuildingStateParameters param = _mainMenuEventDispatcher.Parameter as DeckBuildingStateParameters;

            bool bValidateSegements = false;
            if(param != null)
            {
                bValidateSegements = param.ValidateSegments;
            }

            _views.Clear();

            for (var i = 0; i < decks.Count; ++i)
            {
                Deck deck = decks[i].Key;

                // Decks failing their segment requirement and null entries get no view, so there
                // can be fewer views than decks.
                if (bValidateSegements && deck != null && !deck.SegmentRequirementMet)
                    continue;

                if (deck == null)
                    continue;

                var view = GetOrCreateView();
                _views.Add(view);

                // Moving each view to the end keeps sibling order equal to deck order, including
                // for pooled views whose old position differs.
                view.transform.SetAsLastSibling();

                view.Setup(new DeckViewParameters{ Deck = decks[i].Key, UserProfile = pUserProfile });
                view.ShowPlaneswalker(true);
                // Listeners are cleared first, so a pooled view keeps no callbacks from earlier
                // showings.
                view.OnDeckButtonClicked.RemoveAllListeners();
                // The lambda captures this iteration's deck. Both branches take the "Show Deck"
                // input lock if it is not held, then either open the editor or pass the deck to
                // the caller's delegate.
                view.OnDeckButtonClicked.AddListener(() =>
                {
                    if (delOnShowDeck == null)
                    {
                        if (!UGUIUtility.IsInputLocked("Show Deck"))
                        {
                            UGUIUtility.InputLock("Show Deck");
                        }
                        OnShowDeck(deck);
                    }
                    else
                    {
                        if (!UGUIUtility.IsInputLocked("Show Deck"))
                        {
                            UGUIUtility.InputLock("Show Deck");
                        }
                        delOnShowDeck(deck);
                    }
                });
            }
        }

        private DeckView GetOrCreateView()
        {
            // Pool large enough - reuse
            if (_deckViewsPool.Count > 0)
            {
                var view = _deckViewsPool.Pop();
                view.gameObject.SetActive(true);

                return view;
            }
            // Pool empty - create new
            else
            {
                // New views are parented without keeping world position and placed last. The
                // DeckView is read from the prefab root.
                var cardViewObject = Instantiate(_deckViewPrefab);
                cardViewObject.transform.SetParent(_contentRoot, false);
                cardViewObject.transform.SetAsLastSibling();
                return cardViewObject.GetComponent<DeckView>();
            }
        }

        private void OnShowDeck(Deck deck)
        {
            // Editing is allowed only when the deck's planeswalker is owned. The parameter is set
            // before the selection and DeckEdit events fire.
            _mainMenuEventDispatcher.Parameter = new DeckEditStateParameters
            {
                Deck = deck,
                CanRename = true,
                CanEditDeck = deck.GetPlaneswalker().Owned,
                ExitOnSave = true,
                CanShowThemedDeckTuto = true,
                ShowInFrontierCamera = true
            };

            _deckBuildingEventDispatcher.OnDeckSelected.Invoke();
            _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DeckEdit);
        }

        /// <summary>
        /// Null entries are skipped, including views whose objects were destroyed.
        /// </summary>
        public void RefreshData()
        {
            for (int i = 0; i < _views.Count; i++)
            {
                if (_views[i] != null)
                {
                    _views[i].RefreshData();
                }
            }
        }

        public void RefreshFavoriteDecks()
        {
            for (int i = 0; i < _views.Count; ++i)
            {
                // Views that are null, or not active and enabled, are skipped.
                if (_views[i] != null && _views[i].isActiveAndEnabled)
                {
                    // Refresh deck favorite buttons
                    _views[i].RefreshFavoriteDeckUI();
                }
            }
        }
    }
}
