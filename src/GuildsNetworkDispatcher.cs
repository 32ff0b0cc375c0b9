/*
 * Wraps guild, event and leaderboard calls on GuildService as backend requests that Unity
 * coroutines can drive. Each public method builds a request factory around a lambda or method
 * group, queues it on the shared BackendServiceRequestRepo with a localized waiting message and
 * per-call settings, then steps the private ProcessRequest iterator until it ends. ProcessRequest
 * polls the repo by request id. Once the request completes, it passes either the typed payload to
 * the success callback or the error code to the failure callback. ModifyGuild first obtains an
 * edit-guild token, buying one if needed, and drops that token from the local collection after a
 * successful update.
 */
using PRIDEREN.Guilds;
using PRIDEREN.Model;
using PRIDEREN.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GuildsNetworkDispatcher
{
	/// <summary>
	/// Cached repo reference, read through BackendService and cleared by InvalidateReferences.
	/// </summary>
	private static BackendServiceRequestRepo _backendService;

	/// <summary>
	/// Fetches the repo from ApplicationContextProxy on first use and reuses it afterwards, so a
	/// request id is queued and polled on the same repo instance unless the cache is cleared in
	/// between.
	/// </summary>
	private static BackendServiceRequestRepo BackendService
	{
		get
		{
			if (GuildsNetworkDispatcher._backendService == null)
			{
				GuildsNetworkDispatcher._backendService = ApplicationContextProxy.BackendServiceRequestRepo;
			}
			return GuildsNetworkDispatcher._backendService;
		}
	}

	/// <summary>
	/// Forgets the cached repo so the next BackendService access reads ApplicationContextProxy
	/// again; if the proxy now returns a different repo, coroutines that are still polling will
	/// query it with ids that were queued on the old one.
	/// </summary>
	public static void InvalidateReferences()
	{
		GuildsNetworkDispatcher._backendService = null;
	}

	/// <summary>
	/// Like every iterator method here, nothing is queued until the returned enumerator is first
	/// advanced. The success or failure callback runs in the step where ProcessRequest finishes.
	/// </summary>
	public static IEnumerator CreateGuild(string guildName, bool isPrivate, string iconId, Action<CreateGuildResponse> successCallback = null, Action<int> failureCallback = null)
	{
		// The lambda captures the arguments, and GuildService.CreateGuild runs only when the
		// factory invokes it, not at this line.
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.CreateGuild(guildName, isPrivate, iconId));
		// Codes 406 and 409 go into TreatErrorsAsSuccess, and each method picks its own list.
		// ProcessRequest sees only the repo's resulting success flag and error code.
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Guilds_CreatingGuild"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				406,
				409
			}
		});
		// Steps ProcessRequest by hand and yields null for each step it takes, so this coroutine
		// ends in the same frame as ProcessRequest and the callbacks run inside its last step.
		IEnumerator requestProcessing = ProcessRequest<CreateGuildResponse>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	public static IEnumerator LeaveGuild(int guildId, Action<LeaveGuildResponse> successCallback = null, Action<int> failureCallback = null)
	{
		// The current user's ProfileId string is parsed inside the lambda, so a non-numeric id
		// throws when the factory runs the request, not when LeaveGuild is called.
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.LeaveGuild(guildId, int.Parse(ApplicationContextProxy.UserProfile.ProfileId)));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Guilds_LeavingGuild"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				400,
				401,
				412
			}
		});
		IEnumerator requestProcessing = ProcessRequest<LeaveGuildResponse>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Kicking reuses GuildService.LeaveGuild with the target player's id instead of the current
	/// user's, and reports through the same LeaveGuildResponse type.
	/// </summary>
	public static IEnumerator KickPlayer(int guildId, int playerToKickId, Action<LeaveGuildResponse> successCallback = null, Action<int> failureCallback = null)
	{
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.LeaveGuild(guildId, playerToKickId));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Guilds_KickingPlayer"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				400,
				401
			}
		});
		IEnumerator requestProcessing = ProcessRequest<LeaveGuildResponse>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Uses the same waiting message and error-code list (402, 406, 409) as ModifyGuild, but no
	/// edit token is involved.
	/// </summary>
	public static IEnumerator ModifyGuildLeaderRequest(int guildId, int playerId, Action<ModifyGuildResponse> successCallback = null, Action<int> failureCallback = null)
	{
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.ModifyGuildLeaderRequest(guildId, playerId));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Guilds_Updating"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				402,
				406,
				409
			}
		});
		IEnumerator requestProcessing = ProcessRequest<ModifyGuildResponse>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	public static IEnumerator JoinGuild(int guildId, Action<JoinGuildResponse> successCallback = null, Action<int> failureCallback = null)
	{
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.JoinGuild(guildId));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Guilds_Joining"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				412
			}
		});
		IEnumerator requestProcessing = ProcessRequest<JoinGuildResponse>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Not an iterator itself: it returns the enumerator of the string overload with a null account
	/// id, which takes the parameterless lookup branch.
	/// </summary>
	public static IEnumerator GetPlayerGuild(Action<GetPlayerGuildResponse> successCallback = null, Action<int> failureCallback = null, bool showWaitingPopup = true)
	{
		return GuildsNetworkDispatcher.GetPlayerGuild((string)null, successCallback, failureCallback, showWaitingPopup);
	}

	public static IEnumerator GetPlayerGuild(string sAccountId, Action<GetPlayerGuildResponse> successCallback = null, Action<int> failureCallback = null, bool showWaitingPopup = true)
	{
		IServiceRequestFactory factory;
		// A null or empty id calls the parameterless GuildService.GetPlayerGuildData. Any other id
		// is captured and passed through.
		if (string.IsNullOrEmpty(sAccountId))
		{
			factory = ServiceRequestFactory.CreateFactory(new Func<IEnumerator<IServiceRequestStatus>>(GuildService.GetPlayerGuildData));
		}
		else
		{
			factory = ServiceRequestFactory.CreateFactory(() => GuildService.GetPlayerGuildData(sAccountId));
		}
		// Only the GetPlayerGuild overloads let the caller turn the waiting popup off; every other
		// method here sets it to true.
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Guilds_RetrievingGuildData"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = showWaitingPopup,
			TreatErrorsAsSuccess = new List<int>
			{
				404
			}
		});
		IEnumerator requestProcessing = ProcessRequest<GetPlayerGuildResponse>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	public static IEnumerator GetGuildData(int guildId, Action<GetGuildDataResponse> successCallback = null, Action<int> failureCallback = null)
	{
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.GetGuildData(guildId));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Guilds_RetrievingGuildData"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				404
			}
		});
		IEnumerator requestProcessing = ProcessRequest<GetGuildDataResponse>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	public static IEnumerator GetRandomGuilds(int startIndex, Action<SearchGuildsResponse> successCallback = null, Action<int> failureCallback = null)
	{
		// Uses GuildService.GetGuildsByRandom as a method group, and its settings carry no
		// TreatErrorsAsSuccess list.
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(new Func<IEnumerator<IServiceRequestStatus>>(GuildService.GetGuildsByRandom));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Guilds_Searching"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true
		});
		IEnumerator requestProcessing = ProcessRequest<SearchGuildsResponse>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	public static IEnumerator GetGuildsByName(string name, Action<SearchGuildsResponse> successCallback = null, Action<int> failureCallback = null)
	{
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.GetGuildsByName(name));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Guilds_Searching"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				403,
				409
			}
		});
		IEnumerator requestProcessing = ProcessRequest<SearchGuildsResponse>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	public static IEnumerator GetTopGuilds(int startIndex, bool isFull = false, Action<SearchGuildsResponse> successCallback = null, Action<int> failureCallback = null)
	{
		// Both startIndex and isFull are forwarded to GetGuildsByRank when the factory runs.
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.GetGuildsByRank(startIndex, isFull));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Guilds_Searching"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				403,
				409
			}
		});
		IEnumerator requestProcessing = ProcessRequest<SearchGuildsResponse>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Edits a guild by spending an edit-guild token. The token comes from the local collection
	/// when one exists; otherwise one unit of editTokenProduct is bought for the current
	/// planeswalker first. Each failure on the purchase path logs an error and ends the coroutine
	/// without calling either callback and without queuing the edit.
	/// </summary>
	public static IEnumerator ModifyGuild(Guild modifiedGuild, Product editTokenProduct, Action<ModifyGuildResponse> successCallback = null, Action<int> failureCallback = null)
	{
		string tokenId = ApplicationContextProxy.UserProfile.Collection.GetAnyEditGuildTokenId();
		if (string.IsNullOrEmpty(tokenId))
		{
			// A product is needed only when the collection holds no token.
			if (editTokenProduct == null)
			{
				Debug.LogError("[EditGuildToken] Product is null");
				yield break;
			}
			UserProfile userProfile = ApplicationContextProxy.UserProfile;
			ProductTransactionRepo productTransactionRepo = ApplicationContextProxy.ProductTransactionRepo;
			string transactionId = productTransactionRepo.CreateProductTransaction(editTokenProduct, 1, userProfile.CurrentPlaneswalker.Id);
			// Waits frame by frame until the transaction repo reports the purchase finished,
			// whether it succeeded or not.
			while (!productTransactionRepo.IsProductTransactionCompleted(transactionId))
			{
				yield return null;
			}
			if (!productTransactionRepo.IsProductTransactionSuccessful(transactionId))
			{
				Debug.LogError("[EditGuildToken] Transaction failed : " + transactionId);
				yield break;
			}
			PurchaseResult response = productTransactionRepo.GetProductTransactionPayload<PurchaseResult>(transactionId);
			// A purchase that succeeds but grants no token ids is handled like a failed one.
			if (response.Items.EditGuildTokenIds == null || response.Items.EditGuildTokenIds.Count == 0)
			{
				Debug.LogError("No Guild Token : " + transactionId);
				yield break;
			}
			// Takes the last granted id: with three ids the one at index 2 is used.
			tokenId = response.Items.EditGuildTokenIds[response.Items.EditGuildTokenIds.Count - 1];
		}
		// The lambda reads modifiedGuild's fields and tokenId when the factory runs it, so changes
		// made to modifiedGuild before then are what gets sent.
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.ModifyGuild(modifiedGuild.Id, modifiedGuild.Name, modifiedGuild.IsPrivate, modifiedGuild.IconId, tokenId));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Guilds_Updating"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				402,
				406,
				409
			}
		});
		IEnumerator requestProcessing = ProcessRequest<ModifyGuildResponse>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		// Success is checked again after ProcessRequest, so the token is removed only after the
		// callbacks have run and only when the backend reports success. A failed edit leaves a
		// collection-held token in place.
		if (GuildsNetworkDispatcher.BackendService.IsBackendServiceRequestSuccessful(requestId))
		{
			ApplicationContextProxy.UserProfile.Collection.RemoveEditGuildTokenId(tokenId);
		}
		yield break;
	}

	/// <summary>
	/// The three leaderboard calls and GetUserEvent share one waiting message and the 404 entry.
	/// They differ only in the service method and the payload type.
	/// </summary>
	public static IEnumerator GetGuildGlobalLeaderboard(Action<ServerUserLeaderboard> successCallback = null, Action<int> failureCallback = null)
	{
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(new Func<IEnumerator<IServiceRequestStatus>>(GuildService.GetGuildGlobalLeaderboard));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Service_Leaderboard_GetLeaderboard"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				404
			}
		});
		IEnumerator requestProcessing = ProcessRequest<ServerUserLeaderboard>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	public static IEnumerator GetGuildEventLeaderboard(int eventId, Action<ServerUserLeaderboard> successCallback = null, Action<int> failureCallback = null)
	{
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.GetGuildEventLeaderboard(eventId));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Service_Leaderboard_GetLeaderboard"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				404
			}
		});
		IEnumerator requestProcessing = ProcessRequest<ServerUserLeaderboard>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	public static IEnumerator GetGuildMemberEventLeaderboard(int eventId, Action<ServerUserLeaderboard> successCallback = null, Action<int> failureCallback = null)
	{
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.GetGuildMemberEventLeaderboard(eventId));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Service_Leaderboard_GetLeaderboard"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				404
			}
		});
		IEnumerator requestProcessing = ProcessRequest<ServerUserLeaderboard>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	public static IEnumerator GetUserEvent(int eventId, Action<ServerExtendedUserEvent> successCallback = null, Action<int> failureCallback = null)
	{
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => GuildService.GetUserEvent(eventId));
		int requestId = GuildsNetworkDispatcher.BackendService.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Service_Leaderboard_GetLeaderboard"), factory, new BackendServiceRequestSettings
		{
			AllowCancelOnError = true,
			ShowWaitingPopup = true,
			TreatErrorsAsSuccess = new List<int>
			{
				404
			}
		});
		IEnumerator requestProcessing = ProcessRequest<ServerExtendedUserEvent>(requestId, successCallback, failureCallback);
		while (requestProcessing.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Polls the repo once per frame until the request completes, then reports the outcome once. A
	/// successful request sends its payload as T to successCallback; otherwise the int error code
	/// goes to failureCallback.
	/// </summary>
	private static IEnumerator ProcessRequest<T>(int requestId, Action<T> successCallback, Action<int> failureCallback) where T : class
	{
		while (!GuildsNetworkDispatcher.BackendService.IsBackendServiceRequestCompleted(requestId))
		{
			yield return null;
		}
		if (GuildsNetworkDispatcher.BackendService.IsBackendServiceRequestSuccessful(requestId))
		{
			// A null callback drops the result, though the request itself still ran.
			if (successCallback != null)
			{
				// The payload is fetched only when there is a success callback to receive it.
				successCallback(GuildsNetworkDispatcher.BackendService.GetBackendServiceRequestPayload<T>(requestId));
			}
		}
		else if (failureCallback != null)
		{
			failureCallback(GuildsNetworkDispatcher.BackendService.GetBackendServiceRequestErrorCode(requestId));
		}
		yield break;
	}
}
