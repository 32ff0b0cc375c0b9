/*
 * Calls the method described by _methodSignature through MethodCache, with arguments taken from
 * the ports from Parameters onward. Entered from any port other than Return, it continues along
 * Exit; read on Return, it hands the method's result to the reader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    [Serializable]
    public sealed class MethodNode : FlowNode
    {
        public enum Ports
        {
            Enter,
            Exit,
            This,
            Return,
            Parameters,
        }

        [SerializeField]
        MethodInfoSignature _methodSignature;
        public MethodInfoSignature MethodSignature { get { return _methodSignature; } }
        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {

            var status = new FlowNodeExecutionStatus(this);
            var startIndex = (int)Ports.Parameters;
            // Allocated once per port enumerator and refilled on every invocation.
            var parameters = new object[_methodSignature.Parameters.Count];
            while (true)
            {
                yield return status.SetReady();

                for (int i = 0; i < parameters.Length; i++)
                {
                    // Argument i comes from port Parameters + i; for example, the second argument
                    // of a two-argument method comes from port 5.
                    status = VisitChild(status, startIndex + i);
                    // An unwired argument is passed as null without yielding, so it does not stop
                    // the node.
                    if (status.IsBreak)
                    {
                        parameters[i] = null;
                        continue;
                    }
                    yield return status;
                    parameters[i] = status.Value;
                }

                object retVal = null;
                if (_methodSignature.IsStatic)
                {
                    retVal = MethodCache.Invoke(_methodSignature, parameters);
                }
                else
                {
                    // An instance method needs a target from This. If This is unwired, the Break
                    // drops the node and the call is skipped.
                    yield return VisitChild(status, (int)Ports.This);
                    if (status.IsBreak) continue;
                    retVal = MethodCache.Invoke(_methodSignature, status.Value, parameters);
                }
                if (portId == (int)Ports.Return)
                {
                    yield return status.SetReturn(retVal);
                    continue;
                }
                else
                {
                    yield return Next(status, (int)Ports.Exit);
                }

            }

        }
    }

}
