using PRIDEREN.Data;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// Fixed values of a match: the index of each side in the game controller's players (the
    /// local user is added first, the opponent second) and the effect durations named by rule.
    /// </summary>
    public static class GameConstants
    {
        public const int PLAYER_INDEX = 0;
        public const int OPPONENT_INDEX = 1;

        public static class Effect
        {
            public const DurationType PERMANENT = DurationType.Permanent;
        }
    }
}
