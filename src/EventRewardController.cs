using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// The event rewards screen: the player's standing on top, the progression rewards (one entry an
	/// objective) and, for every tier or the competition tab, the leaderboard's rank rewards.
	/// </summary>
	public class EventRewardController : MonoBehaviour
	{
		[SerializeField] private EventRewardView _view;
		[SerializeField] private EventRewardTopView _topView;
		[SerializeField] private EventRewardViewBase _rewardPrefab;
		[SerializeField] private Button _closeButton;
		[SerializeField] private GenericStateEventDispatcher _eventDispatcher;

		public IEnumerator Setup(EventRewardsParameters parameters)
		{
			GameEvent gameEvent = parameters.GameEvent;
			bool joined = ApplicationContextProxy.UserProfile.JoinedEvents.Contains(gameEvent);
			_topView.NotJoinedEvent.SetActive(!joined);
			_topView.Score.text = gameEvent.Score.ToString();
			_topView.Rank.text = gameEvent.Rank.ToString();
			System.TimeSpan left = System.TimeSpan.FromMilliseconds(System.Math.Max(0, gameEvent.EndDate - NetworkTime.UtcTimestamp()));
			_topView.Timer.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);

			IGameEventDatabase database = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>();
			Clear(_view.ProgressionRewardScrollRect);
			foreach (EncounterObjective objective in gameEvent.Objectives)
			{
				AddEntry(_view.ProgressionRewardScrollRect, Localization.GetString(objective.Title), database.GetGameEventReward(objective.RewardRef));
				yield return null;
			}

			bool showTiers = parameters.ShowAllTier && gameEvent.LeaderboardData != null;
			Clear(_view.CompetitionRewardScrollRect);
			if (showTiers)
			{
				foreach (LeaderboardReward tier in gameEvent.LeaderboardData.LeaderboardRewards)
				{
					AddEntry(_view.CompetitionRewardScrollRect, string.Format("{0} - {1}", tier.Min, tier.Max - 1), database.GetGameEventReward(tier.RewardRef));
					yield return null;
				}
			}
			_view.ProgressionToggle.isOn = !showTiers;
			_view.CompetitionToggle.isOn = showTiers;
			_view.ProgressionRewardScrollRect.gameObject.SetActive(!showTiers);
			_view.CompetitionRewardScrollRect.gameObject.SetActive(showTiers);

			_closeButton.onClick.RemoveAllListeners();
			_closeButton.onClick.AddListener(() => _eventDispatcher.TriggerEvent(GenericStateEvents.Close));
		}

		private static void Clear(ScrollRect list)
		{
			foreach (Transform child in list.content)
				Destroy(child.gameObject);
		}

		private void AddEntry(ScrollRect list, string title, RewardsData rewards)
		{
			EventRewardViewBase entry = Instantiate(_rewardPrefab);
			entry.transform.SetParent(list.content, false);
			entry.gameObject.SetActive(true);
			entry.Title.text = title;
			int amount = 0;
			if (rewards != null)
				foreach (RewardData reward in rewards.Rewards)
					amount += reward.Amount;
			entry.Amount.text = amount.ToString();
		}
	}
}
