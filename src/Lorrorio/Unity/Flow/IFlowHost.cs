/*
 * A host that also exposes the flow it holds.
 */
namespace Lorrorio.Unity.Flow
{
    public interface IFlowHost : IHost
    {
        IFlow Flow { get; }
    }
}
