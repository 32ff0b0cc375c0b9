namespace Lorrorio.Unity.Flow
{
    /// <summary>
    /// A node that keeps a value during a pass; the flow resets it when the pass ends.
    /// </summary>
    public interface IStatefulNode
    {
        void Reset();
    }
}
