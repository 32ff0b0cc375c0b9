namespace PRIDEREN.AI
{
    /// <summary>
    /// Chooses and uses a planeswalker ability; Execute is false when none was chosen.
    /// </summary>
    public interface IPlaneswalkerAbilityResolver : IResolver
    {
        bool Execute();
    }
}
