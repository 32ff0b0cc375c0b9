/*
 * Flow node that routes execution by which dispatcher events fired since its last run. Init
 * subscribes one gate flag per event. Each run takes the lowest raised gate, clears all gates and
 * leaves through the matching port, or through NoEvents when none fired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core.Extensions;
using Lorrorio.Unity.Flow;
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    [Serializable]
    public sealed class EventDispatcherViewNode : FlowNode
    {
        public enum Ports
        {
            Enter,
            NoEvents,
            Gates
        }

        [SerializeField]
        private EventDispatcherBase _eventDispatcher;

        private bool[] _gates;

        public override void Init(IFlow flow)
        {
            base.Init(flow);

            if (_eventDispatcher != null)
            {
                _gates = new bool[_eventDispatcher.EventCount];
                for (int i = 0; i < _eventDispatcher.EventCount; i++)
                {
                    // A per-iteration copy is needed because a for-loop variable is shared by
                    // every lambda; without it, each listener would set index EventCount, which is
                    // out of range.
                    int gateId = i;
                    _eventDispatcher.AddListener(i, () => _gates[gateId] = true);
                }
            }
        }

        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {
            var status = new FlowNodeExecutionStatus(this);
            while (true)
            {
                yield return status.SetReady();

                if (_eventDispatcher == null)
                {
                    // With no dispatcher, the node breaks instead of taking an exit port.
                    yield return status.SetBreak();
                    continue;
                }

                int gateId = -1;

                for (int i = 0; _gates != null && i < _gates.Length; i++)
                    if (_gates[i])
                    {
                        gateId = i;
                        break;
                    }

                // All gates are cleared after the choice, so other events raised in the same
                // interval are dropped. When a dispatcher is set, this relies on Init having
                // allocated _gates.
                for (int i = 0; i < _gates.Length; i++)
                    _gates[i] = false;

                if (gateId == -1)
                {
                    yield return Next(status, (int)Ports.NoEvents);
                }
                else
                {
                    // Event ports start after Enter and NoEvents, so gate 1 leaves through port 3.
                    int nextPortId = gateId + (int)Ports.Gates;
                    gateId = -1;
                    yield return Next(status, nextPortId);
                }
            }
        }
    }

}
