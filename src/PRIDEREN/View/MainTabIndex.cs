namespace PRIDEREN.View
{
	/// <summary>
	/// The tabs of the guild screen's main panel, in the order GuildController numbers them.
	/// </summary>
	public enum MainTabIndex
	{
		YourGuild = 0,
		TopGuilds = 1,
		Search = 2
	}
}
