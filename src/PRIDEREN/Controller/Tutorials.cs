namespace PRIDEREN.Controller
{
    /// <summary>
    /// The tutorials an encounter can complete by name (its TutorialCompletes) beyond the
    /// tutorial flags of the profile.
    /// </summary>
    public enum Tutorials
    {
        NissaTrials,
        BFZUnlocked
    }
}
