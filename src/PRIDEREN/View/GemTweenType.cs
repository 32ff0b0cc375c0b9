/*
 * Gem animation kinds: refill, swap or collapse.
 */
namespace PRIDEREN.View
{
    public enum GemTweenType
    {
        Refill = 0,
        Swap = 1,
        Collapse = 2
    }
}
