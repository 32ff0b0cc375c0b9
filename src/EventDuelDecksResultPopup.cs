/*
 * Fills an end-of-event popup. SetEventResult takes the highest-scoring team from the leaderboard,
 * finds that team's display data among the event's team ids, and sets the status text, team name,
 * art, border color, background and claim button. The status text and button label depend on
 * whether the player belongs to a team. Image loads are kept as requests that the next
 * SetEventResult or OnDisable clears. OnDisable also removes the claim listeners that
 * SetEventResult adds.
 */
using System.Collections.Generic;
using PRIDEREN;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class EventDuelDecksResultPopup : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI m_pTitle;

	[SerializeField]
	private RawImage m_pEventBackgroundRawImage;
	[SerializeField]
	private TextMeshProUGUI m_pEventStatusText;

	[SerializeField]
	private TextMeshProUGUI m_pTeamNameText;
	[SerializeField]
	private Image m_pPlaneswalkerBorderImage;
	[SerializeField]
	private RawImage m_pPlaneswalkerRawImage;
	[SerializeField]
	private Button m_pClaimButton;
	[SerializeField]
	private TextMeshProUGUI m_pClaimButtonText;
	[SerializeField]
	private TextMeshProUGUI m_pNoTeamText;

	[SerializeField]
	private GameObject m_pPlaneswalkerIcon;

	private ArtManager.Texture2DRequest m_pPlaneswalkerRawImageRequest;
	private ArtManager.Texture2DRequest m_pBackgroundRawImageRequest;

	public void SetEventResult(GameEvent pGameEvent, PRIDEREN.Data.IGameEventDatabase pGameEventDB, List<LeaderboardTeamItem> lTeamResults, UnityAction pInvokeOnPressClaimButton)
	{
		// This drops the previous call's image requests before new ones are stored in the same
		// fields.
		CancelImageRequests();

		int nWinningTeam = GetWinningTeam(lTeamResults);
		int nPlayerTeam = pGameEvent.GetTeam();
		// A team number of 0 or below counts as not being in any team.
		bool bIsPlayerInEvent = nPlayerTeam > 0;

		if(m_pTitle != null)
		{
			m_pTitle.text = string.Format(Lorrorio.Localization.Localization.GetString("Event_IsOver_Title"), Lorrorio.Localization.Localization.GetString(pGameEvent.Name));
		}

		// GetWinningTeam returns 0 for a null or empty list. In that case only the title changes,
		// and the claim button gets no listener.
		if(nWinningTeam > 0)
		{
			bool bPlayerWon = nWinningTeam == nPlayerTeam;

			GameEventData gameEventData = pGameEvent.Data;
			PRIDEREN.Data.TeamDisplayData pWinningTeamData = null;
			// The first team id whose display data carries the winning number is used, and ids
			// with no data are skipped. If none matches, status, name, art and border keep their
			// old contents, but the background and button are still set.
			foreach(string sTeamID in gameEventData.Teams)
			{
				PRIDEREN.Data.TeamDisplayData pTeamData = pGameEventDB.GetGameEventTeam(sTeamID);
				if(pTeamData != null)
				{
					if(pTeamData.TeamNumber == nWinningTeam)
					{
						pWinningTeamData = pTeamData;
						break;
					}
				}
			}

			if(pWinningTeamData != null)
			{
				if(m_pEventStatusText != null)
				{
					// bPlayerWon can only be true for a player in a team. The winning number is
					// above 0 here, and a player without a team has a number of 0 or below.
					if(bPlayerWon)
					{
						m_pEventStatusText.text = Lorrorio.Localization.Localization.GetString("DUEL_DECKS_PLAYER_WON");
					}
					else if(bIsPlayerInEvent)
					{
						m_pEventStatusText.text = Lorrorio.Localization.Localization.GetString("DUEL_DECKS_PLAYER_LOST");
					}
					else
					{
						m_pEventStatusText.text = Lorrorio.Localization.Localization.GetString("DUEL_DECKS_PLAYER_WITHOUT_TEAM");
					}
				}

				if(m_pTeamNameText != null)
				{
					m_pTeamNameText.text = Lorrorio.Localization.Localization.GetString(pWinningTeamData.NameLocalizationKey);
				}

				if(m_pPlaneswalkerRawImage != null)
				{
					m_pPlaneswalkerRawImageRequest = ArtManager.RequestRawImageSprite(pWinningTeamData.ResultArtId, m_pPlaneswalkerRawImage, pWinningTeamData.ResultBundleName);
				}

				if(m_pPlaneswalkerBorderImage != null)
				{
					Color pColor = pWinningTeamData.TeamColor.ToColor();
					m_pPlaneswalkerBorderImage.color = pColor;
				}
			}

			if(m_pEventBackgroundRawImage != null)
			{
				// The load path is the background sub-path constant followed by the event's small
				// background name.
				m_pBackgroundRawImageRequest = ArtManager.RequestRawImageSprite(pGameEvent.BackgroundSmall, m_pEventBackgroundRawImage, Constants.kBackgroundSubPath + pGameEvent.BackgroundSmall);
			}

			if(m_pClaimButton != null && m_pClaimButton.onClick != null)
			{
				// AddListener appends, so listeners from repeated calls stay in place until
				// OnDisable removes them all.
				m_pClaimButton.onClick.AddListener(pInvokeOnPressClaimButton);
			}

			if(m_pClaimButtonText != null)
			{
				if(bIsPlayerInEvent)
				{
					m_pClaimButtonText.text = Lorrorio.Localization.Localization.GetString("Event_Button_ClaimReward");
				}
				else
				{
					m_pClaimButtonText.text = Lorrorio.Localization.Localization.GetString("General_Continue");
				}
			}

			// Both objects are toggled only when both are assigned. The planeswalker icon shows
			// for a player in a team, and the no-team text shows otherwise.
			if(m_pPlaneswalkerIcon != null && m_pNoTeamText != null)
			{
				m_pPlaneswalkerIcon.gameObject.SetActive(bIsPlayerInEvent);
				m_pNoTeamText.gameObject.SetActive(!bIsPlayerInEvent);
			}
		}
	}

	/// <summary>
	/// Scans for the highest score, and the strict comparison keeps the earliest team on a tie. For
	/// example, scores 10 for team 1, 25 for team 2 and 25 for team 3 give team 2. Starting from
	/// int.MinValue lets any real score win the first comparison.
	/// </summary>
	private int GetWinningTeam(List<LeaderboardTeamItem> lTeamResults)
	{
		int nWinningTeam = 0;
		double fWinningScore = int.MinValue;

		if(lTeamResults != null)
		{
			for(int i = 0; i < lTeamResults.Count; ++i)
			{
				if(lTeamResults[i].Score > fWinningScore)
				{
					fWinningScore = lTeamResults[i].Score;
					nWinningTeam = lTeamResults[i].Team;
				}
			}
		}

		return nWinningTeam;
	}

	protected virtual void OnDisable()
	{
		if(m_pClaimButton != null && m_pClaimButton.onClick != null)
		{
			m_pClaimButton.onClick.RemoveAllListeners();
		}

		// Clearing listeners and requests here means a reshown popup starts without the last
		// result's handlers.
		CancelImageRequests();
	}

	/// <summary>
	/// Cancels the background request and forgets both request references; the planeswalker request
	/// is released without a Cancel call.
	/// </summary>
	private void CancelImageRequests()
	{
		if(m_pBackgroundRawImageRequest != null)
		{
			m_pBackgroundRawImageRequest.Cancel();
			m_pBackgroundRawImageRequest = null;
		}

		if(m_pPlaneswalkerRawImageRequest != null)
		{
			m_pPlaneswalkerRawImageRequest = null;
		}
	}
}
