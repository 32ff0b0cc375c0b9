/// <summary>
/// Tabs of the event rewards screen that EventRewardsParameters.SelectedTab opens on.
/// </summary>
public enum RewardTab
{
	PlayerProgression,
	Leaderboard,
}
