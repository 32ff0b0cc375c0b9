/*
 * The entry node of a flow. Its Out port passes control to the node connected to Out, and each
 * further port returns one query value stored by Execute(queries), indexed from the Queries port.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    [Serializable]
    public sealed class StartNode : FlowNode
    {
        public enum Ports
        {
            Out,
            Queries,
        }

        [SerializeField]
        List<string> _keys = new List<string>();
        public IList<string> Keys { get { return _keys; } }
        readonly List<object> _values = new List<object>();

        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {

            var status = new FlowNodeExecutionStatus(this);
            if (portId == (int)Ports.Out)
            {
                while (true)
                {
                    yield return status.SetReady();
                    yield return Next(status, (int)Ports.Out);
                }
            }
            // Query ports are numbered from Queries; for example, port 3 reads _values[2].
            var index = portId - (int)Ports.Queries;
            while (true)
            {
                yield return status.SetReady();
                yield return status.SetReturn(_values[index]);
            }
        }

        public IEnumerator<FlowNodeExecutionStatus> Execute(IDictionary<string, object> queries)
        {
            _values.Clear();
            for (int i = 0; i < _keys.Count; i++)
            {
                // A key missing from queries throws KeyNotFoundException, and the values keep the
                // order of _keys.
                _values.Add(queries[_keys[i]]);
            }
            // Returns the same long-lived Out enumerator that Execute(0) gives.
            return Execute((int)Ports.Out);
        }
    }
}
