namespace PRIDEREN.Effects
{
    /// <summary>
    /// A state a planeswalker can gain in a fight, shown by its icon and announced to tutorials.
    /// </summary>
    public enum PlaneswalkerState
    {
        Ascend,
        Hexproof
    }
}
