/*
 * Keeps a pool of DeckView objects that are used by position: the n-th shown deck takes the n-th
 * view, and the prefab is instantiated only when the pool runs short. Spare views are deactivated
 * rather than destroyed, so a later call can reuse them. RefreshData touches only the active
 * views, which are the ones the last ShowDecks filled.
 */
using System.Collections.Generic;
using PRIDEREN.Events;
using PRIDEREN.Model;
using UnityEngine;

/// <summary>
/// A planeswalker's deck slots: its theme decks then its custom decks, the ones not owned only when
/// locked slots are shown; the themed deck of the tutorial is highlighted. A deck's button opens it
/// in the deck editor.
/// </summary>
public class DeckListView : MonoBehaviour
{
    [SerializeField]
    private MainMenuEventDispatcher _mainMenuEventDispatcher;
    [SerializeField]
    private GameObject _deckViewPrefab;
    [SerializeField]
    private Transform _contentRoot;

    private readonly List<DeckView> _views = new List<DeckView>();

    public void ShowDecks(Planeswalker planeswalker, bool showLockedSlots, Deck themed)
    {
        List<Deck> decks = new List<Deck>(planeswalker.ThemeDecks);
        decks.AddRange(planeswalker.CustomDecks);

        // Example: 2 theme decks and 3 custom decks, one of them not owned, with locked slots off
        // and 6 pooled views, shows 4 decks and hides views 4 and 5.
        int shown = 0;
        for (int i = 0; i < decks.Count; ++i)
        {
            Deck deck = decks[i];
            if (deck == null || (!deck.Owned && !showLockedSlots))
                continue;

            DeckView view;
            if (shown < _views.Count)
            {
                view = _views[shown];
            }
            else
            {
                GameObject viewObject = Instantiate(_deckViewPrefab);
                viewObject.transform.SetParent(_contentRoot, false);
                view = viewObject.GetComponent<DeckView>();
                _views.Add(view);
            }
            ++shown;

            view.gameObject.SetActive(true);
            // Keeps the sibling order the same as the deck order.
            view.transform.SetAsLastSibling();
            view.Setup(new DeckViewParameters { Deck = deck, Highlighted = deck == themed });
            // Cleared first so that a reused view stops opening the deck it showed before.
            view.OnDeckButtonClicked.RemoveAllListeners();
            view.OnDeckButtonClicked.AddListener(() => OnShowDeck(deck));
        }

        for (int i = shown; i < _views.Count; ++i)
        {
            _views[i].gameObject.SetActive(false);
        }
    }

    public void RefreshData()
    {
        for (int i = 0; i < _views.Count; ++i)
        {
            if (_views[i].gameObject.activeSelf)
            {
                _views[i].RefreshData();
            }
        }
    }

    private void OnShowDeck(Deck deck)
    {
        // Set before the event fires so its handler can read it; editing requires the deck's
        // planeswalker to be owned.
        _mainMenuEventDispatcher.Parameter = new DeckEditStateParameters
        {
            Deck = deck,
            CanRename = true,
            CanEditDeck = deck.GetPlaneswalker().Owned,
            ExitOnSave = true,
            CanShowThemedDeckTuto = true
        };
        _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DeckEdit);
    }
}
