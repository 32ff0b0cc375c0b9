/*
 * The single user-profile event is RebuildModels, with value zero.
 */
namespace PRIDEREN.Events
{
    public enum UserProfileEvents
    {
        RebuildModels = 0
    }
}
