/*
 * Game-event screen actions: reload, reload while keeping the current event, or join.
 */
namespace PRIDEREN.Events
{
    public enum GameEventEvent
    {
        Reload = 0,
        ReloadAndKeepCurrentEvent = 1,
        Join = 2
    }
}
