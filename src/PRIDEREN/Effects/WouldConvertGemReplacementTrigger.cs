/*
 * Replacement trigger type for converting a gem; no members of its own.
 */
namespace PRIDEREN.Effects
{
    public class WouldConvertGemReplacementTrigger : ReplacementTriggerBase
    {
    }
}
