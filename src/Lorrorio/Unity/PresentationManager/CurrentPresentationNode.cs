/*
 * Flow node that returns values from the host's current presentation, chosen by the port it was
 * entered on.
 */
using System;
using System.Collections.Generic;
using Lorrorio.Core.Extensions;
using Lorrorio.Unity.Flow;
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    [Serializable]
    public sealed class CurrentPresentationNode : FlowNode
    {
        public enum Ports
        {
            Presentation,
            Keys,
            CurrentTransition = 100
        }

        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {
            var status = new FlowNodeExecutionStatus(this);
            // The as cast yields null when the flow host is not an IPresentationHost.
            var host = Flow.Host as IPresentationHost;
            while (true)
            {
                // Each pass reports ready, then returns one value, and the loop repeats so the
                // node can run again on the same port.
                yield return status.SetReady();
                switch (portId)
                {
                    case (int)Ports.Presentation:
                        yield return status.SetReturn(host.Presentation);
                        break;
                    case (int)Ports.CurrentTransition:
                        yield return status.SetReturn(host.Presentation.CurrentTransition);
                        break;

                    default:
                        // Any port other than 0 and 100 maps to a parameter index counted from
                        // Keys (1); for example, port 3 reads Parameters[2].
                        int index = portId - (int)Ports.Keys;
                        yield return status.SetReturn(host.Presentation.Parameters[index]);
                        break;
                }
            }
        }
    }

}
