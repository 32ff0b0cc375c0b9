/*
 * Replacement trigger for life gain whose only addition is a public flag, false by default.
 */
namespace PRIDEREN.Effects
{
    public class WouldGainLifeReplacementTrigger : ReplacementTriggerBase
    {
        //Prevent Recursion issues
        public bool m_bExecuting = false;
    }
}
