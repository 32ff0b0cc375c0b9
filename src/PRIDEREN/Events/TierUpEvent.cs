/*
 * The tier-up screen's single action is Exit, with value zero.
 */
namespace PRIDEREN.Events
{
    public enum TierUpEvent
    {
        Exit = 0
    }
}
