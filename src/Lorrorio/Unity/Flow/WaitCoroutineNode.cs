/*
 * Pulls an IEnumerator from the node on the Enumerator port and waits for it to finish. It then
 * returns the enumerator's last Current when entered through Return, or continues through Exit
 * otherwise, looping so that later entries reuse the same coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


namespace Lorrorio.Unity.Flow
{
	/// <summary>
	/// Waits for the given coroutine to finish.
	/// </summary>
	[Serializable]
	public sealed class WaitCoroutineNode : FlowNode
	{
		public enum Ports
		{
			Enter      = 0,
			Exit       = 1,
			Enumerator = 2,
			Return     = 3,
		}

        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {
            FlowNodeExecutionStatus status = new FlowNodeExecutionStatus(this);

            while (true)
            {
                yield return status.SetReady();

                yield return VisitChild(status, (int)Ports.Enumerator);

                // A value that is not an IEnumerator becomes null.
                var routine = status.Value as IEnumerator;

                // Waits only when the child actually returned; otherwise the routine is not waited
                // on.
                if (status.IsReturnFromChild)
                    yield return status.SetWait(routine);

                if (portId == (int)Ports.Return)
                {
                    // Current is whatever the routine last yielded, or null when there is no
                    // routine.
                    yield return status.SetReturn(routine != null ? routine.Current : null);
                }
                else
                {
                    yield return Next(status, (int)Ports.Exit);
                }
            }
        }
    }
}
