using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// Shows what the ended events gave: the reward logs of each end-event response go to the reward
	/// screen, one event after the other. The rate prompt waits while this runs (Animating).
	/// </summary>
	public class EventRewardAnimationController : MonoBehaviour
	{
		public List<ServiceResponseEndEvent> EndEventList { get; set; }

		public bool Animating { get; private set; }

		public IEnumerator ShowEndEventRewards()
		{
			if (EndEventList == null || EndEventList.Count == 0)
				yield break;

			Animating = true;
			for (int i = 0; i < EndEventList.Count; i++)
			{
				List<RewardData> rewards = new List<RewardData>();
				foreach (ObjectiveRewardLog objectiveLog in EndEventList[i].Context.ObjectiveRewardLogList)
				{
					foreach (RewardLog log in objectiveLog.RewardLogList)
					{
						// Scores and segment moves are no rewards to show.
						if (log.RewardType == RewardType.EventScore || log.RewardType == RewardType.GuildEventScore ||
							log.RewardType == RewardType.JoinSegment || log.RewardType == RewardType.LeaveSegment)
							continue;
						rewards.Add(new RewardData { Id = log.RewardId, RewardType = log.RewardType, Amount = log.Amount });
					}
				}
				if (rewards.Count == 0)
					continue;

				RewardController.CurrentRewards.Clear();
				RewardController.CurrentRewards.AddRange(rewards);
				RewardController.Title = Localization.GetString("GameEvent_EndEvent");
				ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.OnClaimReward);
				// The reward screen takes each reward off the list as it shows it.
				while (RewardController.CurrentRewards.Count > 0)
					yield return null;
			}
			EndEventList = null;
			Animating = false;
		}
	}
}
