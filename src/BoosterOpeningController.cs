/*
 * Holds the booster list and an index that starts at -1, so the first Next, called by Setup
 * itself, shows booster 0. Each Next destroys the previous booster's card previews before showing
 * the next booster. Once the index passes the end, Next hides the booster and the Next button,
 * compares decks with the snapshot and shows the close button, which raises Close through the
 * dispatcher.
 */
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the boosters one after the other: the booster's art, then its cards; after the last one,
/// the decks that the new cards moved on or completed (against the snapshot taken before), and the
/// close button ends the screen.
/// </summary>
public class BoosterOpeningController : MonoBehaviour
{
	[SerializeField] private BoosterView _boosterView;
	[SerializeField] private Transform _cardsRoot;
	[SerializeField] private BoosterVfxFactory _vfxFactory;
	[SerializeField] private BoosterDeckProgressionView _deckProgressionView;
	[SerializeField] private Button _nextButton;
	[SerializeField] private Button _closeButton;
	[SerializeField] private BoosterOpeningEventDispatcher _eventDispatcher;

	private List<BoosterOpeningDefinition> _boosters;
	private List<DeckInfo> _deckSnapshot;
	private int _index;
	/// <summary>
	/// Card previews made for the booster on screen; Next destroys and empties them before showing
	/// another.
	/// </summary>
	private readonly List<GameObject> _cards = new List<GameObject>();

	public void Setup(BoosterOpeningParameters parameters)
	{
		_boosters = parameters.Boosters;
		_deckSnapshot = parameters.DeckSnaphot;
		_index = -1;
		// Clearing before adding keeps a repeated Setup from running Next or Close twice per
		// click.
		_nextButton.onClick.RemoveAllListeners();
		_nextButton.onClick.AddListener(Next);
		_closeButton.onClick.RemoveAllListeners();
		_closeButton.onClick.AddListener(() => _eventDispatcher.TriggerEvent(BoosterOpeningState.BoosterOpeningEvents.Close));
		_closeButton.gameObject.SetActive(false);
		_deckProgressionView.gameObject.SetActive(false);
		Next();
	}

	private void Next()
	{
		for (int i = 0; i < _cards.Count; i++)
			Destroy(_cards[i]);
		_cards.Clear();

		_index++;
		// An empty booster list goes straight to deck progression on the first call.
		if (_index < _boosters.Count)
		{
			BoosterOpeningDefinition booster = _boosters[_index];
			_boosterView.gameObject.SetActive(true);
			_boosterView.Setup(booster);
			// Counts the boosters left, the one shown included: with 3 boosters it reads 3, then
			// 2, then 1.
			_boosterView.BoosterCount.text = (_boosters.Count - _index).ToString();
			for (int i = 0; i < booster.Cards.Count; i++)
			{
				GameObject card = _vfxFactory.CreateCardPreview(booster.Cards[i].Card);
				card.transform.SetParent(_cardsRoot, false);
				_cards.Add(card);
			}
			return;
		}

		_boosterView.gameObject.SetActive(false);
		_nextButton.gameObject.SetActive(false);
		ShowDeckProgression();
		_closeButton.gameObject.SetActive(true);
	}

	private void ShowDeckProgression()
	{
		var current = new List<DeckInfo>();
		BoosterController.GrabDeckSnapShot(ref current);
		var updated = new List<DeckInfo>();
		var completed = new List<DeckInfo>();
		// Only decks in the snapshot count; a deck missing from the current list is skipped.
		foreach (DeckInfo before in _deckSnapshot)
		{
			DeckInfo after = current.Find(d => d.Id == before.Id);
			if (after == null)
				continue;
			// Completion wins over a count change, so a deck never appears in both lists.
			if (after.Completed && !before.Completed)
				completed.Add(after);
			else if (after.Cards.Count != before.Cards.Count || after.Wishlist.Count != before.Wishlist.Count)
				updated.Add(after);
		}
		// When nothing changed, the progression view stays hidden, as Setup left it.
		if (updated.Count == 0 && completed.Count == 0)
			return;
		_deckProgressionView.gameObject.SetActive(true);
		PRIDEREN.Model.Deck completedDeck;
		_deckProgressionView.ShowDecks(updated, completed, out completedDeck);
	}
}
