/*
 * Every method makes one backend call through ApplicationContextProxy.Backend and hands it to
 * ProfileService.Wait, which yields the status sequence. These methods return Wait's enumerator
 * and are not iterators themselves, so the backend call runs as soon as the method is called,
 * before the returned enumerator is stepped. Only ModifyGuild passes a callback to Wait; the
 * others pass null.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service
{
    /// <summary>
    /// The guild requests: each yields Active until the backend answers, then Success with the
    /// answer as payload (the guild screens apply it), or Error.
    /// </summary>
    public static class GuildService
    {
        public static IEnumerator<IServiceRequestStatus> CreateGuild(string guildName, bool isPrivate, string iconId)
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.CreateGuild(guildName, isPrivate, iconId), null);
        }

        public static IEnumerator<IServiceRequestStatus> ModifyGuild(int guildId, string guildName, bool isPrivate, string iconId, string tokenId)
        {
            // The callback receives the payload but does not use it; it removes the edit token
            // named by tokenId through ProfileService.
            return ProfileService.Wait(ApplicationContextProxy.Backend.ModifyGuild(guildId, guildName, isPrivate, iconId, tokenId), (payload) => ProfileService.RemoveEditGuildToken(tokenId));
        }

        public static IEnumerator<IServiceRequestStatus> ModifyGuildLeaderRequest(int guildId, int playerId)
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.ModifyGuildLeaderRequest(guildId, playerId), null);
        }

        public static IEnumerator<IServiceRequestStatus> GetGuildData(int guildId)
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetGuildData(guildId), null);
        }

        public static IEnumerator<IServiceRequestStatus> GetGuildLog(int guildId, int start, int max)
        {
            // start and max are passed through unchanged; no range check is made here.
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetGuildLog(guildId, start, max), null);
        }

        public static IEnumerator<IServiceRequestStatus> GetGuildsByName(string guildName)
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetGuildsByName(guildName), null);
        }

        public static IEnumerator<IServiceRequestStatus> GetGuildsByRandom()
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetGuildsByRandom(), null);
        }

        public static IEnumerator<IServiceRequestStatus> GetGuildsByRank(int startIndex, bool isFull)
        {
            // startIndex and isFull go to the backend exactly as given.
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetGuildsByRank(startIndex, isFull), null);
        }

        public static IEnumerator<IServiceRequestStatus> JoinGuild(int guildId)
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.JoinGuild(guildId), null);
        }

        public static IEnumerator<IServiceRequestStatus> LeaveGuild(int guildId, int playerToKickId)
        {
            // playerToKickId is passed as given; this method itself does not compare it with the
            // caller's id.
            return ProfileService.Wait(ApplicationContextProxy.Backend.LeaveGuild(guildId, playerToKickId), null);
        }

        public static IEnumerator<IServiceRequestStatus> GetPlayerGuildData()
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetPlayerGuildData(), null);
        }

        public static IEnumerator<IServiceRequestStatus> GetPlayerGuildData(string sAccountId)
        {
            // This overload names the player by sAccountId, which is passed through unchanged; the
            // overload without arguments leaves the choice to the backend.
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetPlayerGuildData(sAccountId), null);
        }

        public static IEnumerator<IServiceRequestStatus> GetGuildGlobalLeaderboard()
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetGuildGlobalLeaderboard(), null);
        }

        public static IEnumerator<IServiceRequestStatus> GetGuildMemberEventLeaderboard(int eventId)
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetGuildMemberEventLeaderboard(eventId), null);
        }

        public static IEnumerator<IServiceRequestStatus> GetGuildEventLeaderboard(int eventId)
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetGuildEventLeaderboard(eventId), null);
        }

        /// <summary>
        /// A guild event's standing of the player.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> GetUserEvent(int eventId)
        {
            // The backend takes the event id as a string; for example, 42 becomes "42" through
            // int.ToString.
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetUserEvent(eventId.ToString()), null);
        }
    }
}
