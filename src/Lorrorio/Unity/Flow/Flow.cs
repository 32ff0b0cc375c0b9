/*
 * Holds a serialized node graph and runs it as one endless coroutine. Init must run first: it
 * indexes every node from the subclass's node lists and every connection by id, and gives each
 * node this flow. Execute then walks the graph from StartNode with a stack of node enumerators. It
 * forwards waits and exposed values to the caller and ends each run with a Break or Restart
 * status. The two Create methods wrap that coroutine for Unity.
 */
using System;
using System.Collections.Generic;

namespace Lorrorio.Unity.Flow
{
    [Serializable]
    public abstract class Flow : IFlow
    {
        [UnityEngine.SerializeField]
        private int _nodeId = 0;
        [UnityEngine.SerializeField]
        private int _connectionId = 0;

        [UnityEngine.SerializeField]
        private List<FlowNodeConnection> _connections = new List<FlowNodeConnection>();

        [UnityEngine.SerializeField]
        private string _guid;

        private readonly Dictionary<int, FlowNodeConnection> _connectionsMap = new Dictionary<int, FlowNodeConnection>();
        private readonly Dictionary<int, FlowNode> _nodesMap = new Dictionary<int, FlowNode>();
        protected abstract IList<System.Collections.IList> _nodesLists { get; }

        /// <summary>
        /// The id is generated on first read when empty, and it is serialized with the flow;
        /// FlowNode.Guid builds on it.
        /// </summary>
        public string Guid
        {
            get
            {
                if (string.IsNullOrEmpty(_guid)) _guid = System.Guid.NewGuid().ToString();
                return _guid;
            }
        }
        public abstract StartNode StartNode { get; }
        public IHost Host { get { return _host; } }
        protected abstract IList<IStatefulNode> StatefulNodes { get; }
        private IHost _host;
        private IList<IStatefulNode> _statefulNodes;

        public void Init(IHost host)
        {
            _host = host;
            _nodesMap.Clear();
            _connectionsMap.Clear();

            for (int i = 0; i < _nodesLists.Count; i++)
            {
                var nodesList = _nodesLists[i];
                for (int j = 0; j < nodesList.Count; j++)
                {
                    var node = nodesList[j] as FlowNode;
                    // Dictionary.Add throws on a repeated id, so node ids must be unique across
                    // all node lists.
                    _nodesMap.Add(node.Id, node);
                    node.Init(this);
                }
            }
            for (int i = 0; i < _connections.Count; i++)
            {
                _connectionsMap.Add(_connections[i].Id, _connections[i]);
            }
            // This list is read once here and used after each run to reset stateful nodes.
            _statefulNodes = StatefulNodes;
        }

        public FlowNode GetNode(int id)
        {
            return _nodesMap[id];
        }
        public FlowNodeConnection GetConnection(int id)
        {
            return _connectionsMap[id];
        }

        public bool HasConnection(int id)
        {
            return _connectionsMap.ContainsKey(id);
        }
        public IFlowEnumerator CreateFlowEnumerator(string name)
        {
            return new FlowEnumerator<object>(Execute(), name);
        }
        public FlowEnumerator<T> CreateLockingFlowEnumerator<T>(string name) where T : class
        {
            return new FlowEnumerator<T>(Execute(), name, true);
        }

        /// <summary>
        /// Each outer pass is one run, and nodes steer it through the status they yield. VisitChild
        /// stacks a child that supplies a value, and Next swaps in the following node. Return and
        /// Break end the current node, and Restart ends it and marks the run for restart. Nodes
        /// rest on Ready between invocations, so every newly pushed enumerator is advanced once to
        /// step past it.
        /// </summary>
        IEnumerator<FlowExecutionStatus> Execute()
        {
            var start = StartNode;
            var status = new FlowExecutionStatus();
            object retVal = null;
            var stack = new Stack<IEnumerator<FlowNodeExecutionStatus>>();

            while (true)
            {
                retVal = null;
                stack.Clear();
                // This is the idle point between runs; FlowEnumerator.Reset advances from here to
                // start one.
                yield return status.SetReady();
                if (start == null)
                {
                    yield return status.SetBreak();
                    continue;
                }
                stack.Push(start.Execute(0));
                var top = stack.Peek();
                top.MoveNext();
                bool restart = false;
                while (stack.Count > 0)
                {
                    top = stack.Peek();
                    bool push = false;
                    bool break_ = false;
                    // The step loop stops on a push, a Return, Break or Restart, the enumerator
                    // running out, or the node looping back to Ready. Every case except a push
                    // counts as the node finishing.
                    while (!break_ && !push && top.MoveNext() && !top.Current.IsReady)
                    {
                        retVal = null;
                        switch (top.Current.Type)
                        {
                            case FlowNodeExecutionStatus.StateType.VisitChild:
                                // The child stays above this node, and its result comes back
                                // through SetReturnFromChild below.
                                stack.Push(top.Current.Enumerator);
                                push = true;
                                break;
                            case FlowNodeExecutionStatus.StateType.Return:
                                retVal = top.Current.Value;
                                break_ = true;
                                break;
                            case FlowNodeExecutionStatus.StateType.Expose:
                                // The consumer gets this value mid-run, then the same node keeps
                                // stepping.
                                yield return status.SetReturn(top.Current.Value);
                                break;
                            case FlowNodeExecutionStatus.StateType.Break:
                                break_ = true;
                                break;
                            case FlowNodeExecutionStatus.StateType.Restart:
                                break_ = true;
                                restart = true;
                                break;
                            case FlowNodeExecutionStatus.StateType.Next:
                                // Next swaps rather than stacks, so a long chain of control steps
                                // keeps the stack depth constant.
                                stack.Pop();
                                stack.Push(top.Current.Enumerator);
                                push = true;
                                break;
                            case FlowNodeExecutionStatus.StateType.Wait:
                                // Without a task the runner waits a single frame. With one, it
                                // steps the task to its end and passes each of its values out as a
                                // frame wait.
                                if (top.Current.Task == null) yield return status.SetWaitFrame(null);
                                else
                                    while (top.Current.Task.MoveNext())
                                        yield return status.SetWaitFrame(top.Current.Task.Current);
                                break;
                            default:
                                break;
                        }
                    }
                    if (push)
                    {
                        top = stack.Peek();
                        top.MoveNext();
                    }
                    else
                    {
                        stack.Pop();
                        if (stack.Count > 0)
                        {
                            top = stack.Peek();
                            // Only a parent that yielded VisitChild receives the value, which it
                            // reads as status.Value when resumed. A child that broke hands back
                            // null.
                            if (top.Current.IsVisitChild) top.Current.SetReturnFromChild(retVal);
                        }
                    }
                }

                // Code after this yield runs only when the consumer advances again.
                if (restart) yield return status.SetRestart();
                else yield return status.SetBreak();

                // Per-run state, such as a caching CastNode's value, is cleared before the next
                // run.
                for (int i = 0; i < _statefulNodes.Count; i++)
                {
                    _statefulNodes[i].Reset();
                }
            }
        }
    }
}
