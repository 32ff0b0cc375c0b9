/*
 * Marks a combat round as either the first round or a normal one.
 */
namespace PRIDEREN.Model
{
    public enum CombatRound
    {
        First = 0,
        Normal = 1
    }
}
