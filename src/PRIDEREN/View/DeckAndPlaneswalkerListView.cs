/*
 * Turns the two tab toggles into parameterless events and exposes the filter label and no-match
 * object directly, so other code fills them. Show and Hide only switch the whole object on or off.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// The planeswalkers-and-decks screen's list: its two tabs raise OnShowPlaneswalkers and
	/// OnShowDecks; it shows the filter count and a no-match note.
	/// </summary>
	public class DeckAndPlaneswalkerListView : MonoBehaviour
	{
		[SerializeField] private Toggle _planeswalkersTab;
		[SerializeField] private Toggle _decksTab;
		[SerializeField] private TextMeshProUGUI _filterText;
		[SerializeField] private GameObject _noMatch;

		private readonly UnityEvent _onShowPlaneswalkers = new UnityEvent();
		private readonly UnityEvent _onShowDecks = new UnityEvent();

		public UnityEvent OnShowPlaneswalkers { get { return _onShowPlaneswalkers; } }
		public UnityEvent OnShowDecks { get { return _onShowDecks; } }
		public TextMeshProUGUI FilterText { get { return _filterText; } }
		public GameObject NoMatch { get { return _noMatch; } }

		private void Awake()
		{
			// Unity's Toggle calls onValueChanged when it turns off as well as on. Only the
			// switch-on raises an event, so selecting a tab raises its event once and leaving a
			// tab raises nothing.
			_planeswalkersTab.onValueChanged.AddListener(on => { if (on) _onShowPlaneswalkers.Invoke(); });
			_decksTab.onValueChanged.AddListener(on => { if (on) _onShowDecks.Invoke(); });
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
