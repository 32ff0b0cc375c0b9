/*
 * Replacement trigger type for activation, adding nothing to ReplacementTriggerBase.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class WouldActivateReplacementTrigger : ReplacementTriggerBase
    {
    }
}
