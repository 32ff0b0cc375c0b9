/*
 * A flow graph driven by a host: Init binds the host, nodes and connections are looked up by id,
 * and enumerators are created by name.
 */
namespace Lorrorio.Unity.Flow
{
    public interface IFlow
    {
        string Guid { get; }
        StartNode StartNode { get; }
        IHost Host { get; }
        void Init(IHost host);
        FlowNode GetNode(int id);
        FlowNodeConnection GetConnection(int id);
        bool HasConnection(int id);
        IFlowEnumerator CreateFlowEnumerator(string name);
        FlowEnumerator<T> CreateLockingFlowEnumerator<T>(string name) where T : class;
    }
}
