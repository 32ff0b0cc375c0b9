/*
 * A player's role in a guild: leader is zero and member is one.
 */
namespace PRIDEREN.Guilds
{
    public enum GuildRole
    {
        leader = 0,
        member = 1
    }
}
