namespace PRIDEREN.Effects
{
    /// <summary>
    /// An effect that carries a count (how many times it was applied), shown on the creature.
    /// </summary>
    public interface ICountedEffect
    {
        int GetCount();
    }
}
