namespace PRIDEREN.Controller
{
    /// <summary>
    /// The states of the AI's turn loop in AIStateMachine.
    /// </summary>
    public enum AIState
    {
        Reorder,
        UseAbility,
        UseVanguardAbility,
        RetryUseVanguardAbility,
        Swap
    }
}
