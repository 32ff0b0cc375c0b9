/*
 * Loads game events and then auto-joins the player to the ones that qualify. Resolve runs its
 * backend requests one after another through the GenericBackendServiceRequestState
 * sub-presentation: the full game event list, then the player's own events, then one join request
 * per qualifying event. The qualifying check reads
 * ApplicationContextProxy.UserProfile.JoinedEvents only after both fetches have finished.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using Lorrorio.Localization;

public class InitGameEventState : PresentationStateImplementation
{
	[SerializeField] private PresentationHostComponent _genericServiceRequestPresentation;

	public override IEnumerator<FlowExecutionStatus> Resolve ()
	{
		FlowExecutionStatus status = new FlowExecutionStatus ();

		while (true)
		{
			yield return status.SetReady();

			IServiceRequestFactory requestGetAllEventsFactory = ServiceRequestFactory.CreateFactory(() => PvpService.GetGameEvents());
			IEnumerator<Target> runGetAllEvent = RunSubPresentation.Create(_genericServiceRequestPresentation).AddParameter("RequestFactory", requestGetAllEventsFactory).AddParameter("Text", Localization.GetString("GameEvent_GetAllEvents")).AddParameter("DestroyLoadingOnError", true).Run("GenericBackendServiceRequestState");
			yield return status.SetWait(runGetAllEvent);
			// The final Target of the sub-presentation carries the request status under the key
			// "ServiceRequestStatus".
			ServiceRequestStatus serviceAllEventRequestStatus = runGetAllEvent.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
			// A missing payload, or one that is not a List<GameEvent>, is treated as an empty list.
			List<GameEvent> allGameEvents = serviceAllEventRequestStatus.Payload as List<GameEvent> ?? new List<GameEvent>();

			IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(() => EventService.GetPlayerGameEvents());
			// The result of this request is not read here; the state only waits for it to finish.
			IEnumerator<Target> runV2 = RunSubPresentation.Create(_genericServiceRequestPresentation).AddParameter("RequestFactory", requestFactory).AddParameter("Text", Localization.GetString("GameEvent_GetPlayerEvents")).AddParameter("DestroyLoadingOnError", true).Run("GenericBackendServiceRequestState");
			yield return status.SetWait(runV2);

			foreach (var gameEvent in allGameEvents)
			{
				// An event is joined only when it auto-joins, is ongoing, is not a quick battle,
				// and has no Id match in JoinedEvents. For example, an ongoing auto-join event the
				// player has already joined is skipped.
				if (gameEvent.AutoJoin && gameEvent.IsOnGoing() && !ApplicationContextProxy.UserProfile.JoinedEvents.Any(ev => ev.Id == gameEvent.Id)
					&& !gameEvent.IsQuickBattle())
				{
					// The lambda captures the foreach variable, which C# 5 and later gives a fresh
					// copy on each iteration, so each request joins its own event. Joins run one
					// at a time and do not pass DestroyLoadingOnError.
					IServiceRequestFactory requestAutoJoinFactory = ServiceRequestFactory.CreateFactory(() => EventService.JoinEvent(gameEvent.Id));
					IEnumerator<Target> runAutoJoin = RunSubPresentation.Create(_genericServiceRequestPresentation).AddParameter("RequestFactory", requestAutoJoinFactory).AddParameter("Text", Localization.GetString("GameEvent_AutoJoin_Event")).Run("GenericBackendServiceRequestState");
					yield return status.SetWait (runAutoJoin);
				}
			}

			yield return status.SetBreak ();
		}
	}

	/// <summary>
	/// Maps a server event to UserGameEventInfo with Tier set to 0. Each completed objective id
	/// becomes an unlocked ObjectiveInfo, and a null id list leaves Objectives empty.
	/// </summary>
	private UserGameEventInfo ConvertServerEvent(ServerUserEvent userEvent)
	{
		UserGameEventInfo eventInfo = new UserGameEventInfo();
		eventInfo.Loss = userEvent.Loss;
		eventInfo.Wins = userEvent.Wins;
		eventInfo.WinStreak = userEvent.WinStreak;
		eventInfo.Score = userEvent.Score;
		eventInfo.Objectives = new List<ObjectiveInfo>();
		eventInfo.Tier = 0;
		if (userEvent.CompletedObjectivesId != null)
		{
			foreach (string objId in userEvent.CompletedObjectivesId)
			{
				ObjectiveInfo objInfo = new ObjectiveInfo();
				objInfo.Id = objId;
				objInfo.Unlocked = true;
				eventInfo.Objectives.Add(objInfo);
			}
		}
		eventInfo.Rank = userEvent.Rank;
		eventInfo.IsRoomExpired = userEvent.IsRoomExpired;
		eventInfo.IsRewardClaimed = userEvent.IsRewardClaimed;
		eventInfo.EventRewardIndex = userEvent.EventRewardIndex;
		eventInfo.NumberOfPlayerInRoom = userEvent.NumberOfPlayerInRoom;

		return eventInfo;
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition ()
	{
		FlowExecutionStatus status = new FlowExecutionStatus ();

		while (true)
		{
			yield return status.SetReady ();

			RelativeTarget relativeTarget = new RelativeTarget();
			relativeTarget.SetPath (false, Presentation.StatesGuid, ".."); 
			yield return status.SetReturn (relativeTarget);

			yield return status.SetBreak ();
		}
	}
}
