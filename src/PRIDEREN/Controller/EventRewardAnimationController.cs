/*
 * Gathers the server items of every ended event in EndEventList into one reward list, replaces
 * RewardController's shared current rewards with it and fires OnClaimReward. IsAnimating stays
 * true while the coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Events;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// The rewards of the events that ended:
    /// the items the server gave on each end, shown together on the reward screen.
    /// </summary>
    public class EventRewardAnimationController : MonoBehaviour
    {
        public List<ServiceResponseEndEvent> EndEventList { get; set; }

        public bool IsAnimating { get; private set; }

        public IEnumerator ShowEndEventRewards()
        {
            IsAnimating = true;
            var rewards = new List<PRIDEREN.Data.RewardData>();
            foreach (ServiceResponseEndEvent endEvent in EndEventList)
            {
                // Ended events that have no context or no inventory contribute nothing.
                if (endEvent != null && endEvent.Context != null && endEvent.Context.Inventory != null)
                {
                    rewards.AddRange(NetworkSerializationUtilities.ConvertServerItemsToRewards(endEvent.Context.Inventory));
                }
            }
            // When no event yields an item, the shared reward list is left as it was and no claim
            // event fires.
            if (rewards.Count > 0)
            {
                RewardController.CurrentRewards.Clear();
                RewardController.CurrentRewards.AddRange(rewards);
                ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.OnClaimReward);
                // One frame passes before IsAnimating clears.
                yield return null;
            }
            IsAnimating = false;
        }
    }
}
