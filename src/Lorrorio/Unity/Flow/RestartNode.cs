/*
 * Ends the current run with a restart: the runner stops, and FlowEnumerator waits a frame and then
 * starts the run again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    [Serializable]
    public sealed class RestartNode : FlowNode
    {
        public enum Ports
        {
            Enter = 1,
            Count,

        }

        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {

            var status = new FlowNodeExecutionStatus(this);
            while (true)
            {
                yield return status.SetReady();

                // Yielded right after Ready is consumed, so every entry restarts.
                yield return status.SetRestart();
            }

        }
    }

}
