/*
 * Turn phases in value order: idle, beginning, main, match, combat and ending.
 */
namespace PRIDEREN.Model
{
    public enum Phase
    {
        Idle = 0,
        Beginning = 1,
        Main = 2,
        Match = 3,
        Combat = 4,
        Ending = 5
    }
}
