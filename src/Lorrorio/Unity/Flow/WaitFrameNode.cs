/*
 * Inserts a single wait step between entry and Exit. The loop lets the same enumerator handle
 * every later entry.
 */
using System;
using System.Collections.Generic;


namespace Lorrorio.Unity.Flow
{
	/// <summary>
	/// Waits for next frame.
	/// </summary>
	[Serializable]
	public sealed class WaitFrameNode : FlowNode
	{
		public enum Ports
		{
			Enter      = 0,
			Exit       = 1,
		}

        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {
            FlowNodeExecutionStatus status = new FlowNodeExecutionStatus(this);

            while (true)
            {
                yield return status.SetReady();
                
                // A wait with no routine attached.
                yield return status.SetWait();
                
                yield return Next(status, (int)Ports.Exit);
            }
        }
    }
}
