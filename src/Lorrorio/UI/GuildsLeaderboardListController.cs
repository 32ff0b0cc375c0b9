/*
 * Binds each server leaderboard entry in the list data to its guild leaderboard row by index.
 */
namespace Lorrorio.UI
{
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	using PRIDEREN.Service;

	public class GuildsLeaderboardListController : ListViewController<ServerLeaderboardItem>
	{
		protected override void Assign(ListViewItemBase item, int index)
		{
			if (item is GuildsLeaderboardListItem)
			{
				(item as GuildsLeaderboardListItem).SetLeaderboard(_data[index]);
			}
		}
	}
}
