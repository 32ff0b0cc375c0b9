/*
 * A flow node that runs a nested Presentation from another host. It gathers a value for each of
 * the nested presentation's Keys from child ports, runs the nested presentation on its target
 * path, and waits for it to finish. It then routes to an exit port chosen by the name of the
 * target the nested run yielded last.
 */
using System;
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    [Serializable]
    public sealed class SubPresentationNode : FlowNode
    {
        public enum Ports
        {
            Enter,
            DefaultExit,
            Keys,
            ExitNames,
        }
        [SerializeField]
        PresentationHostComponent _host;
        [SerializeField]
        List<string> _target = new List<string>();
        [SerializeField]
        List<string> _exitNames = new List<string>();
        public Presentation Presentation
        {
            get
            {
                return _host.Presentation;
            }
        }
        /// <summary>
        /// ReferenceEquals checks for an unassigned field rather than using Unity's overloaded null
        /// test, then links the nested host under this flow's host.
        /// </summary>
        public override void Init(IFlow flow)
        {
            base.Init(flow);
            if (!ReferenceEquals(_host, null))
            {
                _host.SetParentHost(flow.Host);
            }
        }
        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {
            var status = new FlowNodeExecutionStatus(this);
            // Keys are read once, and the parameter array is reused on every pass.
            var keys = _host.Presentation.Keys;
            var parameters = new object[keys.Count];
            for (;;)
            {
                yield return status.SetReady();
                for (var i = 0; i < keys.Count; i++)
                {
                    // Child port for key i is Keys + i; a break leaves that parameter null instead
                    // of waiting on the child.
                    status = VisitChild(status, (int)Ports.Keys + i);
                    if (status.IsBreak)
                    {
                        parameters[i] = null;
                    }
                    else
                    {
                        yield return status;
                        parameters[i] = status.Value;
                    }
                }
                var run = _host.Presentation.Run(_target, parameters);
                yield return status.SetWait(run);
                // The name comes from the last target the nested run yielded.
                var exitOutputName = run.Current.Name;
                if (string.IsNullOrEmpty(exitOutputName) ||
                    _exitNames.IndexOf(exitOutputName) == -1)
                {
                    // An empty name or one not listed in _exitNames goes to DefaultExit.
                    yield return Next(status, (int)Ports.DefaultExit);
                }
                else
                {
                    var exitPort = _exitNames.IndexOf(exitOutputName);
                    // Exit ports follow the key ports. Example: with three keys and a name at
                    // index 1 of _exitNames, the port is 2 + 3 + 1 = 6.
                    yield return Next(status, (int)Ports.Keys + keys.Count + exitPort);
                }
            }
        }
    }
}
