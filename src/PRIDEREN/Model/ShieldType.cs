/*
 * How long a shield lasts: until end of turn, until the start of the next turn, or permanently.
 */
namespace PRIDEREN.Model
{
    public enum ShieldType
    {
        UntilEndOfTurn = 0,
        UntilBeginningOfNextTurn = 1,
        StaticPermanent = 2
    }
}
