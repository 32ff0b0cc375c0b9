/*
 * Wraps the backend's event endpoints as coroutines that yield IServiceRequestStatus values. Each
 * method starts a server promise and lets its fulfilled or failed callback replace a local status
 * captured by both lambdas. It yields that status while it is still Active, then yields the final
 * value once more. Successful callbacks also update the user profile: the player profile and
 * inventory, the list of joined events, or the progression and scores of an event in that list.
 * CreateGameEvent and UpdateUserGameEventInfo turn server user-event records into GameEvent
 * progression shared by several of these calls.
 */
using Magic.Backend;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Service
{
    public static class EventService
    {
        public static IEnumerator<IServiceRequestStatus> GetMatch(string eventId, string nodeId)
        {
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            Backend.ServerPromise<ServiceResponseEventMatch> promise = ApplicationContextProxy.Backend.GetMatch(eventId, nodeId);
            promise.AddFulfilled((payload) => 
            {
                // Success carries a null payload when the response has no leaderboard entry set,
                // so callers must check for null rather than for an error.
                status = ServiceRequestStatus.CreateSuccess(payload.__isset.leaderboardEntry == false ? null : payload);
            });
            promise.AddFailed((reason) => 
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });

            // Yields Active once per step until a promise callback runs; the last yield hands the
            // finished status, success or error, to the caller.
            while (status.IsActive == true)
            {
                yield return status;
            }

            yield return status;
        }

		/// <summary>
		/// Assigns the deck to every listed node of the event; on success the profile's models are
		/// rebuilt before Success is reported, so the rebuild has happened by the time the caller
		/// sees it.
		/// </summary>
		public static IEnumerator<IServiceRequestStatus> AssignDeckToNode(Deck deck, string eventId, string[] nodeIds)
		{
			ServiceRequestStatus status = ServiceRequestStatus.Active;

			Backend.ServerPromise promise = ApplicationContextProxy.Backend.AssignDeckToNodes(deck, eventId, nodeIds);
			promise.AddFulfilled((payload) => 
			{
				ApplicationContextProxy.UserProfile.RebuildModels();

				status = ServiceRequestStatus.CreateSuccess(payload);
			});
			promise.AddFailed((reason) => 
			{
				Debug.LogError(reason);
				status = ServiceRequestStatus.CreateError(reason);
			});

			while (status.IsActive == true)
			{
				yield return status;
			}

			yield return status;
		}

        /// <summary>
        /// Abandons the current event encounter, sending the damage taken; like AssignDeckToNode,
        /// it rebuilds the profile's models before reporting success.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> AbandonEventEncounter(int damagesTaken)
        {
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            Backend.ServerPromise promise = ApplicationContextProxy.Backend.AbandonEventEncounter(damagesTaken);
            promise.AddFulfilled((payload) => {
                ApplicationContextProxy.UserProfile.RebuildModels();

                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((reason) => {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });

            while (status.IsActive == true)
            {
                yield return status;
            }

            yield return status;
        }

        /// <summary>
        /// Fetches one user event record and returns it unchanged; unlike JoinEvent and
        /// GetPlayerGameEvents, it does not touch the joined-event list.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> GetUserEvent(string eventId)
        {
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            Backend.ServerPromise<ServerExtendedUserEvent> promise = ApplicationContextProxy.Backend.GetUserEvent(eventId);
            promise.AddFulfilled((payload) => 
            {
                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((reason) => 
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });

            while (status.IsActive == true)
            {
                yield return status;
            }

            yield return status;
        }

        public static IEnumerator<IServiceRequestStatus> EndEvent(string eventId)
        {
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            Backend.ServerPromise<ServiceResponseEndEvent> promise = ApplicationContextProxy.Backend.EndEvent(eventId);
            promise.AddFulfilled((payload) =>
            {
                // Ending an event replaces the profile and inventory with the server's context;
                // the inventory items are first converted from the server format into InfoItems.
                ProfileService.SetProfile(payload.Context.Profile);
                InfoItems items = NetworkSerializationUtilities.ConvertServerItemsToInfoItems(payload.Context.Inventory);
                ProfileService.UpdateInventory(items);

                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((reason) =>
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });

            while (status.IsActive == true)
            {
                yield return status;
            }

            yield return status;
        }

        /// <summary>
        /// Claiming uses the same response type and the same profile and inventory update as
        /// EndEvent.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> ClaimEvent(string eventId)
        {
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            Backend.ServerPromise<ServiceResponseEndEvent> promise = ApplicationContextProxy.Backend.ClaimEvent(eventId);
            promise.AddFulfilled((payload) => 
            {
                ProfileService.SetProfile(payload.Context.Profile);
                InfoItems items = NetworkSerializationUtilities.ConvertServerItemsToInfoItems(payload.Context.Inventory);
                ProfileService.UpdateInventory(items);

                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((reason) => 
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });

            while (status.IsActive == true)
            {
                yield return status;
            }

            yield return status;
        }

        /// <summary>
        /// Finishes an encounter, updates the profile and inventory from the response, then
        /// recomputes the event's ScoreGain from the objective rewards.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> EndEventEncounter(GameStats gameStats, bool bDoNotConsiderPlaneswalker)
		{
			ServiceRequestStatus status = ServiceRequestStatus.Active;

			Backend.ServerPromise<ServiceResponseEndBattle> promise = ApplicationContextProxy.Backend.EndEventEncounter(gameStats, bDoNotConsiderPlaneswalker);
			promise.AddFulfilled((payload) => 
			{
				ProfileService.SetProfile(payload.Context.Profile);
				InfoItems items = NetworkSerializationUtilities.ConvertServerItemsToInfoItems(payload.Context.Inventory);
				ProfileService.UpdateInventory(items);

                // The joined event is matched by the string form of the server's event id.
                // ScoreGain is reset before summing, so it holds only this encounter's gain. Every
                // EventScore reward across all objectives counts: rewards of 10 and 5 in two
                // objectives give a ScoreGain of 15. When no joined event matches, the loop is
                // skipped.
                GameEvent ge = ApplicationContextProxy.UserProfile.JoinedEvents.Find(ev => ev.Id == payload.Context.ExtendedUserEvent.UserEvent.EventId.ToString());
                if (ge != null) ge.ScoreGain = 0;
                for (int i = 0; ge != null && i < payload.Context.ObjectiveRewardLogList.Count; i++)
                {
                    List<RewardLog> scoreRewardLogList = payload.Context.ObjectiveRewardLogList[i].RewardLogList.FindAll(r => r.RewardType == RewardType.EventScore);
                    for (int j = 0; j < scoreRewardLogList.Count; j++)
                    {
                        ge.ScoreGain += scoreRewardLogList[j].Amount;
                    }
                }

				status = ServiceRequestStatus.CreateSuccess(payload);
			});
			promise.AddFailed((reason) =>
			{
				Debug.LogError(reason);
				status = ServiceRequestStatus.CreateError(reason);
			});

			while (status.IsActive == true)
			{
				yield return status;
			}

			yield return status;
		}

        /// <summary>
        /// Starts an encounter. The profile is always replaced, and the inventory is updated only
        /// when the response carries a planeswalker.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> StartEventEncounter(string planeswalkerId, string opponentId, string nodeId, string eventId, string chapterId, bool bDoNotConsiderPlaneswalker) {
			ServiceRequestStatus status = ServiceRequestStatus.Active;

			Backend.ServerPromise<ServiceResponseStartBattle> promise = ApplicationContextProxy.Backend.StartEventEncounter(planeswalkerId, opponentId, nodeId, eventId, chapterId, bDoNotConsiderPlaneswalker);
			promise.AddFulfilled((payload) => 
			{
				ProfileService.SetProfile(payload.Profile);

				if (payload.Planeswalker != null)
				{
					ProfileService.UpdateInventory(payload.Planeswalker);
				}

                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((reason) => 
            {
				Debug.LogError(reason);

                // HTTP 412 is reported with the NetworkError_Event_Expired key in place of the
                // default error; every other failure keeps the server reason.
                if(reason.StatusCode == 412)
                {
                    status = ServiceRequestStatus.CreateError(reason, "NetworkError_Event_Expired");
                }
                else
                {
                    status = ServiceRequestStatus.CreateError(reason);
                }
            });

            while (status.IsActive == true)
            {
                yield return status;
            }

            yield return status;
        }

        /// <summary>
        /// Reloads the whole joined-event list from the server, keeping some values from the
        /// previous entries.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> GetPlayerGameEvents()
		{
			ServiceRequestStatus status = ServiceRequestStatus.Active;

			Backend.ServerPromise<ServerExtendedUserEvents> promise = ApplicationContextProxy.Backend.GetPlayerGameEvents();
			promise.AddFulfilled((payload) =>
			{
                // The old list is copied before clearing so that values not taken from the payload
                // (ScoreGain, RankBeforeEncounter and the bracket-up flag) can be carried over by
                // matching id.
                List<GameEvent> pTmpJoindeEvents = new List<GameEvent>(ApplicationContextProxy.UserProfile.JoinedEvents);
				ApplicationContextProxy.UserProfile.JoinedEvents.Clear();

                if (payload.ExtendedUserEvents != null)
                {
                    for (int i = 0; i < payload.ExtendedUserEvents.Count; ++i)
                    {
                        // Null records and events that CreateGameEvent cannot resolve are dropped,
                        // so the rebuilt list can be shorter than the payload.
                        if (payload.ExtendedUserEvents[i] != null)
                        {
							GameEvent ge = CreateGameEvent(payload.ExtendedUserEvents[i]);
							if (ge != null)
							{
                                GameEvent pOldEvent = pTmpJoindeEvents.Find(ge0 => ge0.Id == ge.Id);
                                if(pOldEvent != null)
                                {
                                    ge.ScoreGain = pOldEvent.ScoreGain;
                                    ge.RankBeforeEncounter = pOldEvent.RankBeforeEncounter;
                                    if (pOldEvent.HasAlreadyShownBracketUp())
                                    {
                                        ge.SetAlreadyShownBracketUp();
                                    }
                                }
                                    
								ApplicationContextProxy.UserProfile.JoinedEvents.Add(ge);
							}
                        }
                    }
                }

				// Success carries no payload; the result is the updated JoinedEvents list.
				status = ServiceRequestStatus.Success;
			});
			promise.AddFailed((reason) =>
			{
				Debug.LogError(reason);
				status = ServiceRequestStatus.CreateError(reason);
			});

			while (status.IsActive == true)
			{
				yield return status;
			}

			yield return status;
		}

		/// <summary>
		/// Builds progression for a server user event and attaches it to the matching GameEvent
		/// from AllEvents, returning that same object. Progression set here is therefore visible
		/// through AllEvents and through any list the object is added to. Returns null when the
		/// record has no UserEvent, and returns null with a logged error when the id is unknown or
		/// has no ServerEvent.
		/// </summary>
		private static GameEvent CreateGameEvent(ServerExtendedUserEvent userEvent)
		{
			if (userEvent.UserEvent != null)
			{
				GameEvent ge = ApplicationContextProxy.UserProfile.AllEvents.Find(ev => ev.Id == userEvent.UserEvent.EventId.ToString());
				ServerEvent serverEvent = ge != null ? ge.ServerEvent : null;
				if (serverEvent == null)
				{
					Debug.LogError("Unknown event with id : " + userEvent.UserEvent.EventId.ToString());
					return null;
				}

				UserGameEventInfo userEventInfo = new UserGameEventInfo();

				// Null lists from the server become empty lists, so consumers can iterate without
				// null checks.
				userEventInfo.Encounters = userEvent.Progression.Encounters == null ? new List<EncounterInfo>() : userEvent.Progression.Encounters;
				userEventInfo.Objectives = userEvent.Progression.Objectives == null ? new List<ObjectiveInfo>() : userEvent.Progression.Objectives;
				userEventInfo.Chapters = userEvent.Progression.Chapters == null ? new List<ChapterInfo>() : userEvent.Progression.Chapters;
				userEventInfo.NumberOfPlayerInRoom = userEvent.Progression.NumberOfPlayerInRoom;

				// Order matters: the Score copied here is overwritten by the leaderboard score
				// below when a leaderboard entry exists.
				UpdateUserGameEventInfo(userEventInfo, userEvent.UserEvent);

				userEventInfo.TotalGuildScore = userEvent.TotalGuildScore;
                // Guild and player ranks are set only when the corresponding leaderboard and its
                // entry are present; otherwise the new info keeps its field defaults.
                if(userEvent.GuildLeaderboard != null && userEvent.GuildLeaderboard.Entry != null)
                {
                    userEventInfo.GuildScore = userEvent.GuildLeaderboard.Entry.Score;
                    userEventInfo.GuildRank = userEvent.GuildLeaderboard.Entry.Rank;
                }
				if (userEvent.Leaderboard != null && userEvent.Leaderboard.Entry != null)
				{
					userEventInfo.Rank = userEvent.Leaderboard.Entry.Rank;
					userEventInfo.Score = userEvent.Leaderboard.Entry.Score;
				}
                  
				ge.SetProgression(userEventInfo);                
                    
				return ge;
			}

			return null;
		}

        /// <summary>
        /// Copies the per-user counters and placement from a server user event onto existing
        /// progression. It is used both when building a new event and when UpdateTeams patches one
        /// in place.
        /// </summary>
        private static void UpdateUserGameEventInfo(UserGameEventInfo userEventInfo, ServerUserEventV2 pUserEvent2)
        {
            userEventInfo.IsRewardClaimed = pUserEvent2.IsRewardClaimed;
            userEventInfo.Loss = pUserEvent2.Loss;
            userEventInfo.Wins = pUserEvent2.Wins;
            userEventInfo.WinStreak = pUserEvent2.WinStreak;
            userEventInfo.Score = pUserEvent2.Score;
            userEventInfo.Tier = pUserEvent2.Tier;
            userEventInfo.Team = pUserEvent2.Team;
        }

		public static IEnumerator<IServiceRequestStatus> JoinEvent(string eventId)
		{
			ServiceRequestStatus status = ServiceRequestStatus.Active;

			Backend.ServerPromise<ServerExtendedUserEvent> promise = ApplicationContextProxy.Backend.JoinEvent(eventId);
			promise.AddFulfilled((payload) =>
			{
				// A null payload is treated as an error even though the request itself succeeded.
				if (payload == null)
				{
					Debug.LogError("Null context returned for event");
					status = ServiceRequestStatus.CreateError("Null context returned for event");
					return;
				}

				GameEvent ge = CreateGameEvent(payload);
				// An unknown event is not added, yet the join still reports Success.
				if (ge != null)
				{
					ApplicationContextProxy.UserProfile.JoinedEvents.Add(ge);
				}

				status = ServiceRequestStatus.Success;
			});
			promise.AddFailed((reason) =>
			{
                // 409 - CONFLICT
                if (reason.StatusCode == 409)
				{
					// A conflict is logged as an already-joined warning and reported as Success;
					// no event is added to JoinedEvents in this case.
					Debug.LogWarning("Event already join : " + eventId);
					status = ServiceRequestStatus.Success;
				}
				else
				{
					Debug.LogError(reason);
					status = ServiceRequestStatus.CreateError(reason);
				}
			});

			while (status.IsActive == true)
			{
				yield return status;
			}

			yield return status;
		}

        /// <summary>
        /// Fetches team scores and stores them on the joined event with this id; the id is compared
        /// as given, without conversion.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> GetScores(string eventId)
		{
			ServiceRequestStatus status = ServiceRequestStatus.Active;

			Backend.ServerPromise<ServiceResponseLeaderboardTeams> promise = ApplicationContextProxy.Backend.GetEventScores(eventId);
			promise.AddFulfilled((payload) => 
			{
				// The payload is returned on success even when it or its Teams is null, in which
				// case no event is updated.
				if (payload != null && payload.Teams != null)
				{
					GameEvent ge = ApplicationContextProxy.UserProfile.JoinedEvents.Find(obj => obj.Id == eventId);
					if (ge != null)
					{
						ge.SetScores(payload);
					}
				}

				status = ServiceRequestStatus.CreateSuccess(payload);
			});
			promise.AddFailed((reason) => 
			{
				Debug.LogError(reason);
				status = ServiceRequestStatus.CreateError(reason);
			});

			while (status.IsActive == true)
			{
				yield return status;
			}

			yield return status;
		}

        /// <summary>
        /// Sends the player's team and opponent list, then patches the matching joined event's
        /// progression in place with the returned user event.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> UpdateTeams(string eventId, int iTeam, List<int> lOpponents)
		{
			ServiceRequestStatus status = ServiceRequestStatus.Active;

			Backend.ServerPromise<ServiceResponseUpdateTeam> promise = ApplicationContextProxy.Backend.UpdateEventTeams(eventId, iTeam, lOpponents);
			promise.AddFulfilled((payload) => 
			{
				if (payload != null && payload.UserEvent != null)
				{
					GameEvent ge = ApplicationContextProxy.UserProfile.JoinedEvents.Find(obj => obj.Id == eventId);
					if (ge != null)
					{
						UpdateUserGameEventInfo(ge.GetProgression(), payload.UserEvent);
					}
				}

				status = ServiceRequestStatus.CreateSuccess(payload);
			});
			promise.AddFailed((reason) => 
			{
				Debug.LogError(reason);
				status = ServiceRequestStatus.CreateError(reason);
			});

			while (status.IsActive == true)
			{
				yield return status;
			}

			yield return status;
		}
	}
}
