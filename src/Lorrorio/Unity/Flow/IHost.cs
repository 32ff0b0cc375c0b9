namespace Lorrorio.Unity.Flow
{
    /// <summary>
    /// An object that flows run on; hosts chain to a root host that runs their coroutines.
    /// </summary>
    public interface IHost
    {
        UnityEngine.Object Asset { get; }
        void SetParentHost<T>(T host) where T : IHost;
        T GetRootHost<T>() where T : class, IHost;
    }
}
