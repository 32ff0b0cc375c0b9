/*
 * Shows one member's guild leaderboard entry and opens that member's profile when the row's
 * profile button is clicked. SetGuildMember stores the entry and fills in the rank, name, score
 * and role color. OpenProfile reads the stored entry, so it does nothing before the first
 * SetGuildMember call.
 */
namespace Lorrorio.UI
{
	using TMPro;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	using Lorrorio.Core;
	using PRIDEREN.Guilds;
	using PRIDEREN.Service;
	using PRIDEREN.Utilities;

	public class GuildMemberLeaderboardItem : ListViewItemBase
	{
#pragma warning disable 649
		[SerializeField]
		private TextMeshProUGUI m_pRankText;
		[SerializeField]
		private Text m_pPlayerName;
		[SerializeField]
		private TextMeshProUGUI m_pPoints;
		[SerializeField]
		private Image m_pRoleImage;
		[SerializeField]
		private Color m_pRoleLeaderColor;
		[SerializeField]
		private Color m_pRoleMemberColor;
		[SerializeField]
		private Button m_pOpenProfile;
#pragma warning restore 649

		private GuildMemberLeaderboard m_pLeaderboardMemberInfo;

		protected override void Awake()
		{
			if (m_pOpenProfile != null)
			{
				// Creates the click event if it is missing, so the listener can be added.
				if (m_pOpenProfile.onClick == null)
				{
					m_pOpenProfile.onClick = new Button.ButtonClickedEvent();
				}

				m_pOpenProfile.onClick.AddListener(OpenProfile);
			}
		}

		void OpenProfile()
		{
			if (m_pLeaderboardMemberInfo != null)
			{
				int iAccountId = m_pLeaderboardMemberInfo.Member.Id;
				bool bIsLocalPlayer = m_pLeaderboardMemberInfo.Member.Id.ToString() == ApplicationContextProxy.UserProfile.ProfileId;

				// Only visits to another player's profile are tracked. The member id is compared
				// as text with the profile id.
				if (!bIsLocalPlayer)
				{
					SingletonBehaviour<MixpanelManager>.Instance.TrackPlayerProfileVisited();
				}

				GameUtility.DisplayPlayerProfile(iAccountId.ToString());
			}
		}

		public void SetGuildMember(GuildMemberLeaderboard pLeaderboardMemberInfo, int iRank)
		{
			m_pLeaderboardMemberInfo = pLeaderboardMemberInfo;
			
			// The rank is shown one-based, so position 0 displays as 1.
			m_pRankText.text = (iRank + 1).ToString();
			m_pPlayerName.text = pLeaderboardMemberInfo.Member.Name;
			m_pPoints.text = pLeaderboardMemberInfo.Score.ToString();

			if (pLeaderboardMemberInfo.Member.Role == GuildRole.leader)
			{
				m_pRoleImage.color = m_pRoleLeaderColor;
			}
			else
			{
				m_pRoleImage.color = m_pRoleMemberColor;
			}
		}
	}
}
