namespace PRIDEREN.AI
{
    /// <summary>
    /// An AI resolver, found in AIFactory by its name.
    /// </summary>
    public interface IResolver
    {
        string Name { get; }
    }
}
