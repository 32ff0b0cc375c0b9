namespace PRIDEREN.DecisionFlex
{
    /// <summary>
    /// A consideration whose gate value an action's target-resolver parameters may set.
    /// </summary>
    public interface IGateValueConsideration
    {
        void SetGateValue(float value);
    }
}
