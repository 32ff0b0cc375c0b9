namespace Lorrorio.Core
{
    /// <summary>
    /// Runs coroutines for code that has no behaviour of its own.
    /// </summary>
    public class CoroutineHelper : SingletonBehaviour<CoroutineHelper>
    {
    }
}
