/*
 * Drives the guild member list. It binds each member to a row, together with whether the local
 * player leads the guild. It forwards kick and promote requests from rows to serialized events
 * that carry the member id.
 */
namespace Lorrorio.UI
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	using PRIDEREN.Guilds;

	public class GuildMemberListController : ListViewController<GuildMember>
	{
		[Serializable]
		public class KickMemberEvent: UnityEvent<int>
		{
		}

		public KickMemberEvent _kickMemberEvent;
		public KickMemberEvent m_pPromoteMemberEvent;

		private List<bool> _isKicking;

		protected override void OnDataChanged(bool dataWasAdded)
		{
			// _isKicking keeps one flag per data entry. A full replacement rebuilds it with every
			// flag false. An append pads it with false for the new entries, so 3 flags and 5 items
			// adds 2.
			if (dataWasAdded == false)
			{
				_isKicking = new List<bool>(new bool[_data.Count]);
			}
			else
			{
				for (int i = _data.Count - _isKicking.Count; i > 0; --i)
					_isKicking.Add(false);
			}
		}

		protected override void Assign(Lorrorio.UI.ListViewItemBase item, int index)
		{
			if (item is GuildMemberListItem)
			{
				GuildMemberListItem guildMemberListItem = item as GuildMemberListItem;
				guildMemberListItem.SetController(this);
				bool bPlayerIsCurrentGuildLeader = this.PlayerIsCurrentGuildLeader();
				guildMemberListItem.SetGuildMember(_data[index], index, bPlayerIsCurrentGuildLeader);
			}
		}

		public void KickMember(int playerTokick)
		{
			if (_kickMemberEvent != null)
				_kickMemberEvent.Invoke(playerTokick);
		}

		public void PromoteMember(int playerToPromote)
		{
			if (m_pPromoteMemberEvent != null)
				m_pPromoteMemberEvent.Invoke(playerToPromote);
		}

		public bool PlayerIsCurrentGuildLeader()
		{
			// Parses the profile id as an integer and looks for it among the loaded members. A
			// player who is not found is not treated as leader.
			int playerId = int.Parse(ApplicationContextProxy.UserProfile.ProfileId);
			GuildMember member = _data.Find((PRIDEREN.Guilds.GuildMember m) => { return m.Id == playerId; });
			if (member != null)
			{
				return member.Role == GuildRole.leader;
			}
			return false;
		}
	}
}
