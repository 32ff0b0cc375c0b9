/*
 * Runs another flow asset as a sub-flow. On each entry it evaluates the nodes wired to its
 * parameter ports, passes their values by key to the child flow's start node, and waits for that
 * routine. It then either returns the result or continues through Exit. The coroutine loops
 * forever, yielding FlowNodeExecutionStatus steps, so one enumerator serves repeated entries.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


namespace Lorrorio.Unity.Flow
{
	/// <summary>
	/// This node executes the given FlowHost as a child flow.
	/// </summary>
	[Serializable]
	public sealed class SubFlowNode : FlowNode
	{
		/// <summary>
		/// Parameter ports start at 3, and the i-th key of the start node reads port 3 + i.
		/// </summary>
		public enum Ports
		{
			Enter      = 0,
			Exit       = 1,
			Return     = 2,
			Parameters = 3,
		}


		[SerializeField]
        private FlowScriptableObject _flowHost;

		public override void Init(IFlow flow)
		{
			base.Init(flow);

			// For cross referencing, we need to set parent same as this flow
			_flowHost.SetParentHost(flow.Host);
		}

        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {
            FlowNodeExecutionStatus status = new FlowNodeExecutionStatus(this);

            const int startIndex = (int)Ports.Parameters;

            var startNode = _flowHost.Flow.StartNode;
            // The array is sized once, from the start node's key count, when the coroutine starts.
            var parameters = new object[startNode.Keys.Count];

            // iterate flow. @coroutine
            while (true)
            {
                yield return status.SetReady();

                // Visit parameter nodes and acquire it.
                for (int i = 0; i < parameters.Length; ++i)
                {
                    yield return VisitChild(status, i + startIndex);

                    // A break from a parameter child gives null for that argument instead of
                    // stopping the call.
                    if (status.IsBreak)
                        parameters[i] = null;
                    else
                        parameters[i] = status.Value;
                }

                // Communicating with called flow(StartNode)
                var arguments = new Dictionary<string, object>();

                for (int i = 0; i < startNode.Keys.Count; ++i)
                {
                    var paramKey = startNode.Keys[i];
                    // Keys and values are paired by position.
                    arguments[paramKey] = parameters[i];
                }

                var routine = _flowHost.Flow.StartNode.Execute(arguments);

                yield return status.SetVisitChild(routine);

                // Done.
                if (portId == (int)Ports.Return)
                {
                    yield return status.SetReturn(status.Value);
                }
                else
                {
                    yield return Next(status, (int)Ports.Exit);
                }
            }
        }
    }
}
