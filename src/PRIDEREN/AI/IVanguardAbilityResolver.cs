namespace PRIDEREN.AI
{
    /// <summary>
    /// Chooses and uses a vanguard ability; Execute is false when none was chosen.
    /// </summary>
    public interface IVanguardAbilityResolver : IResolver
    {
        bool Execute();
    }
}
