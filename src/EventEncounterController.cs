using System;
using System.Collections;
using PRIDEREN.Events;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// The selected event's screen: its fighting nodes, then the encounter of the node picked, whose
	/// play button starts the event's game (after the low-health prompt when the planeswalker is hurt).
	/// </summary>
	public class EventEncounterController : MonoBehaviour
	{
		[SerializeField] private GameObject _eventRoot;
		[SerializeField] private EventFightingNodeController _fightingNodeController;
		[SerializeField] private EventEncounterView _encounterView;

		private Encounter _encounter;
		private FightingNode _fightingNode;
		private Func<FightingNode, GameEvent, IEnumerator> _deckAssign;
		private bool _shownLowHealthPrompt;

		public EventListController EventListController { get; set; }
		public MainMenuEventDispatcher MainMenuEventDispatcher { get; set; }
		public EventTransitionController TransitionController { get; set; }
		public EventRewardAnimationController EventRewardAnimationController { get; set; }
		public EventRewardShowcaseController EventRewardShowcaseController { get; set; }

		public GameEvent SelectedGameEvent { get; private set; }

		public bool AnimatingRewards
		{
			get { return EventRewardAnimationController != null && EventRewardAnimationController.Animating; }
		}

		public void HideAll()
		{
			_eventRoot.SetActive(false);
			_encounterView.gameObject.SetActive(false);
		}

		public void ShowEvent(GameEvent gameEvent, bool immediate)
		{
			SelectedGameEvent = gameEvent;
			_eventRoot.SetActive(true);
			_encounterView.gameObject.SetActive(false);
			_fightingNodeController.ClearViews();
			if (gameEvent.IsQuickBattle())
				_fightingNodeController.ShowQuickBattleEvent(gameEvent);
			else
				_fightingNodeController.ShowFightingNodesList(gameEvent);
			TransitionController.GoToTab(1, immediate);
		}

		/// <summary>
		/// Without an opponent (locked node, or no deck assigned yet) the play button assigns a deck first.
		/// </summary>
		public void ShowEncounter(Encounter encounter, FightingNode fightingNode, GameEvent gameEvent, Func<FightingNode, GameEvent, IEnumerator> deckAssign)
		{
			_encounter = encounter;
			_fightingNode = fightingNode;
			_deckAssign = deckAssign;
			SelectedGameEvent = gameEvent;
			_encounterView.gameObject.SetActive(true);

			Planeswalker planeswalker = fightingNode.AssignedPlaneswalker;
			_encounterView.PlayerView.Setup(planeswalker, ApplicationContextProxy.UserProfile.ProfileId, ApplicationContextProxy.UserProfile.Username, gameEvent.Score, gameEvent.Rank);
			_encounterView.OpponentView.Setup(encounter.OpponentPlaneswalker, null, encounter.OpponentPlaneswalker != null ? encounter.OpponentPlaneswalker.Name : null, 0, 0);
			_encounterView.EventDeckView.SetActive(fightingNode.AssignedDeck != null);

			var play = _encounterView.PlayButtonFull;
			play.onClick.RemoveAllListeners();
			play.onClick.AddListener(OnPlayClick);
			_encounterView.PlayButtonSwitchDeck.onClick.RemoveAllListeners();
			_encounterView.PlayButtonSwitchDeck.onClick.AddListener(() => StartCoroutine(_deckAssign(_fightingNode, SelectedGameEvent)));
			ActivateButton(true);
		}

		private void OnPlayClick()
		{
			ActivateButton(false);
			if (_fightingNode.AssignedDeck == null || !_encounter.Unlocked)
			{
				StartCoroutine(_deckAssign(_fightingNode, SelectedGameEvent));
				return;
			}
			Planeswalker planeswalker = _fightingNode.AssignedPlaneswalker;
			// Below half max HP the prompt is shown once per controller; its answer starts the game
			// (StartEventGame) or gives the button back (ActivateButton).
			if (!_shownLowHealthPrompt && planeswalker != null && planeswalker.PredictedCurrentHp < (int)(0.5f * planeswalker.MaxHp))
			{
				_shownLowHealthPrompt = true;
				MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.LowHealthPromptEvent);
				return;
			}
			StartEventGame();
		}

		public void StartEventGame()
		{
			ApplicationContextProxy.Encounter = _encounter;
			MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.StartGame);
		}

		public void ActivateButton(bool active)
		{
			_encounterView.PlayButtonFull.interactable = active;
			_encounterView.PlayButtonSwitchDeck.interactable = active;
		}
	}
}
