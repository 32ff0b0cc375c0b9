using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// The event reward screen (not in the project's files, written from its callers): the event's
    /// progression objectives, of the player's tier or of every tier, an entry each with its points
    /// and whether it is reached.
    /// </summary>
    public class EventRewardController : MonoBehaviour
    {
        [SerializeField] private EventRewardView _view;
        [SerializeField] private EventProgressionRewardView _progressionEntryPrefab;

        private readonly List<EventProgressionRewardView> _entries = new List<EventProgressionRewardView>();

        public IEnumerator Setup(EventRewardsParameters parameters)
        {
            foreach (EventProgressionRewardView entry in _entries)
            {
                Destroy(entry.gameObject);
            }
            _entries.Clear();
            GameEvent gameEvent = parameters.GameEvent;
            _view.ProgressionToggle.isOn = parameters.SelectedTab == RewardTab.PlayerProgression;
            _view.NoLeaderboardMessage.SetActive(!ApplicationContextProxy.UserProfile.JoinedEvents.Contains(gameEvent) || gameEvent.LeaderboardData == null);
            foreach (EncounterObjective objective in gameEvent.GetProgressionObjectives(!parameters.ShowAllTier))
            {
                EventProgressionRewardView entry = Instantiate(_progressionEntryPrefab, _view.ProgressionRewardScrollRect.content);
                entry.gameObject.SetActive(true);
                entry.Points.text = Localization.GetString(objective.Title);
                entry.CompletedOverlay.SetActive(objective.Completed);
                _entries.Add(entry);
            }
            yield return null;
        }
    }
}
