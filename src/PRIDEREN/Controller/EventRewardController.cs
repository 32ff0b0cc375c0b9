/*
 * Setup destroys the previous progression entries, stores the event, sets the tab toggles and
 * instantiates one entry per progression objective. ShowLeaderboard and ClaimReward both act on
 * the stored event, so Setup must run before they do anything useful. Leaderboard data arrives
 * through GuildsNetworkDispatcher as a callback to ListLeaderboard, which replaces all earlier
 * leaderboard rows with the top list and the list around the user. Claim queues a backend request,
 * polls it once per frame and marks the event's reward as claimed only if the request succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// The event reward screen: the event's
    /// progression objectives, of the player's tier or of every tier, an entry each with its points,
    /// its reward and whether it is reached; the claim of the reached tier's reward; and the event's
    /// leaderboard, which its toggle asks for.
    /// </summary>
    public class EventRewardController : MonoBehaviour
    {
        [SerializeField] private EventRewardView _view;
        [SerializeField] private EventProgressionRewardView _progressionEntryPrefab;
        [SerializeField] private EventLeaderboardEntryView _leaderboardEntryPrefab;

        /// <summary>
        /// The instantiated views are owned here and destroyed on the next rebuild.
        /// </summary>
        private readonly List<EventProgressionRewardView> _entries = new List<EventProgressionRewardView>();
        private readonly List<EventLeaderboardEntryView> _leaderboardEntries = new List<EventLeaderboardEntryView>();
        private GameEvent _gameEvent;

        public IEnumerator Setup(EventRewardsParameters parameters)
        {
            // Destroying the previous entries keeps repeated Setup calls from stacking rows.
            foreach (EventProgressionRewardView entry in _entries)
            {
                Destroy(entry.gameObject);
            }
            _entries.Clear();
            GameEvent gameEvent = parameters.GameEvent;
            _gameEvent = gameEvent;
            _view.ProgressionToggle.isOn = parameters.SelectedTab == RewardTab.PlayerProgression;
            // The message appears when the player has not joined the event or the event has no
            // leaderboard data.
            _view.NoLeaderboardMessage.SetActive(!ApplicationContextProxy.UserProfile.JoinedEvents.Contains(gameEvent) || gameEvent.LeaderboardData == null);
            IGameEventDatabase database = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>();
            // The argument passed is the negation of ShowAllTier.
            foreach (EncounterObjective objective in gameEvent.GetProgressionObjectives(!parameters.ShowAllTier))
            {
                EventProgressionRewardView entry = Instantiate(_progressionEntryPrefab, _view.ProgressionRewardScrollRect.content);
                entry.gameObject.SetActive(true);
                entry.Title.text = Localization.GetString(objective.Title);
                // The points text is the value of the objective's EventScore condition.
                entry.Points.text = objective.Conditions.Find(c => c.ObjectiveType == ObjectiveType.EventScore).Value.Value.ToString();
                RewardsData rewards = database.GetGameEventReward(objective.RewardRef);
                // Only the first reward's amount is shown; when there is no reward data or the
                // list is empty, the text is empty.
                entry.Amount.text = rewards == null || rewards.Rewards.Count == 0 ? string.Empty : rewards.Rewards[0].Amount.ToString();
                entry.CompletedOverlay.SetActive(objective.Completed);
                _entries.Add(entry);
            }
            // The leaderboard toggle is set after _gameEvent has been assigned above.
            _view.LeaderboardToggle.isOn = parameters.SelectedTab == RewardTab.Leaderboard;
            yield return null;
        }

        /// <summary>
        /// The leaderboard toggle: shown, the event's leaderboard is asked for and listed, its top
        /// ranks and the ranks around the player's.
        /// </summary>
        public void ShowLeaderboard(bool show)
        {
            _view.LeaderboardTab.SetActive(show);
            // Hiding only deactivates the tab; a request is made only when showing and after Setup
            // has stored an event.
            if (show && _gameEvent != null)
            {
                StartCoroutine(GuildsNetworkDispatcher.GetGuildMemberEventLeaderboard(_gameEvent.RawId, ListLeaderboard));
            }
        }

        private void ListLeaderboard(ServerUserLeaderboard leaderboard)
        {
            // Each response replaces the rows from any earlier response rather than adding to
            // them.
            foreach (EventLeaderboardEntryView entry in _leaderboardEntries)
            {
                Destroy(entry.gameObject);
            }
            _leaderboardEntries.Clear();
            AddLeaderboardEntries(leaderboard.Top, _view.LeaderboardRankRect);
            AddLeaderboardEntries(leaderboard.AroundUser, _view.LeaderboardPlayerRect);
        }

        private void AddLeaderboardEntries(List<ServerLeaderboardItem> items, UnityEngine.UI.ScrollRect list)
        {
            // A missing list adds no rows, so the other list can still be shown.
            if (items == null)
            {
                return;
            }
            foreach (ServerLeaderboardItem item in items)
            {
                EventLeaderboardEntryView entry = Instantiate(_leaderboardEntryPrefab, list.content);
                entry.gameObject.SetActive(true);
                entry.PlayerName.text = item.Name;
                entry.Rank.text = item.Rank.ToString();
                entry.Score.text = item.Score.ToString();
                _leaderboardEntries.Add(entry);
            }
        }

        /// <summary>
        /// The claim button: the reward of the tier the player's points reached is claimed on the
        /// server, which gives it once; the tiers are listed again.
        /// </summary>
        public void ClaimReward()
        {
            StartCoroutine(Claim(_gameEvent));
        }

        private IEnumerator Claim(GameEvent gameEvent)
        {
            // The factory wraps the ClaimEvent call so the repository can create the request when
            // it runs it.
            IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => EventService.ClaimEvent(gameEvent.Id));
            BackendServiceRequestRepo repository = ApplicationContextProxy.BackendServiceRequestRepo;
            int requestId = repository.QueueBackendServiceRequest(Localization.GetString("GameEvent_ClaimReward"), factory,
                new BackendServiceRequestSettings(true, false, -1, null, false, false) { AllowCancelOnError = true, ShowWaitingPopup = true });
            // Polls the repository once per frame until the queued request finishes.
            while (!repository.IsBackendServiceRequestCompleted(requestId))
            {
                yield return null;
            }
            if (repository.IsBackendServiceRequestSuccessful(requestId))
            {
                // A failed request leaves IsRewardClaimed unchanged.
                gameEvent.IsRewardClaimed = true;
            }
        }
    }
}
