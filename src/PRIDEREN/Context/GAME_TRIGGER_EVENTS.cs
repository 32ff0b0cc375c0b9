namespace PRIDEREN.Context
{
    /// <summary>
    /// The game's trigger events raised through OktTriggerManager: loading start and finish, and
    /// the start of an encounter.
    /// </summary>
    public enum GAME_TRIGGER_EVENTS
    {
        OnLoadingStart,
        OnLoadingFinish,
        OnEncounterStart,
    }
}
