/*
 * Shows queued rewards one at a time from the public static CurrentRewards list and Title, which
 * are shared state. Each NextReward call logs an analytics event for the front reward, hands it to
 * the view and removes it from the list. The view's next-reward event calls NextReward again, so
 * the list is consumed until empty. Once nothing is left, Title is cleared, menu and activity-log
 * notifications are refreshed and the dispatcher raises Exit.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.View;
using PRIDEREN.Service;

public class RewardController : MonoBehaviour
{
    public static List<RewardData> CurrentRewards = new List<RewardData>();
    public static string Title = string.Empty;

    private int _rewardIndex;

    public UGUIRewardView ObjectiveView { get; set; }

    public RewardEventDispatcher Dispatcher { get; set; }

    private void Start()
    {
        ObjectiveView.gameObject.SetActive(true);
        
        // Clearing listeners first stops a repeated Start from calling NextReward twice per event;
        // ObjectiveView and Dispatcher must be set before Start runs.
        ObjectiveView.OnNextRewardEvent.RemoveAllListeners();
        ObjectiveView.OnNextRewardEvent.AddListener(NextReward);

        _rewardIndex = 0;

        NextReward();
    }

    private void NextReward()
    {
        if (CurrentRewards != null && _rewardIndex < CurrentRewards.Count)
        {
            RewardData currentReward = CurrentRewards[_rewardIndex];

            switch (currentReward.RewardType)
            {
                case RewardType.CurrencySoft:
                    MixpanelManager.Instance.TrackEarnCurrency(currentReward.Amount, 0, 0, 0);
                    break;
                case RewardType.CurrencyHard:
                    MixpanelManager.Instance.TrackEarnCurrency(0, currentReward.Amount, 0, 0);
                    break;
                case RewardType.CurrencyElite:
                    MixpanelManager.Instance.TrackEarnCurrency(0, 0, currentReward.Amount, 0);
                    break;
                case RewardType.ClaimableReward:
                    IProductDatabase database = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();
                    Entity product = database.GetProduct(currentReward.ProductId);
                    MixpanelManager.Instance.TrackBoosterPackReceived(product != null && !string.IsNullOrEmpty(product.MixpanelTracker) ? product.MixpanelTracker : currentReward.ProductId);
                    break;
                default:
                    break;
            }
                

            ObjectiveView.SetReward(CurrentRewards[_rewardIndex], Title);
            // _rewardIndex stays 0, so removing the shown entry shifts the next one to the front;
            // three rewards take three calls, and the fourth call exits.
            CurrentRewards.RemoveAt(_rewardIndex);
        }
        else
        {
            Title = string.Empty;

            MainMenuContext menu = GameObject.FindObjectOfType<MainMenuContext>();
            if (menu != null)
            {
                menu.MenuView.UpdateNotifications();
            }

            ActivityLogController activityLog = GameObject.FindObjectOfType<ActivityLogController>();
            if(activityLog != null)
            {
                activityLog.UpdateVaultNotification();
            }

            Dispatcher.TriggerEvent(RewardEvent.Exit);
        }
    }
}
