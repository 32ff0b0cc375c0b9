/*
 * Renders one row of the guild member list and turns its button clicks into requests on the owning
 * GuildMemberListController. SetController and SetGuildMember must both run before the kick or
 * promote buttons are clicked, because those handlers use the stored controller and member. The
 * kick and promote buttons are shown only when a leader views another member's row, and the local
 * player's row gets its own color. Clicking the row itself does nothing extra here, since
 * OnPointerClickCustom is empty.
 */
namespace Lorrorio.UI
{
	using System;
	using TMPro;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.Events;
	using UnityEngine.UI;

	using PRIDEREN.Guilds;
	using PRIDEREN.Utilities;


	public class GuildMemberListItem : ListViewItemBase
	{
		[Serializable]
		public class KickPlayerEvent : UnityEvent<string>
		{
		}

#pragma warning disable 649
		[SerializeField]
		private TextMeshProUGUI m_pRankText;
		[SerializeField]
		private Text m_pPlayerName;
		[SerializeField]
		private TextMeshProUGUI m_pPointsText;
		[SerializeField]
		private Image m_pRoleImage;
		[SerializeField]
		private Color m_pRoleLeaderColor;
		[SerializeField]
		private Color m_pRoleMemberColor;
		[SerializeField]
		private Button m_pKickMember;
		[SerializeField]
		private Button m_pPromoteMember;
		[SerializeField]
		private Button m_pOpenProfile;
		[SerializeField]
		private KickPlayerEvent m_pKickPlayerEvent;
		[SerializeField]
		private Color m_pNormalEntry;
		[SerializeField]
		private Color m_pMyEntry;
#pragma warning restore 649

		private GuildMember m_pGuildMember;
		private GuildMemberListController m_pGuildMemberListController;

		protected override void Awake()
		{
			// Runs the base Selectable setup before wiring the buttons. The kick button is
			// expected to be assigned, while the promote and profile buttons are checked for null
			// first.
			base.Awake();
			if (m_pKickMember.onClick == null)
			{
				m_pKickMember.onClick = new Button.ButtonClickedEvent();
			}

			m_pKickMember.onClick.AddListener(this.KickMember);

			if (m_pPromoteMember != null)
			{
				if (m_pPromoteMember.onClick == null)
				{
					m_pPromoteMember.onClick = new Button.ButtonClickedEvent();
				}

				m_pPromoteMember.onClick.AddListener(this.PromoteMember);
			}

			if (m_pOpenProfile != null)
			{
				if (m_pOpenProfile.onClick == null)
				{
					m_pOpenProfile.onClick = new Button.ButtonClickedEvent();
				}

				m_pOpenProfile.onClick.AddListener(OpenProfile);
			}
		}

		void OpenProfile()
		{
			if (m_pGuildMember != null) {
				int accountId = m_pGuildMember.Id;

				bool isLocalPlayer = m_pGuildMember.Id.ToString() == ApplicationContextProxy.UserProfile.ProfileId;

				GameUtility.DisplayPlayerProfile(accountId.ToString());
			}
		}

		public void SetGuildMember(GuildMember pMember, int iRank, bool bIsLeaderView)
		{
			m_pGuildMember = pMember;

			// int.MaxValue marks an unranked member and shows a dash. Otherwise the zero-based
			// rank is shown one-based, so 4 displays as 5.
			if (pMember.Rank == int.MaxValue)
			{
				m_pRankText.text = "-";
			}
			else
			{
				m_pRankText.text = (pMember.Rank + 1).ToString();
			}
			m_pPlayerName.text = m_pGuildMember.Name;

			// A score of -1 shows a dash instead of a number.
			if (m_pGuildMember.Score == -1)
			{
				m_pPointsText.text = "-";
			}
			else
			{
				m_pPointsText.text = m_pGuildMember.Score.ToString();
			}
			
			if (pMember.Role == GuildRole.leader)
			{
				m_pRoleImage.color = m_pRoleLeaderColor;
			}
			else
			{
				m_pRoleImage.color = m_pRoleMemberColor;
			}

			// The local player is matched by comparing the member id as text with the profile id.
			bool isLocalPlayer = pMember.Id.ToString() == ApplicationContextProxy.UserProfile.ProfileId;
			if (isLocalPlayer)
			{
				m_pRowImage.color = m_pMyEntry;
			}
			else
			{
				m_pRowImage.color = m_pNormalEntry;
			}

			// Both buttons appear only when a leader views someone else's row, so a leader is
			// never offered a kick or promote on their own row.
			m_pKickMember.gameObject.SetActive(!isLocalPlayer && bIsLeaderView);
			m_pPromoteMember.gameObject.SetActive(!isLocalPlayer && bIsLeaderView);
		}

		public void SetController(GuildMemberListController controller)
		{
			m_pGuildMemberListController = controller;
		}

		protected override void OnPointerClickCustom(PointerEventData eventData)
		{
		}

		public void KickMember()
		{
			m_pGuildMemberListController.KickMember(m_pGuildMember.Id);
		}

		public void PromoteMember()
		{
			m_pGuildMemberListController.PromoteMember(m_pGuildMember.Id);
		}
	}
}
