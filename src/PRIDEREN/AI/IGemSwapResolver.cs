namespace PRIDEREN.AI
{
    /// <summary>
    /// Chooses and makes a gem swap; Execute is false when no swap could be chosen.
    /// </summary>
    public interface IGemSwapResolver : IResolver
    {
        bool Execute();

        void ClearActionCache();
    }
}
