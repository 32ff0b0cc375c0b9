namespace PRIDEREN.Controller
{
    /// <summary>
    /// A side of the match by its index among the game controller's players.
    /// </summary>
    public enum PlayerType
    {
        FirstPlayer = GameConstants.PLAYER_INDEX
    }
}
