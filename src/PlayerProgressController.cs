using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// The player progression screen: the card XP a match earned, card by card (mastered cards
	/// marked), or the player's new level after a level-up. Its close button ends the state.
	/// </summary>
	public class PlayerProgressController : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _title;
		[SerializeField] private TextMeshProUGUI _totalExp;
		[SerializeField] private Transform _cardsRoot;
		[SerializeField] private TextMeshProUGUI _cardEntryPrefab;
		[SerializeField] private Button _closeButton;
		[SerializeField] private PlayerProgressionStateEventDispatcher _eventDispatcher;

		private readonly List<GameObject> _entries = new List<GameObject>();

		public void ShowProgress(PlayerProgressParameters parameters)
		{
			for (int i = 0; i < _entries.Count; i++)
				Destroy(_entries[i]);
			_entries.Clear();
			_closeButton.onClick.RemoveAllListeners();
			_closeButton.onClick.AddListener(() => _eventDispatcher.TriggerEvent(PlayerProgressionStateEvents.Close));

			if (parameters == null)
				return;

			if (parameters.m_pLevelupContext != null)
			{
				_title.text = string.Format(Localization.GetString("General_Level"), ApplicationContextProxy.UserProfile.GetLevel());
				_totalExp.text = string.Empty;
				return;
			}

			_totalExp.text = parameters.m_iTotalExp.ToString();
			Collection collection = ApplicationContextProxy.UserProfile.Collection;
			foreach (CardsExpData cardProgress in parameters.m_lCardsProgress)
			{
				CollectionCard card = collection.GetCardByStaticId(cardProgress.m_sId);
				TextMeshProUGUI entry = Instantiate(_cardEntryPrefab);
				entry.transform.SetParent(_cardsRoot, false);
				entry.gameObject.SetActive(true);
				string name = card != null ? card.Data.GetTitleLocalized() : cardProgress.m_sId;
				entry.text = string.Format("{0} +{1}{2}", name, cardProgress.m_iExpEarned, cardProgress.m_bMastered ? " *" : string.Empty);
				_entries.Add(entry.gameObject);
			}
		}
	}
}
