/*
 * Defines the graph's parts and the protocol nodes use to talk to Flow.Execute. A connection links
 * a port of one node to a port of another, and a port lists connection ids. After Init, each
 * FlowNode keeps one long-lived enumerator per port. Each enumerator yields its own reused status
 * to ask the runner to visit a value source, move on, wait, expose, return or break. VisitChild
 * follows a connection backwards to the node that supplies a value, and Next follows it forwards
 * to the node that runs next.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    /// <summary>
    /// These ids are resolved through the flow's GetNode and GetConnection; From is the producing
    /// side and To the receiving side.
    /// </summary>
    [Serializable]
    public sealed class FlowNodeConnection
    {
        [UnityEngine.SerializeField]
        private int _id = 0;
        [UnityEngine.SerializeField]
        private int _toNodeId = 0;
        [UnityEngine.SerializeField]
        private int _toNodePortId = 0;
        [UnityEngine.SerializeField]
        private int _fromNodePortId = 0;
        [UnityEngine.SerializeField]
        private int _fromNodeId = 0;
        public int Id { get { return _id; } }
        public int FromNodeId
        {
            get { return _fromNodeId; }
        }
        public int FromNodePortId
        {
            get { return _fromNodePortId; }
        }
        public int ToNodeId
        {
            get { return _toNodeId; }
        }
        public int ToNodePortId
        {
            get { return _toNodePortId; }
        }
    }

    /// <summary>
    /// The runner reads Type and then Enumerator, Task or Value from this object. It writes a
    /// child's result back with SetReturnFromChild, and the node reads that result as Value when
    /// resumed.
    /// </summary>
    public sealed class FlowNodeExecutionStatus
    {
        private StateType _type;
        private IEnumerator<FlowNodeExecutionStatus> _enumerator;
        private Lorrorio.Core.CoreTask _task;
        private readonly FlowNode _flowNode;
        private object _value;

        public FlowNodeExecutionStatus(FlowNode flowNode)
        {
            _flowNode = flowNode;
        }

        public StateType Type { get { return _type; } }
        public IEnumerator<FlowNodeExecutionStatus> Enumerator { get { return _enumerator; } }
        public Lorrorio.Core.CoreTask Task { get { return _task; } }
        public object Value { get { return _value; } }
        public bool IsBreak { get { return _type == StateType.Break; } }
        public bool IsReturn { get { return _type == StateType.Return; } }
        public bool IsReturnFromChild { get { return _type == StateType.ReturnFromChild; } }
        public bool IsVisitChild { get { return _type == StateType.VisitChild; } }
        public bool IsReady { get { return _type == StateType.Ready; } }
        public bool IsWait { get { return _type == StateType.Wait; } }
        public bool IsExpose { get { return _type == StateType.Expose; } }
        public bool IsRestart { get { return _type == StateType.Restart; } }
        public FlowNode FlowNode { get { return _flowNode; } }

        /// <summary>
        /// The runner pushes this enumerator and stores its result here when it finishes.
        /// </summary>
        public FlowNodeExecutionStatus SetVisitChild(IEnumerator<FlowNodeExecutionStatus> enumerator)
        {
            Reset();
            _enumerator = enumerator;
            _type = StateType.VisitChild;
            return this;
        }
        /// <summary>
        /// The runner replaces the yielding node's enumerator on its stack with this one.
        /// </summary>
        public FlowNodeExecutionStatus SetNext(IEnumerator<FlowNodeExecutionStatus> enumerator)
        {
            Reset();
            _enumerator = enumerator;
            _type = StateType.Next;
            return this;
        }
        public FlowNodeExecutionStatus SetWait(IEnumerator enumerator)
        {
            Reset();
            _task = Lorrorio.Core.CoreTask.Wrap(enumerator);
            _type = StateType.Wait;
            return this;
        }

        /// <summary>
        /// Wraps the operation in a one-step task. The runner passes the AsyncOperation out as a
        /// frame wait, so Unity waits for it to complete.
        /// </summary>
        public FlowNodeExecutionStatus SetWait(AsyncOperation asyncOperation)
        {
            Reset();
            _task = Lorrorio.Core.CoreTask.Wrap(Wait(asyncOperation));
            _type = StateType.Wait;
            return this;
        }
        static IEnumerator Wait(AsyncOperation asyncOperation)
        {
            yield return asyncOperation;
        }

        public FlowNodeExecutionStatus SetRestart()
        {
            Reset();
            _type = StateType.Restart;
            return this;
        }

        /// <summary>
        /// Without a task, the runner waits exactly one frame.
        /// </summary>
        public FlowNodeExecutionStatus SetWait()
        {
            Reset();
            _type = StateType.Wait;
            return this;
        }

        public FlowNodeExecutionStatus SetReturn(object t)
        {
            Reset();
            _type = StateType.Return;
            _value = t;
            return this;
        }
        /// <summary>
        /// Unlike with Return, the node keeps running after the runner forwards this value to the
        /// consumer.
        /// </summary>
        public FlowNodeExecutionStatus SetExpose(object t)
        {
            Reset();
            _type = StateType.Expose;
            _value = t;
            return this;
        }
        public FlowNodeExecutionStatus SetReturnFromChild(object t)
        {
            Reset();
            _type = StateType.ReturnFromChild;
            _value = t;
            return this;
        }
        public FlowNodeExecutionStatus SetBreak()
        {
            Reset();
            _type = StateType.Break;
            return this;
        }
        public FlowNodeExecutionStatus SetReady()
        {
            Reset();
            _type = StateType.Ready;
            return this;
        }

        /// <summary>
        /// Every setter calls this, so a status never carries a stale task, enumerator or value
        /// into its next state.
        /// </summary>
        public void Reset()
        {
            _task = null;
            _type = StateType.None;
            _enumerator = null;
            _value = null;
        }

        public enum StateType
        {
            None = -1,
            Ready,
            VisitChild,
            Next,
            Wait,
            Return,
            ReturnFromChild,
            Expose,
            Restart,
            Break,
        }
    }

    [Serializable]
    public sealed class FlowNodePort
    {
        [UnityEngine.SerializeField]
        private int _id = 0;

        /// <summary>
        /// These are ids of connections attached to this port, resolved through the flow given to
        /// Init.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<int> _connections = new List<int>();

        private IFlow _flow;
        public FlowNodePort(int id)
        {
            _id = id;
        }
        public int Id { get { return _id; } }

        public void Init(IFlow flow, FlowNode flowNode)
        {
            _flow = flow;
        }
        public bool HasConnection()
        {
            return _connections.Count > 0;
        }
        public bool HasSingleConnection()
        {
            return _connections.Count == 1;
        }
        /// <summary>
        /// Only the first id is read, and Init must have run; callers check HasSingleConnection
        /// first.
        /// </summary>
        public FlowNodeConnection GetSingleConnection()
        {
            return _flow.GetConnection(_connections[0]);
        }
    }

    [Serializable]
    public abstract class FlowNode
    {
        [UnityEngine.SerializeField]
        private int _id = 0;

        /// <summary>
        /// Maps a port id to its index in _ports and _executeInternal; Init fills it.
        /// </summary>
        private readonly Dictionary<int, int> _portRemap = new Dictionary<int, int>();
        [UnityEngine.SerializeField]
        private List<FlowNodePort> _ports = new List<FlowNodePort>();
        private IFlow _flow;
        /// <summary>
        /// Init creates one enumerator per port, and every invocation reuses it, so a node's local
        /// state survives between calls. Creating them runs no node code yet, since an iterator
        /// body starts on its first MoveNext.
        /// </summary>
        private IEnumerator<FlowNodeExecutionStatus>[] _executeInternal;

        public int Id { get { return _id; } }
        public IFlow Flow { get { return _flow; } }
        /// <summary>
        /// The flow's Guid with the node id appended as text.
        /// </summary>
        public string Guid { get { return Flow.Guid + Id; } }
        public virtual void Init(IFlow flow, int id)
        {
            _id = id;
            Init(flow);
        }
        /// <summary>
        /// Init may run again, such as on each deserialization. The remap is then overwritten by
        /// index assignment and all port enumerators are replaced with fresh ones.
        /// </summary>
        public virtual void Init(IFlow flow)
        {
            _flow = flow;

            for (int i = 0; i < _ports.Count; i++)
            {
                _ports[i].Init(flow, this);
                _portRemap[_ports[i].Id] = i;
            }
            _executeInternal = new IEnumerator<FlowNodeExecutionStatus>[_ports.Count];
            for (int i = 0; i < _ports.Count; i++)
            {
                _executeInternal[i] = ExecuteInternal(_ports[i].Id);
            }
        }


        public FlowNodePort GetPort(int id)
        {
            int index;
            // Unknown ids return null instead of throwing, and VisitChild and Next turn that into
            // a Break.
            if (_portRemap.TryGetValue(id, out index) && 0 <= index && index < _ports.Count) return _ports[index];
            return null;
        }

        public IEnumerator<FlowNodeExecutionStatus> Execute(int portId)
        {
            // Throws KeyNotFoundException for a port id this node does not have.
            var index = _portRemap[portId];
            return _executeInternal[index];
        }

        protected abstract IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId);

        public FlowNodeExecutionStatus VisitChild(FlowNodeExecutionStatus executionStatus, int portId)
        {
            var port = GetPort(portId);
            // Zero connections and several connections both count as unwired and yield Break.
            if (port == null || !port.HasSingleConnection()) return executionStatus.SetBreak();
            var cNext = port.GetSingleConnection();
            // Value sources sit on the From side of the connection, so the child runs the
            // producing node's port.
            var node = Flow.GetNode(cNext.FromNodeId);
            var enumerator = node.Execute(cNext.FromNodePortId);
            return executionStatus.SetVisitChild(enumerator);

        }
        public FlowNodeExecutionStatus Next(FlowNodeExecutionStatus executionStatus, int portId)
        {
            var port = GetPort(portId);
            if (port == null || !port.HasSingleConnection()) return executionStatus.SetBreak();
            var cNext = port.GetSingleConnection();
            // Control moves along the connection to the receiving node's port.
            var node = Flow.GetNode(cNext.ToNodeId);
            var enumerator = node.Execute(cNext.ToNodePortId);
            return executionStatus.SetNext(enumerator);

        }
    }

}
