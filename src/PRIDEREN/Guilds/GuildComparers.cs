namespace PRIDEREN.Guilds
{
    /// <summary>
    /// Orders of a guild's members.
    /// </summary>
    public static class GuildComparers
    {
        /// <summary>
        /// The best rank (the lowest number) first.
        /// </summary>
        public static int CompareGuildsByRank(GuildMember lhs, GuildMember rhs)
        {
            return lhs.Rank.CompareTo(rhs.Rank);
        }
    }
}
