/*
 * Supplies a fixed serialized string, which SetValue can replace, to whichever node reads its
 * Return port.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    [Serializable]
    public sealed class ConstStringNode : FlowNode
    {
        public enum Ports
        {
            Return,
            Count,
        }
        public void SetValue(string value)
        {
            _value = value;
        }
        [SerializeField]
        string _value;

        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {

            var status = new FlowNodeExecutionStatus(this);
            while (true)
            {
                yield return status.SetReady();
                // Each read returns _value as it is at that moment, and a null string is returned
                // as null.
                yield return status.SetReturn(_value);
            }

        }
    }

}
