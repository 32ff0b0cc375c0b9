/// <summary>
/// Keys of the game configuration values (IGameConfigurationDatabase.GetConfigurationValue).
/// </summary>
public static class GameConfigurations
{
	public const string EVENTS_UNLOCK_WITH_PLANE = "events_unlock_with_plane";
	public const string TUTORIAL_STORY_PLANE_ID = "tutorial_story_plane_id";
}
