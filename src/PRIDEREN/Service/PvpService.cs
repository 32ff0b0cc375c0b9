/*
 * Fetches the server's event list and turns it into GameEvent models. Each server event is matched
 * to a static definition by StaticId; unmatched ones are logged and skipped. Matched models
 * replace the profile's AllEvents, which is sorted by time to next expiration. Event decks whose
 * event id is not in the server list are removed and the decks are persisted. The models are
 * returned as the success payload, with the same iterator polling as other services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Magic.Backend;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace PRIDEREN.Service
{
	public static class PvpService
	{
		public static IEnumerator<IServiceRequestStatus> GetGameEvents()
		{
			var status = ServiceRequestStatus.Active;
			Backend.ServerPromise<ServiceResponseGetEvents> promise = ApplicationContextProxy.Backend.GetGameEvents();
			promise.AddFulfilled((payload) =>
			{
				var serverEvents = payload.EventList;
				var localEvents = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>().GetGameEvents();
		
				List<GameEvent> models = new List<GameEvent>();
				// Cleared inside the success callback, so a failed request leaves the previous
				// events in place.
				ApplicationContextProxy.UserProfile.AllEvents.Clear();

				var currentEventIds = new List<string>(models.Count);
				
				for (int i = 0; i < serverEvents.Count; ++i)
				{
					var serverEvent = serverEvents[i];
					var el = localEvents.Find((ev) => ev.Id == serverEvent.StaticId);

					// Recorded before the lookup, so decks for server events without a static
					// definition are kept.
					currentEventIds.Add(serverEvent.Id.ToString());
					
					if (el == null)
					{
						Debug.LogWarning("Unknown event with id : " + serverEvent.StaticId + " (might be expired)");
						continue;
					}
					GameEvent model = new GameEvent(el, serverEvent);
					models.Add(model);
					ApplicationContextProxy.UserProfile.AllEvents.Add(model);
				}

				ApplicationContextProxy.UserProfile.AllEvents.Sort((l, r) => TimeSpan.Compare(l.GetTimeToNextExpiration(),r.GetTimeToNextExpiration()));
				
				var eventDecks = ApplicationContextProxy.UserProfile.EventDecks;
				if (eventDecks != null)
				{
					var startEventDecks = eventDecks.GetEventsList();
					for (int i = 0; i < startEventDecks.Count; ++i)
					{
						// Deck entries are compared as strings with the server Id's ToString form.
						if (!currentEventIds.Contains(startEventDecks[i]))
						{
							Debug.LogFormat("Removing event {0} from event deck repo", startEventDecks[i]);
							eventDecks.RemoveEvent(startEventDecks[i]);
						}
					}
					ApplicationContextProxy.UserProfile.PersistEventDecks();
                }
				
				status = ServiceRequestStatus.CreateSuccess(models);
			});
			promise.AddFailed((reason) =>
			{
				Debug.LogError(reason);
				status = ServiceRequestStatus.CreateError(reason);
			});
		
					
			// Yields Active until either callback has set a result, then yields that result once
			// more.
			while (status.IsActive)
			{
				yield return status;
			}
			yield return status;
		}		
	}
}
