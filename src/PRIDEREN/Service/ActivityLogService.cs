/*
 * Builds the activity hub feed as an ActivityLog of component-based entities, and a separate feed
 * of purchasable promotion packs. GetActivityLog fetches server messages, registers their
 * components with ComponentManager through UnpackResponse, and may wait for HelpshiftkManager to
 * refresh its message state. It then merges in locally built widgets for events, support messages,
 * static packs and daily rewards, and sorts the result by priority. GetPromotions gathers starter
 * pack and promotion products and turns each authorized, enabled one into a big custom-pack
 * widget. Both methods are coroutine-style enumerators that yield null while nested requests run
 * and end by yielding a success status carrying the log.
 */
using PRIDEREN.Data;
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Service.Generic;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Service
{
	public static class ActivityLogService
	{
		public static IEnumerator<ServiceRequestStatus> GetActivityLog(SystemLanguage language, int startIndex)
		{
			// These empty lists and the blank pack are what UnpackResponse iterates if the profile
			// request does not succeed, so a failed fetch still produces a log of local widgets.
			ActivityLogResponse response = new ActivityLogResponse();
			response.Entries = new List<Entity>();
			response.Messages = new List<ActivityLogMessageData>();
			response.Results = new List<ActivityLogResultData>();
			response.Pack = new ActivityLogCustomPackData();
			response.Dates = new List<ActivityLogDateData>();
			var request = ProfileService.GetMessages();
			// Each step of the nested request is relayed as a null yield, so the caller keeps
			// pumping it frame by frame. Its last Current is read only after it has finished.
			while (request.MoveNext()) {
				yield return null;
			}

			if (request.Current.State == ServiceRequestStatusState.Success) {
				// On success the default response is replaced by the server payload. On any other
				// state the empty response built above is kept.
				response = ((ServiceRequestStatus)request.Current).Payload as ActivityLogResponse;
			}

			ActivityLog activityLog = UnpackResponse(response);
			bool bHelpshift = SingletonBehaviour<HelpshiftkManager>.Instance.IsHelpshiftEnabled();
			// Outside the editor, and only when enabled, the support manager is asked to check for
			// messages and then polled until it has no outstanding requests. This way
			// InsertStaticWidget reads an up-to-date UpdatedRequests count.
			if (!Application.isEditor && bHelpshift) {
				var checkHelpshiftRequests = SingletonBehaviour<HelpshiftkManager>.Instance.CheckForMessages();
				while (checkHelpshiftRequests.MoveNext()) {
					yield return null;
				}

				while (SingletonBehaviour<HelpshiftkManager>.Instance.WaitingForRequests) {
					yield return null;
				}
			}

			InsertStaticWidget(activityLog);
			// Sorting is by ascending Priority, so the support message at -1 comes before the
			// event entries at 0 and the pack entity at 1. List.Sort is not stable, so entries
			// with equal priority may change their relative order.
			activityLog.Entries.Sort((Entity l, Entity r) =>		{
				return l.GetComponent<ActivityLogEntryData>().Priority.CompareTo(r.GetComponent<ActivityLogEntryData>().Priority);
			} );

			yield return ServiceRequestStatus.CreateSuccess(activityLog);
		}

		public static IEnumerator<ServiceRequestStatus> GetPromotions(SystemLanguage language, int startIndex)
		{
			List<Product> productList = new List<Product>();

			// The starter pack is offered only to players who have not bought it, and it goes
			// ahead of the other promotions in the list.
			if (!ApplicationContextProxy.UserProfile.PurchasedStarterPack()) {
				var getStarterPack = NetworkPurchaseService.GetStarterPackProduct();
				while (getStarterPack.MoveNext())
					yield return null;
				Product product = getStarterPack.Current.Payload;
				productList.Add(product);
			}

			// get promotion packs
			var getPromotions = NetworkPurchaseService.GetPromotionProducts();
			while (getPromotions.MoveNext())
				yield return null;
			IEnumerable<Product> promotions = getPromotions.Current.Payload;
			foreach (Product product in promotions)
				productList.Add(product);

			// CreateActivityLogForPromotions finishes in a single step, but the loop still drains
			// it before its Payload is read.
			var promotionsMessage = CreateActivityLogForPromotions(productList);
			while (promotionsMessage.MoveNext())
				yield return null;
			ActivityLog promotionLog = promotionsMessage.Current.Payload;

			yield return ServiceRequestStatus.CreateSuccess(promotionLog);
		}

		/// <summary>
		/// Builds one entity for each product that the profile may purchase and that is enabled.
		/// Other products are skipped, so an empty or fully filtered list yields a log with no
		/// entries.
		/// </summary>
		private static IEnumerator<ServiceRequestStatus<ActivityLog>> CreateActivityLogForPromotions(List<Product> products)
		{
			List<Entity> entities = new List<Entity>();
			foreach (Product product in products) {

				if (!ApplicationContextProxy.UserProfile.IsAuthorizedToPurchase(product.Id))
					continue;

				// The entity is created before the Enabled check, so a disabled product's entity
				// is built but never added to the list.
				Entity singleEntity = new Entity(Guid.NewGuid());
				ActivityLogCustomPackData customPackData = singleEntity.AddComponent<ActivityLogCustomPackData>();
				if (product.Enabled) {
					customPackData.Id = product.Sku;
					customPackData.Title = Localization.GetString(product.Name);
					customPackData.Message = Localization.GetString(product.Description);
					customPackData.Caption = Localization.GetString(product.Caption);
					customPackData.Picture = product.ProductBanner;
					// Only the type of this call to action is set, with no text.
					customPackData.CallToAction1 = new CallToActionData();
					customPackData.CallToAction1.Type = CallToActionType.BuyProduct;
					customPackData.Size = WidgetSize.big;
					customPackData.Category = WidgetCategory.CustomPack;
					customPackData.ProductId = product.Id;
					ActivityLogEntryData eData = singleEntity.AddComponent<ActivityLogEntryData>();
					eData.Priority = 5;

					entities.Add(singleEntity);
				}
			}
			yield return ServiceRequestStatus<ActivityLog>.CreateSuccess(new ActivityLog(entities));
		}

		/// <summary>
		/// Appends locally built widgets to the log. These are entries for joined events with
		/// unclaimed rewards, one shared entity collecting joinable events and story-mode messages,
		/// an optional support-message widget, static messages and daily rewards, and one entity
		/// gathering purchasable upcoming packs.
		/// </summary>
		private static void InsertStaticWidget(ActivityLog activityLog)
		{
			Entity staticWidgets = ApplicationContextProxy.StaticDatabaseLocator.Get<IActivityLogDatabase>().GetStaticActivityLog();
			// modeEvents is a single entity that collects one component per joinable event, plus
			// any story-mode message. It is added to the log even when nothing was attached to it.
			Entity modeEvents = new Entity(Guid.NewGuid());
			ActivityLogEntryData entryModeEvent = modeEvents.AddComponent<ActivityLogEntryData>();
			entryModeEvent.Priority = 0;

            if (ApplicationContextProxy.UserProfile.JoinedEvents != null)
			{
				foreach (GameEvent joinedEvent in ApplicationContextProxy.UserProfile.JoinedEvents)
				{
					// An expired room counts only if the player scored above zero and a reward
					// exists for their rank. This check and the next one are independent, so one
					// event can produce two entries.
					if (joinedEvent.IsRoomExpired && !joinedEvent.IsRewardClaimed && joinedEvent.LeaderboardData != null && joinedEvent.Score > 0 && joinedEvent.GetRewardAtRank(joinedEvent.Rank) != null)
					{
						Entity singleEvent = new Entity(Guid.NewGuid());
						ActivityLogEntryData lData = singleEvent.AddComponent<ActivityLogEntryData>();
						lData.Priority = 0;

						ActivityLogDailyEventExpiredData expiredEventData = singleEvent.AddComponent<ActivityLogDailyEventExpiredData>();
						expiredEventData.LeaderboardRank = joinedEvent.Rank;
						expiredEventData.EventId = joinedEvent.Id;
						activityLog.Entries.Add(singleEvent);
					}

					// Finished events that are not quick battles and have unclaimed rewards get
					// the second kind of expired-event entry, which carries the score as well as
					// the rank.
					if (joinedEvent.IsFinished() && !joinedEvent.IsQuickBattle() && !joinedEvent.IsRewardClaimed)
                    {
						Entity singleEvent = new Entity(Guid.NewGuid());

						ActivityLogEntryData lData = singleEvent.AddComponent<ActivityLogEntryData>();
						lData.Priority = 0;

						ActivityLogDailyEventV2ExpiredData eventData = singleEvent.AddComponent<ActivityLogDailyEventV2ExpiredData>();
						eventData.LeaderboardRank = joinedEvent.Rank;
						eventData.Score = Convert.ToInt32(joinedEvent.Score);
						eventData.EventId = joinedEvent.Id;
						activityLog.Entries.Add(singleEvent);
					}
				}
            }

			if (ApplicationContextProxy.UserProfile.AllEvents != null)
			{
				for (int i = 0; i < ApplicationContextProxy.UserProfile.AllEvents.Count; i++)
				{
					GameEvent gameEvent = ApplicationContextProxy.UserProfile.AllEvents[i];
					if (gameEvent.ShowInActivityLog && gameEvent.IsJoinable())
					{
						// Every to-join component goes onto the same modeEvents entity rather than
						// into separate entries.
						ActivityLogDailyEventToJoinData eData = modeEvents.AddComponent<ActivityLogDailyEventToJoinData>();
						eData.EventId = gameEvent.Id;
					}
				}
			}

			activityLog.Entries.Add(modeEvents);

			// userMessage starts with only its entry data component. Pack components are merged in
			// below, and the entity is kept only if at least one was added.
			Entity userMessage = new Entity(System.Guid.NewGuid());
			ActivityLogEntryData userEntryData = userMessage.AddComponent<ActivityLogEntryData>();
			userEntryData.Priority = 1;
			ActivityLogStaticWidgetsData sWidgets = staticWidgets.GetComponent<ActivityLogStaticWidgetsData>();

			#region Helpshift Request
			var hsRequestState = SingletonBehaviour<HelpshiftkManager>.Instance;
			// A positive count of updated support requests adds a medium message widget at
			// priority -1, which sorting places ahead of entries with a higher priority value.
			if (hsRequestState.UpdatedRequests > 0)
			{
				Entity message = new Entity(System.Guid.NewGuid());
				ActivityLogEntryData entryMessage = message.AddComponent<ActivityLogEntryData>();
				entryMessage.Priority = -1;

				ActivityLogMessageData messageData = message.AddComponent<ActivityLogMessageData>();
				messageData.CallToAction1 = new CallToActionData();
				messageData.CallToAction1.Type = CallToActionType.OpenZendesk;
				messageData.CallToAction1.Text = Localization.GetString("activity_hub_Inbox_Message_Zendesk_Btn");
				messageData.Title = Localization.GetString("activity_hub_Inbox_Message_Zendesk_Title");
				messageData.Message = Localization.GetString("activity_hub_Inbox_Message_Zendesk_Text");
				messageData.Category = WidgetCategory.Message;
				messageData.Size = WidgetSize.medium;
				messageData.Background = "https://game-data.example/messages/support-background";
				activityLog.Entries.Add(message);
			}
			#endregion

			// Each static entry id is resolved to its database entity. That entity may carry any
			// combination of a pack, a message and a daily reward, and each of these is handled
			// separately.
			foreach (var entry in sWidgets.Entries) {
				Entity originalStaticWidget = ApplicationContextProxy.StaticDatabaseLocator.Get<IActivityLogDatabase>().GetActivityLogEntry(entry);
				ActivityLogCustomPackData upComingPackData = originalStaticWidget.GetComponent<ActivityLogCustomPackData>();
				// A pack is merged in only if it names a product the player may buy.
				if (upComingPackData != null && !String.IsNullOrEmpty(upComingPackData.ProductId) && ApplicationContextProxy.UserProfile.IsAuthorizedToPurchase(upComingPackData.ProductId)) {
					userMessage.AddComponent(upComingPackData, true);
				}

				ActivityLogMessageData messageData = originalStaticWidget.GetComponent<ActivityLogMessageData>();
				if (messageData != null) {
					// Story-mode messages are cloned onto the shared modeEvents entity. Any other
					// message adds the static entity itself to the log.
					if (messageData.CallToAction1.Type == CallToActionType.GoToStoryMode) {
						modeEvents.AddComponent(messageData.Clone(), true); // go to story mode widget show up in play event
					} else {
						activityLog.Entries.Add(originalStaticWidget);
					}
				}

				ActivityLogDailyRewardData dailyRewardData = originalStaticWidget.GetComponent<ActivityLogDailyRewardData>();
				if (dailyRewardData != null) {
					activityLog.Entries.Add(originalStaticWidget);
					var rewards = ApplicationContextProxy.StaticDatabaseLocator.Get<IDailyRewardsDatabase>();
					DateTime currentDate = NetworkTime.UtcTime();
					// The calendar is looked up by the current network UTC year and the month
					// minus one, so month 3 is passed as 2.
					List<Entity> currentCalendar = rewards.GetDailyRewards(currentDate.Year, currentDate.Month - 1);
					// The reward data component is filled in place with the ids of that month's
					// calendar entities.
					dailyRewardData.Entries = currentCalendar.Select(e => e.Id).ToList();
				}
			}

			// A count above one means at least one pack was merged in besides the initial entry
			// data.
			if (userMessage.Components.Count > 1)
				activityLog.Entries.Add(userMessage);
		}

		/// <summary>
		/// Registers the server's message, result and entry-data components with ComponentManager,
		/// then copies the server entities into a new log. Any component already registered under
		/// the same id is removed first, so a repeated fetch replaces it rather than duplicating
		/// it.
		/// </summary>
		private static ActivityLog UnpackResponse(ActivityLogResponse response)
		{
			ActivityLog activityLog = new ActivityLog();
			activityLog.Entries = new List<Entity>();
			// register the messages
			foreach (ActivityLogMessageData messageData in response.Messages) {
				if (ComponentManager.Instance.GetComponent(messageData.Id) != null)
					ComponentManager.Instance.RemoveComponent<ActivityLogMessageData>(messageData.Id);

				ComponentManager.Instance.RegisterComponent<ActivityLogMessageData>(messageData);
			}
			// register the results (for bundle rewards)
			foreach (ActivityLogResultData resultData in response.Results) {
				if (ComponentManager.Instance.GetComponent(resultData.Id) != null)
					ComponentManager.Instance.RemoveComponent<ActivityLogResultData>(resultData.Id);

				ComponentManager.Instance.RegisterComponent<ActivityLogResultData>(resultData);
			}

			// build the entries
			if (response.Entries.Count > 0) {
				// Entry data is registered only when the response has entities. With none,
				// EntriesData is ignored and the log is returned empty.
				foreach (ActivityLogEntryData entryData in response.EntriesData) {
					if (ComponentManager.Instance.GetComponent(entryData.Id) != null)
						ComponentManager.Instance.RemoveComponent<ActivityLogEntryData>(entryData.Id);

					ComponentManager.Instance.RegisterComponent<ActivityLogEntryData>(entryData);
				}
				foreach (Entity entity in response.Entries) {
					activityLog.Entries.Add(entity);
				}
			}

			return activityLog;
		}
	}
}
