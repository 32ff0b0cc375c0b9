/*
 * A multiplayer participant held as a user profile, with an internal constructor that limits
 * creation to this assembly.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;


namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Player : PlayGamesUserProfile
    {

		internal Player(string displayName, string playerId, string avatarUrl) : base(displayName, playerId, avatarUrl) {}
    }
}
