/*
 * Branches control flow on a boolean. Each time the node is entered it reads a value from the node
 * wired to Condition, then continues at the node wired to True or False.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    [Serializable]
    public sealed class BinaryConditionNode : FlowNode
    {
        public enum Ports
        {
            Enter,
            Condition,
            True,
            False,
        }

        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {
            var status = new FlowNodeExecutionStatus(this);
            while (true)
            {
                yield return status.SetReady();
                yield return VisitChild(status, (int)Ports.Condition);
                // An unwired Condition makes the runner drop this node at the Break, so resuming
                // here only rearms it at Ready.
                if (status.IsBreak) continue;
                yield return Next(status, (bool)status.Value ? (int)Ports.True : (int)Ports.False);
            }
        }
    }

}
