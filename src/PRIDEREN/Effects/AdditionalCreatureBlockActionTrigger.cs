/*
 * Declares no members; its additional actions and filter come from AdditionalTriggerBase.
 */
namespace PRIDEREN.Effects
{
    public class AdditionalCreatureBlockActionTrigger : AdditionalTriggerBase
    {
    }
}
