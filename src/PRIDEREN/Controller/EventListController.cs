using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// The event screen's list: an element a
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
                // The joined state's button is the joined one; the rank, points and event buttons are a joined event's, the showcase an event's with one.
                element.InProgressButton.gameObject.SetActive(false);
                element.RankButton.gameObject.SetActive(joined);
                element.PointsButton.gameObject.SetActive(joined);
                element.GeneralButton.gameObject.SetActive(joined);
                element.ShowcaseButton.gameObject.SetActive(gameEvent.RewardShowcase.Count > 0);
                // The countdown as the activity log's event widget shows it; the event has no short description (the widget hides it).
                if (gameEvent.DisplayData.EventEnd == EventEndType.Time || gameEvent.IsJoinable() && !gameEvent.IsStarted())
                    TimerUI.SetTimer(gameEvent, element.Timer, false);
                else if (gameEvent.DisplayData.EventEnd == EventEndType.Health)
                    element.Timer.text = string.Format(Localization.GetString("Event_HealthRemaining"), gameEvent.ScorePercentRemaining);
                element.ShortDescription.gameObject.SetActive(false);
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
                element.RulesButton.onClick.AddListener(() => OpenRules(listed));
                element.ShowcaseButton.onClick.AddListener(() => EventRewardShowcaseController.ShowcaseReward(listed));
                _elements.Add(element);
            }
        }

        private void Join(GameEvent gameEvent)
        {
            EventToJoin = gameEvent;
            _eventDispatcher.TriggerEvent(GameEventEvent.Join);
        }

        /// <summary>
        /// The event's rules in the generic popup's rules layout, as the activity log's event widget opens them (its factory is the
        /// activity log's, not loaded here).
        /// </summary>
        public void OpenRules(GameEvent gameEvent)
        {
            ApplicationContextProxy.MainMenuEventDispatcher.Parameter = new GenericPopupParameters { Layout = "EventRulesPopup", GameEvent = gameEvent };
            ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DisplayGenericPopup);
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
