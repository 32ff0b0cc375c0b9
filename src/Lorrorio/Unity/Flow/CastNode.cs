/*
 * Passes its input through only when it is an instance of the type named by _type, and returns
 * null otherwise. With _cache on, the first non-null input is kept until Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    [Serializable]
    public sealed class CastNode : FlowNode, IStatefulNode
    {
        public enum Ports
        {
            Object,
            Return,
        }
        public object _value;
        [SerializeField]
        string _type;
        [SerializeField]
        bool _isMscorlib;
        [SerializeField]
        bool _cache = false;

        public void Reset()
        {

            _value = null;
        }
        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {

            var status = new FlowNodeExecutionStatus(this);
            while (true)
            {
                yield return status.SetReady();

                // With caching, a stored non-null value skips re-reading the input. Reset clears
                // it; Flow.Execute calls Reset on the nodes in its stateful list after each run.
                if (!_cache || _value == null)
                {
                    status = VisitChild(status, (int)Ports.Object);
                    // If Object is unwired, nothing is yielded and _value keeps its earlier
                    // contents, so the check below sees the last input or null.
                    if (!status.IsBreak)
                    {
                        yield return status;
                        _value = status.Value;
                    }
                }
                if (_value != null && RuntimeAssembly.GetType(_type, _isMscorlib).IsAssignableFrom(_value.GetType()))
                {
                    yield return status.SetReturn(_value);
                    continue;
                }
                yield return status.SetReturn(null);
            }

        }
    }

}
