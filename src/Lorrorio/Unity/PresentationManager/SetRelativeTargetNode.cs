/*
 * A flow node that exposes a RelativeTarget built from its serialized name, path, top-of-stack
 * flag and back count, then continues through its Exit port.
 */
using System;
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    [Serializable]
    public sealed class SetRelativeTargetNode : FlowNode
    {
        public enum Ports
        {
            Enter,
            Exit,
            Queries,
        }
        [SerializeField]
        int _backCount;
        [SerializeField]
        bool _fromTopOfStack;
        [SerializeField]
        string _name;
        [SerializeField]
        List<PathElement> _target = new List<PathElement>();
        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {
            // The target is built once per execution enumerator, and every pass of the loop
            // exposes the same instance.
            var relativeTarget = new RelativeTarget();
            relativeTarget
                .SetName(_name)
                .SetPath(_fromTopOfStack, _target)
                .SetBackCount(_backCount);
            var status = new FlowNodeExecutionStatus(this);
            for (;;)
            {
                yield return status.SetReady();
                yield return status.SetExpose(relativeTarget);
                yield return Next(status, (int)Ports.Exit);
            }
        }
    }
}
