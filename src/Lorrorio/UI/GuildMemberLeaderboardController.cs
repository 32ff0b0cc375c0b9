/*
 * Binds each leaderboard entry in the list data to its row and passes the entry's position as the
 * rank. Rows of other item types are left untouched.
 */
namespace Lorrorio.UI
{
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	using PRIDEREN.Guilds;

	public class GuildMemberLeaderboardController : ListViewController<GuildMemberLeaderboard>
	{
		protected override void Assign(ListViewItemBase item, int index)
		{
			if (item is GuildMemberLeaderboardItem)
			{
				GuildMemberLeaderboardItem guildMemberLeaderboardItem = item as GuildMemberLeaderboardItem;
				guildMemberLeaderboardItem.SetGuildMember(_data[index], index);
			}
		}
	}
}
