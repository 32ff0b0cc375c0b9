/*
 * Shows one guild's leaderboard entry. On click, it fetches that guild's data and asks the
 * GuildController held in the list's first custom data slot to show the guild's profile.
 */
namespace Lorrorio.UI
{
	using TMPro;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	using PRIDEREN;
	using PRIDEREN.Guilds;
	using PRIDEREN.Service;

	public class GuildsLeaderboardListItem : ListViewItemBase
	{
#pragma warning disable 649
		[SerializeField]
		private TextMeshProUGUI _rank;
		[SerializeField]
		private Text _name;
		[SerializeField]
		private TextMeshProUGUI _score;
		[SerializeField]
		private RawImage _guildIcon;
		[SerializeField]
		private RawImage _guildTopLogo;

		[SerializeField]
		private Color _normalEntry;
		[SerializeField]
		private Color _myGuildEntry;
#pragma warning restore 649

		private ServerLeaderboardItem _leaderboard;

		public void SetLeaderboard(ServerLeaderboardItem leaderboard)
		{
			_leaderboard = leaderboard;

			_name.text = leaderboard.Name;
			_rank.text = leaderboard.Rank.ToString();
			_score.text = leaderboard.Score.ToString();

			// The row color is set only when custom data exists. The player's own guild is
			// recognized by its name, not by an id.
			if (Controller.CustomData != null && Controller.CustomData.Length > 0)
			{
				Guild playerGuild = (Controller.CustomData[0] as GuildController).PlayerGuild;

				if (playerGuild != null && playerGuild.Name == leaderboard.Name)
				{
					m_pRowImage.color = _myGuildEntry;
				}
				else
				{
					m_pRowImage.color = _normalEntry;
				}
			}
		}

		protected override void OnPointerClickCustom(PointerEventData eventData)
		{
			// The request is keyed by the entry's AccountId and passes OnGetGuildData as the
			// callback.
			StartCoroutine(GuildsNetworkDispatcher.GetGuildData(_leaderboard.AccountId, OnGetGuildData, null));
		}

		/// <summary>
		/// Expects CustomData[0] to be a GuildController, as SetLeaderboard does.
		/// </summary>
		private void OnGetGuildData(GetGuildDataResponse response)
		{
			(Controller.CustomData[0] as GuildController).ShowGuildProfile(response.Guild);
		}
	}
}
