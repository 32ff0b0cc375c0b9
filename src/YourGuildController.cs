/*
 * Pages a guild panel between the player's own guild and each joined event that still counts for
 * guild objectives. Index 0 is the guild page and index n shows the n-th filtered event, whose
 * user data is fetched through GuildsNetworkDispatcher and pushed into the view.
 */
using Lorrorio.Localization;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.View;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class YourGuildController : MonoBehaviour
{
	public GuildYourGuildView View;

	private int _currentIndex;

	private GameEvent _event;

	private List<GameEvent> _nonExpiredEvents = new List<GameEvent>();

	public int TotalElements
	{
		get
		{
			// Rebuilds the filtered list on every read, so SetCurrentIndex uses whatever list the
			// latest read produced.
			this._nonExpiredEvents.Clear();
			List<GameEvent> joinedEvents = ApplicationContextProxy.UserProfile.JoinedEvents;
			for (int i = 0; i < joinedEvents.Count; i++)
			{
				GameEvent gameEvent = joinedEvents[i];
				if (!gameEvent.IsFinished() && !gameEvent.IsQuickBattle() && gameEvent.HasGuildObjectives(false))
				{
					this._nonExpiredEvents.Add(gameEvent);
				}
			}
			// The extra 1 is the guild page at index 0.
			return 1 + this._nonExpiredEvents.Count;
		}
	}

	public void Next()
	{
		this.SetCurrentIndex((this._currentIndex + 1) % this.TotalElements);
	}

	public void Previous()
	{
		// Adding TotalElements before subtracting keeps the result non-negative. With 2 events
		// (total 3), Previous from index 0 gives (0 + 3 - 1) % 3 = 2.
		this.SetCurrentIndex((this._currentIndex + this.TotalElements - 1) % this.TotalElements);
	}

	public int CurrentIndex
	{
		get
		{
			return this._currentIndex;
		}
	}

	public void SetCurrentIndex(int index)
	{
		if (index != this._currentIndex)
		{
			this._currentIndex = index;
			// Going back to index 0 leaves _event set, so CurrentEvent still returns the last
			// viewed event.
			if (this._currentIndex == 0)
			{
				this.View.PlayerGuild = this.View.TopController.PlayerGuild;
			}
			else
			{
				// Event page n maps to list slot n - 1.
				int eventIndex = this._currentIndex - 1;
				this._event = this._nonExpiredEvents[eventIndex];
				base.StartCoroutine(this.GetEventInfo(int.Parse(this._event.Id)));
			}
		}
		// Runs even when the index did not change.
		this.View.UpdateView();
	}

	public GameEvent CurrentEvent
	{
		get
		{
			return this._event;
		}
	}

	public IEnumerator GetEventInfo(int eventId)
	{
		// No failure callback is passed, so a failed fetch leaves the view's earlier event data in
		// place.
		IEnumerator request = GuildsNetworkDispatcher.GetUserEvent(eventId, this.OnGetUserEventInfoSuccess, null);
		while (request.MoveNext())
		{
			yield return null;
		}
		yield break;
	}

	private void OnGetUserEventInfoSuccess(ServerExtendedUserEvent userEvent)
	{
		this.View.CurrentUserEvent = userEvent;
		this.View.UpdateView();
	}
}
