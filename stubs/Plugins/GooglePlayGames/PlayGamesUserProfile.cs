// Replacement for Google Play Games' PlayGamesUserProfile: the profile fields a player is made with.
namespace GooglePlayGames
{
	public class PlayGamesUserProfile
	{
		private readonly string mDisplayName;
		private readonly string mPlayerId;
		private readonly string mAvatarUrl;

		internal PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			mDisplayName = displayName;
			mPlayerId = playerId;
			mAvatarUrl = avatarUrl;
		}
	}
}
