using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// The event screen's list (not in the project's files, written from its callers): an element a
    /// running event, with the button its join state calls for. Join keeps the event as EventToJoin and
    /// raises GameEventEvent.Join, which EventState answers; a joined event opens in the encounter
    /// controller.
    /// </summary>
    public class EventListController : MonoBehaviour
    {
        [SerializeField] private GameObject _root;
        [SerializeField] private Transform _content;
        [SerializeField] private EventListElementView _elementPrefab;
        [SerializeField] private GameEventEventDispatcher _eventDispatcher;

        private readonly List<EventListElementView> _elements = new List<EventListElementView>();

        public EventRewardAnimationController EventRewardController { get; set; }

        public EventEncounterController EventEncounterController { get; set; }

        public EventRewardShowcaseController EventRewardShowcaseController { get; set; }

        public GameEvent EventToJoin { get; set; }

        public IEnumerator LoadEventList(List<GameEvent> events)
        {
            foreach (EventListElementView element in _elements)
            {
                Destroy(element.gameObject);
            }
            _elements.Clear();
            if (events == null)
            {
                yield break;
            }
            foreach (GameEvent gameEvent in events)
            {
                if (gameEvent.IsFinished())
                {
                    continue;
                }
                EventListElementView element = Instantiate(_elementPrefab, _content);
                element.gameObject.SetActive(true);
                element.GameEvent = gameEvent;
                element.Title.text = Localization.GetString(gameEvent.Name);
                element.TotalPlayer.text = gameEvent.TotalPlayer.ToString();
                bool joined = ApplicationContextProxy.UserProfile.JoinedEvents.Contains(gameEvent);
                bool joinable = !joined && gameEvent.IsJoinable() && gameEvent.AreConditionMet();
                element.JoinedButton.gameObject.SetActive(joined);
                element.JoinButton.gameObject.SetActive(joinable && !gameEvent.PayToJoin);
                element.JoinCostButton.gameObject.SetActive(joinable && gameEvent.PayToJoin);
                element.JoinCostAmount.text = gameEvent.Cost.ToString();
                element.NotAccessibleButton.gameObject.SetActive(!joined && !joinable);
                GameEvent listed = gameEvent;
                element.JoinButton.onClick.AddListener(() => Join(listed));
                element.JoinCostButton.onClick.AddListener(() => Join(listed));
                element.JoinedButton.onClick.AddListener(() => ShowEvent(listed, false));
                element.GeneralButton.onClick.AddListener(() => ShowEvent(listed, false));
                element.RewardsButton.onClick.AddListener(() => OpenTier(listed));
                element.RankButton.onClick.AddListener(() => OpenTier(listed, RewardTab.Leaderboard));
                element.PointsButton.onClick.AddListener(() => OpenTier(listed));
                element.RankButtonText.text = joined ? gameEvent.Rank.ToString() : string.Empty;
                element.PointsButtonText.text = joined ? gameEvent.Score.ToString() : string.Empty;
                element.ShowcaseButton.onClick.AddListener(() => EventRewardShowcaseController.ShowcaseReward(listed));
                _elements.Add(element);
            }
        }

        private void Join(GameEvent gameEvent)
        {
            EventToJoin = gameEvent;
            _eventDispatcher.TriggerEvent(GameEventEvent.Join);
        }

        public void Show(bool show)
        {
            _root.SetActive(show);
        }

        public void ShowEvent(GameEvent gameEvent, bool immediate)
        {
            Show(false);
            EventEncounterController.ShowEvent(gameEvent, immediate);
        }

        /// <summary>
        /// The event's tier rewards (the rewards and points buttons' tab), or its leaderboard (the rank button's tab), on the event reward screen.
        /// </summary>
        public void OpenTier(GameEvent gameEvent, RewardTab tab = RewardTab.PlayerProgression)
        {
            bool showAllTier = !ApplicationContextProxy.UserProfile.JoinedEvents.Contains(gameEvent) && gameEvent.EventType != PRIDEREN.Data.GameEventType.PVE_PVP;
            ApplicationContextProxy.MainMenuEventDispatcher.Parameter = new EventRewardsParameters() { GameEvent = gameEvent, SelectedTab = tab, ShowAllTier = showAllTier };
            ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.EventRewards);
        }
    }
}
