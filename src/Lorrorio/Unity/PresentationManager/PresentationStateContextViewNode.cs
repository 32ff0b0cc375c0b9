/*
 * A flow node that returns one field of a context object stored in a repository under a type name.
 * Each execution waits for the ready signal and returns null when no type or repository is set. It
 * may then wait until the repository holds that context, and it reads the field through a cache,
 * using the port id as the field index. The enumerator loops forever, so the same instance serves
 * repeated executions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Lorrorio.Unity.Flow;
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    [Serializable]
    public sealed class PresentationStateContextViewNode : FlowNode
    {
        [SerializeField]
        string _contextType;
        [SerializeField]
        List<string> _fieldNames;
        [SerializeField]
        PresentationStateContextRepo _repo;
        [SerializeField]
        bool _shouldWait = true;
        public enum Ports
        {
            Fields,
        }
        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {
            var status = new FlowNodeExecutionStatus(this);
            for (;;)
            {
                // Each pass begins by signalling ready, then produces exactly one return value
                // before looping.
                yield return status.SetReady();
                if (string.IsNullOrEmpty(_contextType) || _repo == null)
                {
                    yield return status.SetReturn(null);
                    continue;
                }
                // When waiting is off, a missing context makes the node return null.
                if (_shouldWait && !_repo.HasContext(_contextType))
                {
                    // Suspends the node until WaitContext ends, which happens only once the
                    // repository reports the context.
                    yield return status.SetWait(WaitContext());
                }
                if (!_repo.HasContext(_contextType))
                {
                    yield return status.SetReturn(null);
                    continue;
                }
                var context = _repo.GetContext(_contextType);
                if (context == null)
                {
                    yield return status.SetReturn(null);
                    continue;
                }
                // The port id is passed to the cache as the field index.
                var fieldIndex = portId;
                var contextField = PresentationStateContextFieldCache.GetField(context, fieldIndex);
                var fieldValue = contextField.GetValue(context);
                yield return status.SetReturn(fieldValue);
            }
        }
        /// <summary>
        /// Checks the repository once per frame and never times out.
        /// </summary>
        IEnumerator WaitContext()
        {
            while (!_repo.HasContext(_contextType))
            {
                yield return null;
            }
        }
    }
}
