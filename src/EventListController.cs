using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// The list of events: one element a visible event, with its join, open, rewards and showcase
	/// buttons. Joining is handed to the event state through the Join event with EventToJoin set.
	/// </summary>
	public class EventListController : MonoBehaviour
	{
		[SerializeField] private GameObject _listRoot;
		[SerializeField] private Transform _contentRoot;
		[SerializeField] private EventListElementView _elementPrefab;
		[SerializeField] private GameEventEventDispatcher _gameEventEventDispatcher;

		private readonly List<EventListElementView> _elements = new List<EventListElementView>();

		public EventRewardAnimationController EventRewardController { get; set; }
		public EventEncounterController EventEncounterController { get; set; }
		public EventRewardShowcaseController EventRewardShowcaseController { get; set; }

		/// <summary>
		/// The event whose join button was pressed last.
		/// </summary>
		public GameEvent EventToJoin { get; set; }

		public IEnumerator LoadEventList(List<GameEvent> gameEvents)
		{
			for (int i = 0; i < _elements.Count; i++)
				Destroy(_elements[i].gameObject);
			_elements.Clear();

			List<GameEvent> events = gameEvents ?? ApplicationContextProxy.UserProfile.AllEvents;
			for (int i = 0; i < events.Count; i++)
			{
				GameEvent gameEvent = events[i];
				if (gameEvent.IsFinished())
					continue;
				EventListElementView view = Instantiate(_elementPrefab);
				view.transform.SetParent(_contentRoot, false);
				view.gameObject.SetActive(true);
				view.GameEvent = gameEvent;
				Fill(view, gameEvent);
				_elements.Add(view);
				yield return null;
			}
		}

		private void Fill(EventListElementView view, GameEvent gameEvent)
		{
			view.Title.text = Localization.GetString(gameEvent.Name);
			view.TotalPlayer.text = gameEvent.TotalPlayer.ToString();
			view.RankButtonText.text = gameEvent.Rank.ToString();
			view.PointsButtonText.text = gameEvent.Score.ToString();
			view.LegacyContent.SetActive(gameEvent.IsLegacy);

			bool joined = ApplicationContextProxy.UserProfile.JoinedEvents.Contains(gameEvent);
			bool joinable = !joined && gameEvent.IsJoinable();
			view.JoinedButton.gameObject.SetActive(joined);
			view.JoinButton.gameObject.SetActive(joinable && !gameEvent.PayToJoin);
			view.JoinCostButton.gameObject.SetActive(joinable && gameEvent.PayToJoin);
			view.JoinCostAmount.text = gameEvent.Cost.ToString();
			view.NotAccessibleButton.gameObject.SetActive(!joined && !joinable);

			view.JoinButton.onClick.AddListener(() => Join(gameEvent));
			view.JoinCostButton.onClick.AddListener(() => Join(gameEvent));
			view.GeneralButton.onClick.AddListener(() => ShowEvent(gameEvent, false));
			view.JoinedButton.onClick.AddListener(() => ShowEvent(gameEvent, false));
			view.RewardsButton.onClick.AddListener(() => OpenTier(gameEvent));
			view.ShowcaseButton.onClick.AddListener(() => EventRewardShowcaseController.ShowcaseReward(gameEvent));
		}

		private void Join(GameEvent gameEvent)
		{
			EventToJoin = gameEvent;
			_gameEventEventDispatcher.TriggerEvent(GameEventEvent.Join);
		}

		/// <summary>
		/// Hides the list and opens the event.
		/// </summary>
		public void ShowEvent(GameEvent gameEvent, bool immediate)
		{
			Show(false);
			EventEncounterController.ShowEvent(gameEvent, immediate);
		}

		public void Show(bool show)
		{
			_listRoot.SetActive(show);
		}

		/// <summary>
		/// Opens the event's rewards with every tier shown.
		/// </summary>
		public void OpenTier(GameEvent gameEvent)
		{
			MainMenuEventDispatcher dispatcher = ApplicationContextProxy.MainMenuEventDispatcher;
			dispatcher.Parameter = new EventRewardsParameters { GameEvent = gameEvent, ShowAllTier = true };
			dispatcher.TriggerEvent(MainMenuEvents.EventRewards);
		}
	}
}
