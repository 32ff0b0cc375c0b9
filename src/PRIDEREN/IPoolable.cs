namespace PRIDEREN
{
    /// <summary>
    /// Marks a class whose instances ObjectPool may keep for reuse.
    /// </summary>
    public interface IPoolable
    {
    }
}
