using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// Turns the player's duplicate cards into currency: Setup notes the owned cards held more than
	/// once, ConvertDuplicateCards asks the server to convert them and takes the profile and
	/// inventory it answers; the summary then shows how many copies of each rarity went, and
	/// OnConverted tells the screens to refresh. SetupSummary shows the summary for given cards.
	/// </summary>
	public class UGUIConvertDuplicatesView : MonoBehaviour
	{
		[SerializeField] private GameObject _summary;
		[SerializeField] private TextMeshProUGUI _summaryText;
		[SerializeField] private Button _closeButton;

		private readonly UnityEvent _onConverted = new UnityEvent();
		private readonly List<CollectionCard> _duplicates = new List<CollectionCard>();
		private readonly Dictionary<CollectionCard, int> _removed = new Dictionary<CollectionCard, int>();

		public UnityEvent OnConverted { get { return _onConverted; } }

		private void Awake()
		{
			_closeButton.onClick.AddListener(() => _summary.SetActive(false));
		}

		public void Setup()
		{
			_duplicates.Clear();
			_removed.Clear();
			List<CollectionCard> cards = ApplicationContextProxy.UserProfile.Collection.OwnedCards;
			for (int i = 0; i < cards.Count; ++i)
			{
				if (cards[i].Quantity > 1)
				{
					_duplicates.Add(cards[i]);
					_removed[cards[i]] = cards[i].Quantity - 1;
				}
			}
		}

		public void ConvertDuplicateCards()
		{
			if (_duplicates.Count == 0)
				return;

			var promise = ApplicationContextProxy.Backend.ConvertDuplicateCards();
			promise.AddFulfilled(payload =>
			{
				ProfileService.SetProfile(payload.Profile);
				ProfileService.UpdateInventory(NetworkSerializationUtilities.ConvertServerItemsToInfoItems(payload.Inventory));
				ShowSummary();
				_duplicates.Clear();
				_onConverted.Invoke();
			});
			promise.AddFailed(reason => Debug.LogError(reason));
		}

		/// <summary>
		/// The cards given by id, each counted once.
		/// </summary>
		public void SetupSummary(List<string> cardIds)
		{
			Dictionary<string, CollectionCard> owned = ApplicationContextProxy.UserProfile.Collection.OwnedCardsMap;
			_removed.Clear();
			for (int i = 0; i < cardIds.Count; ++i)
			{
				CollectionCard card;
				if (owned.TryGetValue(cardIds[i], out card) && card != null)
				{
					int count;
					_removed.TryGetValue(card, out count);
					_removed[card] = count + 1;
				}
			}
			ShowSummary();
		}

		private void ShowSummary()
		{
			var byRarity = new SortedDictionary<Rarity, int>();
			foreach (KeyValuePair<CollectionCard, int> pair in _removed)
			{
				int count;
				byRarity.TryGetValue(pair.Key.Data.Rarity, out count);
				byRarity[pair.Key.Data.Rarity] = count + pair.Value;
			}

			var lines = new List<string>();
			foreach (KeyValuePair<Rarity, int> pair in byRarity)
				lines.Add(pair.Value + " " + Localization.GetString("Card_Rarity_" + pair.Key));
			_summaryText.text = string.Join("\n", lines.ToArray());
			_summary.SetActive(lines.Count > 0);
		}
	}
}
