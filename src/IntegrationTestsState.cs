/*
 * A presentation flow state whose two coroutines never finish: each loop yields a ready status,
 * followed by a break from Resolve or a restart from CheckTransition. Each coroutine creates one
 * status object and reuses it for every yield.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using UnityEngine;

public class IntegrationTestsState : PresentationStateImplementation
{
    [SerializeField] private PresentationHostComponent _configurationPresentation;

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();
        
        // The loop never exits on its own, so the coroutine ends only when the flow driving it
        // stops calling MoveNext.
        while (true)
        {
            yield return status.SetReady();

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();
        
        while (true)
        { 
            yield return status.SetReady();
        
            yield return status.SetRestart();
        }
    }
}
