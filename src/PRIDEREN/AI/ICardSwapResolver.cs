namespace PRIDEREN.AI
{
    /// <summary>
    /// Reorders the AI player's cards; Execute is false when no choice was made.
    /// </summary>
    public interface ICardSwapResolver : IResolver
    {
        bool Execute();
    }
}
