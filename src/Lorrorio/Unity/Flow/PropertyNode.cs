/*
 * Reads or writes the property described by _propertyInfoSignature through PropertyCache. Entered
 * on Enter, it takes the target from This unless the property is static, sets the value read from
 * Set, and continues along Exit. Read on Get, it returns the property's current value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    [Serializable]
    public sealed class PropertyNode : FlowNode
    {
        public enum Ports
        {
            Enter,
            Exit,
            Set,
            Get,
            This,
        }

        [SerializeField]
        PropertyInfoSignature _propertyInfoSignature;

        public PropertyInfoSignature PropertyInfoSignature { get { return _propertyInfoSignature; } }
        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {

            var status = new FlowNodeExecutionStatus(this);
            // Each port enumerator runs only the branch for its own port, and both branches loop
            // forever.
            if (portId == (int)Ports.Enter)
            {
                while (true)
                {
                    yield return status.SetReady();

                    object thisObject = null;
                    if (!_propertyInfoSignature.IsStatic)
                    {
                        yield return VisitChild(status, (int)Ports.This);
                        if (status.IsBreak) continue;
                        thisObject = status.Value;
                    }
                    yield return VisitChild(status, (int)Ports.Set);
                    // An unwired Set, like an unwired This above, drops the node at the Break and
                    // writes nothing.
                    if (status.IsBreak) continue;

                    PropertyCache.Set(_propertyInfoSignature, thisObject, status.Value);

                    yield return Next(status, (int)Ports.Exit);
                }
            }
            if (portId == (int)Ports.Get)
            {
                while (true)
                {
                    yield return status.SetReady();

                    object thisObject = null;
                    if (!_propertyInfoSignature.IsStatic)
                    {
                        yield return VisitChild(status, (int)Ports.This);
                        if (status.IsBreak) continue;
                        thisObject = status.Value;
                    }
                    yield return status.SetReturn(PropertyCache.Get(_propertyInfoSignature, thisObject));
                }
            }
            // Any other port, such as Exit or This, reaches this line. Init only creates the
            // enumerator, so the exception surfaces on its first MoveNext.
            throw new ArgumentOutOfRangeException("portId");

        }
    }

}
