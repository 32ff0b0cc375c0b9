/*
 * Schedules the device's local reminders: daily reward and retention, guild-leader inactivity,
 * planeswalker energy, booster-pack cooldowns and event start, end, refill and phase-one
 * deadlines. Each reminder goes through PostNotification, which cancels any pending notification
 * with the same id before posting, so recomputing a reminder replaces it rather than duplicating
 * it. Ids are a NotificationSchedules base value plus an offset such as a list index or event id.
 * Initialize clears everything and then posts all reminders. After Initialize, the pause and quit
 * hooks rebuild subsets of them, and the planeswalker reminder is also rebuilt whenever the
 * profile models are rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using Lorrorio.LocalNotifications;
using Lorrorio.Localization;
using Magic.Backend;
using PRIDEREN.Data;
using PRIDEREN.Guilds;
using PRIDEREN.Model;
using PRIDEREN.Service.Generic;
using Newtonsoft.Json;
using Solmevio.Utils;
using UnityEngine;

namespace PRIDEREN.Service
{
	/// <summary>
	/// It manages all the notifications for the player's device
	/// </summary>
	public class LocalNotificationManager : SingletonBehaviour<LocalNotificationManager>
	{
		#region constatns

		/// <summary>
		/// Minimum spacing, 10800 seconds, between two posted event-start, event-end or phase-one
		/// reminders of the same kind.
		/// </summary>
		private readonly double kEventNotificationInterval = 3.0 * 60.0 * 60.0;//In seconds

		#endregion

		#region Fields

		/// <summary>
		/// Set only at the end of Initialize; until then OnApplicationPause and OnApplicationQuit
		/// return without touching notifications.
		/// </summary>
		private bool _isInit = false;

		#endregion
		
		#region public methods

		/// <summary>
		/// Initializing LocalNotificationManager
		/// </summary>
		public void Initialize()
		{
			//Clear all notification first
			CancelAllNotifications();

			//Postretention type notifications
			PostRetentionNotifications();

			//Recalculate Timers
			RecalculatePlaneswalkerTimer();
			// The clearing must come first, or it would remove the reminders posted here; the
			// booster timer runs as a coroutine because it has to wait for a network request.
			RecalculateEventsTimer();
			StartCoroutine(RecalculateBoosterPackTimer());

			// Rebuilding the profile models re-runs the energy reminder, so healing or damage
			// changes reschedule it without waiting for a pause.
			ApplicationContextProxy.UserProfileEventDispatcher
				.AddListener(Events.UserProfileEvents.RebuildModels, RecalculatePlaneswalkerTimer);

			_isInit = true;
		}

		#endregion

		#region Methods related to scheeduling

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <returns>The identifier.</returns>
		/// <param name="eBaseValue">Base notification value.</param>
		/// <param name="iId">Identifier.</param>
		/// <param name="iMax">Modulo max value used to ensure differents id.</param>
		public static int GetId(NotificationSchedules eBaseValue, int iId, int iMax)
		{
			// Result is base plus iId modulo iMax; with iMax 1000 and iId 1234 the offset is 234,
			// so ids 234 and 1234 share a slot, and a negative iId gives an offset below the base.
			int iResult = (int)eBaseValue;
			iId = iId % iMax;
			iResult += iId;
			return iResult;
		}

		/// <summary>
		/// Delay is in seconds; when argument is given it is formatted into the localized message's
		/// placeholders with string.Format, otherwise the localized message is used as is.
		/// </summary>
		public void PostNotification(int id, int typeId, string titleKey, string messsageKey, double delay, string tag, object argument = null)
		{
			Notification pushNotification = new Notification();
			pushNotification.Id = id;
			pushNotification.Title = Localization.GetString(titleKey);

			// Zero interval: each reminder fires once and is not repeated.
			pushNotification.RepeatInterval = 0;
			pushNotification.TypeId = typeId;
			
			if(argument == null)
				pushNotification.Message = Localization.GetString(messsageKey);
			else
				pushNotification.Message = string.Format(Localization.GetString(messsageKey), argument);
			pushNotification.Tag = tag;
			pushNotification.Delay = delay;

			// Cancelling the same id first makes reposting a reminder replace the earlier one.
			NotificationService.Instance.Cancel(id);
			NotificationService.Instance.Post(pushNotification);
		}

		/// <summary>
		/// It's generating all the retention type notifications like : Daily Login or 3-7-14-30 days retention
		/// </summary>
		/// <returns></returns>
		void PostRetentionNotifications()
		{
			// Daily reward fires at the next 08:00 local time: at 07:30 the delay is 1800 s
			// (today), at 09:00 it is 82800 s (tomorrow).
			double delay = 0;

			DateTime currentTs = DateTime.Now;
			var dateNow = currentTs.Date;

			// Retention reminders are anchored to 19:00 local today, so the first fires three days
			// later at 19:00 whatever the current hour.
			DateTime typeDt = dateNow.AddHours(19);	//Schedule in 19h

			if (currentTs.Hour < 8)
			{
				//Schedule today
				delay = (dateNow.AddHours(8) - currentTs).TotalSeconds;
			}
			else
			{
				//Schedule for tomorrow
				delay = (dateNow.AddHours(8).AddDays(1) - currentTs).TotalSeconds;
			}

			// Type ids used here: 1 for energy, 2 for reward and booster, 3 for retention and
			// event reminders.
			PostNotification((int)NotificationSchedules.Reward, 2, "Notification_Daily_Title", "Notification_Daily_Desc", delay, "reward");

			PostNotification((int)NotificationSchedules.Retention_1, 3, "Notification_Retention_72H_Title", "Notification_Retention_72H_Desc", (typeDt.AddDays(3) - currentTs).TotalSeconds, "retention");
			PostNotification((int)NotificationSchedules.Retention_2, 3, "Notification_Retention_144H_Title", "Notification_Retention_144H_Desc", (typeDt.AddDays(6) - currentTs).TotalSeconds, "retention");
			PostNotification((int)NotificationSchedules.Retention_3, 3, "Notification_Retention_336H_Title", "Notification_Retention_336H_Desc", (typeDt.AddDays(14) - currentTs).TotalSeconds, "retention");
			PostNotification((int)NotificationSchedules.Retention_4, 3, "Notification_Retention_720H_Title", "Notification_Retention_720H_Desc", (typeDt.AddDays(30) - currentTs).TotalSeconds, "retention");

			// 日本ローカライズ版 パーティ機能 ギルドリーダー向け 放置通知
			PostGuildRetentionNotifications();
		}

		/// <summary>
		/// Posts inactivity reminders only for a guild leader: the ProfileId must parse as an int
		/// and match a member with the leader role, and each entry in the configuration's string
		/// list is turned into a delay by StringTimeToSeconds. Entry i gets id GuildLeaderRetention
		/// + i.
		/// </summary>
		void PostGuildRetentionNotifications()
		{
			var isPosted = false;

			var userProfile = ApplicationContextProxy.UserProfile;
			if (userProfile.PlayerGuild != null)
			{
				int playerId;
				if (int.TryParse(userProfile.ProfileId, out playerId))
				{
					var member = userProfile.PlayerGuild.Members.Find(obj => obj.Id == playerId);
					if (member != null && member.Role == GuildRole.leader)
					{
						var configDb = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
						if (configDb != null)
						{
							var configEntity = configDb.GetConfiguration("guild_leader_inactive_push_notification");
							if (configEntity != null)
							{
								var stringListData = configEntity.GetComponent<StringListData>();
								if (stringListData != null)
								{
									var values = stringListData.Values;
									for (var i = 0; i < values.Count; i++)
									{
										// Set inside the loop, so an empty configured list counts
										// as nothing posted and leads to the cleanup below.
										isPosted = true;

										var value = values[i];
										var delay = RenrenorGeneralUtility.StringTimeToSeconds(value);

										var notificationId = (int)NotificationSchedules.GuildLeaderRetention;
										notificationId += i;
										PostNotification(notificationId, 3, "Notification_Retention_GuildLeader_Title", "Notification_Retention_GuildLeader_Desc", delay, "retention");
									}
								}
							}
						}
					}
				}
			}

			// When nothing was posted, ids GuildLeaderRetention through GuildLeaderRetention + 9
			// are cancelled, removing reminders left from an earlier run as leader.
			if (!isPosted)
			{
				var notificationId = (int)NotificationSchedules.GuildLeaderRetention;
				var count = 10;
				for (var i = 0; i < count; ++i)
				{
					var id = notificationId + i;
					NotificationService.Instance.Cancel(id);
				}
			}
		}

		/// <summary>
		/// Recalculates the planeswalker timer.
		/// </summary>
		void RecalculatePlaneswalkerTimer()
		{
			// Before that tutorial is completed, no energy reminder is scheduled.
			if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials)
			{
				return;
			}

			if (ApplicationContextProxy.UserProfile == null || !ApplicationContextProxy.UserProfile.ValidInfo ||
				ApplicationContextProxy.UserProfile.Collection == null || ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(false, false, false, true) == null ||
				ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(false, false, false, true).Count < 1)
			{
				Debug.LogWarning("[LocalNotification] : Some element was null while trying to recalculate the planeswalker timer");
				return;
			}

			// The delay is the longest replenish time among planeswalkers below half health; one
			// at 40/100 counts, one at 60/100 contributes 0.
			var pws = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(false, false, false, true);
			long timeRemaining = 0;
			foreach (var pw in pws)
			{
				// The cast to float keeps the ratio fractional; integer division would give 0 for
				// any HP below max.
				long pwHpTime = (pw != null && pw.CurrentHp/(float)pw.MaxHp < 0.5f) ? pw.CalculateTimeUntilHealthReplenished() : 0;
				if (timeRemaining < pwHpTime)
				{
					timeRemaining = pwHpTime;
				}
			}

			// Zero means no planeswalker is below half health, so nothing is posted.
			if (timeRemaining != 0)
			{
				// The time is divided as a long, truncating before conversion: 90500 ms gives 90
				// s.
				double delay = (timeRemaining) / 1000;//Here we need seconds
				PostNotification((int)NotificationSchedules.Energy, 1, "Notification_Energy_Title", "Notification_Energy_Desc", delay, "energy");
			}
		}

		/// <summary>
		/// Recalculates the booster pack timer.
		/// </summary>
		/// <returns></returns>
		public IEnumerator RecalculateBoosterPackTimer()
		{
			var request = NetworkPurchaseService.GetBoxProducts();
			// The request is run to completion first; its last yielded value then carries the
			// product list.
			yield return StartCoroutine(request);

			var boxProducts = request.Current.Payload;
			var products = boxProducts.ToList();
			for (int i = 0; i < products.Count; i++)
			{
				if (products[i].Timer > 0)
				{
					var purchaseHistory = ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases.Find(history => history.Id == products[i].Id);
					if (purchaseHistory != null)
					{
						// Seconds since the Unix epoch, taken from network time rather than the
						// device clock.
						double utcTime = NetworkTime.UtcTime().Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
						// LastPurchaseTime is in milliseconds and Timer in seconds: purchase at
						// 1,000,000,000 ms with Timer 3600 gives 1,003,600 s; at 1,002,000 s the
						// delay is 1600 s.
						long timer = (purchaseHistory.LastPurchaseTime / 1000) + (products[i].Timer);

						if (utcTime < timer)
						{
							// Offset is the product's index in the returned list, so ids depend on
							// the server's order.
							PostNotification((int)NotificationSchedules.Booster_Timer + i, 2, "Notification_Booster_Timer_Title", "Notification_Booster_Timer_Desc", timer - utcTime, "booster");
						}
					}
				}
			}
		}

		/// <summary>
		/// Recalculates the events timer.
		/// </summary>
		public void RecalculateEventsTimer()
		{
			//Get all the joined events
			var events = new List<GameEvent>(ApplicationContextProxy.UserProfile.JoinedEvents);

			// Events are sorted into buckets first, then each bucket is scheduled with its own
			// rule below.
			var notStartedEvents = new List<GameEvent>();
			var finalHoursEvents = new List<GameEvent>();
			var eventPointsFull = new List<GameEvent>();
			var eventReachedSkillCutoff = new List<GameEvent>();
			var eventPhase1LimitReached = new List<GameEvent>();
			var eventKeyValueRefillHour = new Dictionary<GameEvent, long>();
			// Compared with ExtraDate1 as is, while the scheduling below divides event dates by
			// 1000 to get seconds.
			var now = NetworkTime.UtcTimestamp();

			for (int i = 0; i < events.Count; i++)
			{
				var gameEvent = events[i];
				if (!gameEvent.IsStarted())
				{
					//Schedule event start notification if players doesn't follow the tutorial
					notStartedEvents.Add(gameEvent);
					// A not-started event only gets a start reminder; end, refill and phase checks
					// are skipped for it.
					continue;
				}

				if (gameEvent.IsFinished())
				{
					continue;
				}

				//If player didn't reach goal for final hours event
				if (gameEvent.DisplayData.EventEnd == EventEndType.Time)
				{
					// End reminders are only for time-ended events that have competition or guild
					// competition objectives.
					if (gameEvent.GetCompetitionObjectives().Count > 0 || gameEvent.GetGuildCompetitionObjectives().Count > 0)
					{
						finalHoursEvents.Add(gameEvent);
					}
				}

				// Fight capacity is summed over nodes and point chapters; lastRefill becomes the
				// latest LastRefillTimestamp plus refill time among them.
				var nodes = gameEvent.FightingNodes;
				var totalFight = 0;
				var totalFightLeft = 0;
				long lastRefill = 0;
				for (int j = 0; j < nodes.Count; j++)
				{
					totalFight += nodes[j].FightMax;
					totalFightLeft += nodes[j].FightLeft;
					var nodeRefill = nodes[j].LastRefillTimestamp + nodes[j].NodeRefillTime;
					if (lastRefill == 0 || lastRefill < nodeRefill)
					{
						lastRefill = nodeRefill;
					}
				}

				var chapters = gameEvent.Chapters;
				for (int j = 0; j < chapters.Count; j++)
				{
					// Chapters without points add nothing to the totals or refill time.
					if (!chapters[j].HasPoints)
					{
						continue;
					}
					totalFight += chapters[j].PointMax;
					totalFightLeft += chapters[j].FightLeft;
					var chapterRefill = chapters[j].LastRefillTimestamp + chapters[j].RefillTime;
					if (lastRefill == 0 || lastRefill < chapterRefill)
					{
						lastRefill = chapterRefill;
					}
				}

				//Schedule event full notification
				if (lastRefill > 0
				    && lastRefill < gameEvent.EndDate
				    && totalFight > 0
				    && (float) totalFightLeft / (float) totalFight < 0.5)
				{
					// Chosen when less than half the capacity remains and the refill lands before
					// the event ends: 3 of 10 left (0.3) qualifies, 5 of 10 does not.
					eventPointsFull.Add(gameEvent);
					eventKeyValueRefillHour.Add(gameEvent, lastRefill);
				}

				// Phase-one reminder needs a message key and an ExtraDate1 still in the future.
				if(!string.IsNullOrEmpty(gameEvent.NotificationPhase1) && now < gameEvent.ExtraDate1)
				{
					eventPhase1LimitReached.Add(gameEvent);
				}
			}

			// Event dates below are divided by 1000 to compare with this value in seconds.
			double utcTime = NetworkTime.UtcTime().Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

			//For each not started event generate a notification for start event (if already don't exist one at 3h around start time event)
			if (notStartedEvents.Count > 0)
			{
				// Sorting by start lets the spacing check compare neighbours: starts at T, T+2h
				// and T+4h post T and T+4h, since 7200 s is under the interval. prevTime begins at
				// 0, so the first future event always posts, and only posted events move it.
				notStartedEvents.Sort((x, y) => x.StartDate.CompareTo(y.StartDate));	//Sort events to normalize notification post
				var prevTime = 0.0;
				for (int i = 0; i < notStartedEvents.Count; i++)
				{
					var ts = notStartedEvents[i].StartDate / 1000;
					if (utcTime < ts && ts - prevTime >= kEventNotificationInterval)
					{
						// Event name is passed as the message format argument; the id uses RawId
						// modulo 1000.
						PostNotification(GetId(NotificationSchedules.EventStart, notStartedEvents[i].RawId, 1000), 3, "Notification_Event_Start_Title", "Notification_Event_Start_Desc", ts - utcTime, "event", Localization.GetString(notStartedEvents[i].Name));
						prevTime = ts;
					}
				}
			}

			//For each event with final hour rule generate a notification for end event (if already don't exist one at 3h around start event)
			if (finalHoursEvents.Count > 0)
			{
				finalHoursEvents.Sort((x, y) => x.EndDate.CompareTo(y.EndDate));	//Sort events to normalize notification post
				var prevTime = 0.0;
				for (int i = 0; i < finalHoursEvents.Count; i++)
				{
					var ts = finalHoursEvents[i].EndDate / 1000;
					if (utcTime < ts && ts - prevTime >= kEventNotificationInterval)
					{
						PostNotification(GetId(NotificationSchedules.EventEnd, finalHoursEvents[i].RawId, 1000), 3, "Notification_Event_End_Title", "Notification_Event_End_Desc", ts - utcTime, "event", Localization.GetString(finalHoursEvents[i].Name));
						prevTime = ts;
					}
				}
			}

			// Refill reminders have no spacing rule and use RawId directly as the offset, without
			// a modulo.
			if (eventPointsFull.Count > 0)
			{
				for (int i = 0; i < eventPointsFull.Count; i++)
				{
					var ts = eventKeyValueRefillHour[eventPointsFull[i]] / 1000;
					if (utcTime < ts)
					{
						PostNotification((int)NotificationSchedules.EventFull + eventPointsFull[i].RawId, 3, "Notification_Event_Full_Title", "Notification_Event_Full_Desc", ts - utcTime, "event", Localization.GetString(eventPointsFull[i].Name));
					}
				}
			}

			if(eventPhase1LimitReached.Count > 0)
			{
				// Same spacing rule as start reminders, but the message key comes from the event's
				// NotificationPhase1.
				eventPhase1LimitReached.Sort((x, y) => x.ExtraDate1.CompareTo(y.ExtraDate1));    //Sort events to normalize notification post
 				var prevTime = 0.0;
				for (int i = 0; i < eventPhase1LimitReached.Count; i++)
				{
					GameEvent e = eventPhase1LimitReached[i];
					var ts = e.ExtraDate1 / 1000;
					if (utcTime < ts && ts - prevTime >= kEventNotificationInterval)
					{
						PostNotification(GetId(NotificationSchedules.EventStartPhase1, e.RawId, 1000), 3, "Notification_Event_End_Title", e.NotificationPhase1, ts - utcTime, "event", Localization.GetString(e.Name));
						prevTime = ts;
					}
				}
			}
		}

		/// <summary>
		/// Posts a reminder 5 seconds out when the daily reward has not been claimed since today's
		/// UTC midnight.
		/// </summary>
		void CheckForgottenReward()
		{
			var noww = NetworkTime.UtcTime();
			var last_midnight = noww.Date;
			// The cutoff is the UTC midnight that began today, in milliseconds. A claim after
			// it counts as today's.
			var last_midnightUTCTimestamp = (long)last_midnight.Subtract(new DateTime(1970, 1, 1)).TotalSeconds*1000;

			// Strictly greater: a claim stamped exactly at midnight counts as not claimed today.
			var hadReward = ApplicationContextProxy.UserProfile.DailyRewardLastClaimed > last_midnightUTCTimestamp;

			if (hadReward == false)
			{
				//Schedule forgot reward notification for daily rewards
				PostNotification((int)NotificationSchedules.DailyRewardForgotten, 2, "Notification_Reward_Forgotten_Title", "Notification_Reward_Forgotten_Desc", 5, "reward", Localization.GetString("Daily_reward"));
			}
		}

		/// <summary>
		/// A pending subscription message triggers a reminder 86400 s (one day) later.
		/// </summary>
		void CheckForgottenVIPReward()
		{
			var profile = ApplicationContextProxy.UserProfile;
			var vipReward = profile.HasMessageType(MessageType.Vip);
			if (vipReward)
			{
				// 購読ロイヤリティで受け取っていないものがあるか
				PostNotification((int)NotificationSchedules.VIPRewardForgotten, 2, "Subscription_Push_NotClaimed", "Subscription_Push_NotClaimed", 24 * 60 * 60, "reward");
			}
		}

		/// <summary>
		/// Inactive subscriptions get nothing. Auto-renewing ones in the renew-wait period get a
		/// reminder in 5 s when today's local day of month equals the start day. Others get a
		/// reminder three days before expiry: 5 days 2 hours remaining gives 180000 s, but 3 days
		/// 20 hours remaining (Days is 3) falls back to the full remaining time.
		/// </summary>
		void CheckVIPPeriodIsAutoRenew()
		{
			var profile = ApplicationContextProxy.UserProfile;
			var vip = profile.Vip;
			if (vip.IsActive() == false)
			{
				return;
			}

			if (vip.IsAutoRenew())
			{
				// check 自動延長中
				
				// check 継続確認通知が必要な期間中か？
				if (vip.IsInRenewWaitPeriod())
				{
					// check 確認通知の表示は購読開始日から１ヶ月後の当日に判定
					var startDateTime = vip.GetStartAt();
					DateTime nowDateTime = DateTime.Now;
					if (nowDateTime.Day == startDateTime.Day)
					{
						// 購読開始から３０日目が継続確認期間であることの通知
						PostNotification((int)NotificationSchedules.NewVIPPeriodStarted, 3, "Subscription_Push_RenewConfirm", "Subscription_Push_RenewConfirm", 5, "retention");
					}
				}
			}
			else
			{
				// check 自動延長ではない
				
				// check 購読期限３日前で通知する
				TimeSpan timeSpan = TimeSpan.FromSeconds(vip.GetRemainingTime());
				if (timeSpan.Days > 3)
				{
					TimeSpan waitSpan = timeSpan.Subtract(TimeSpan.FromDays(3));
					PostNotification((int)NotificationSchedules.VIPIsNotAutoRenew, 3, "Subscription_Push_RenewOff", "Subscription_Push_RenewOff", waitSpan.TotalSeconds, "retention");
				}
				else
				{
					// check 残り３日で通知
					PostNotification((int)NotificationSchedules.VIPIsNotAutoRenew, 3, "Subscription_Push_RenewOff", "Subscription_Push_RenewOff", vip.GetRemainingTime(), "retention");
				}
			}
		}

		/// <summary>
		/// Cancels all notifications.
		/// </summary>
		void CancelAllNotifications()
		{
			NotificationService.Instance.CancelAll();
			NotificationService.Instance.ClearAll();
		}
		#endregion



		#region  whitelist pause/quit input

		/// <summary>
		/// Unity passes true when the app goes to the background and false on resume; on pause the
		/// energy and event reminders are rebuilt from current state.
		/// </summary>
		void OnApplicationPause(bool pauseStatus)
		{
			if (!_isInit)
			{
				return;
			}

			if (!pauseStatus)
			{
				// On resume everything is cleared and the retention and booster reminders are posted
				// again. The other timer reminders are rebuilt when the game pauses.
				CancelAllNotifications();
				PostRetentionNotifications();
				StartCoroutine(RecalculateBoosterPackTimer());
			}
			else
			{
				RecalculatePlaneswalkerTimer();
				RecalculateEventsTimer();
			}
			
			// The Android service gets the pause state after rescheduling, and only if it is an
			// AndroidNotificationService.
			if (Application.platform == RuntimePlatform.Android)
			{
				var service = NotificationService.Instance as AndroidNotificationService;
				if (service != null)
				{
					service.OnApplicationPause(pauseStatus);
				}
			}
		}
		
		/// <summary>
		/// Forgotten-reward and subscription reminders are scheduled only here, on quit, after the
		/// timers are rebuilt.
		/// </summary>
		void OnApplicationQuit()
		{
   
            if (!_isInit)
			{
				return;
			}

			RecalculatePlaneswalkerTimer();
			RecalculateEventsTimer();
			
			CheckForgottenReward();
			CheckVIPPeriodIsAutoRenew();
			CheckForgottenVIPReward();
		}

		#endregion
	}
}
