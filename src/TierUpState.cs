/*
 * Shows the tier-up screen as a presentation state. Preload loads its scene additively.
 * CheckTransition returns to the parent state when the dispatcher raises TierUpEvent.Exit. Exit
 * destroys the context root.
 */
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.Context;
using UnityEngine;
using UnityEngine.SceneManagement;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;

public class TierUpState : PresentationStateImplementation
{
	private const string SceneName = "scene_UI_TierUp";

	[SerializeField]
	private PresentationStateContextRepo _contextRepo;

	[SerializeField]
	private TierUpEventDispatcher _eventDispatcher;
		
	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();
		
		// Start of async processing.
		while( true )
		{
		yield return flow.SetReady();
		
			// Load TierUp scene additively
			yield return flow.SetWaitAsyncOperation( SceneManager.LoadSceneAsync( SceneName, LoadSceneMode.Additive ) );
			
			yield return flow.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus fes = new FlowExecutionStatus();
		
		RelativeTarget gotoRT = new RelativeTarget();
		
		// These gates are local to this enumerator and are reset at the end of every pass, whether
		// or not one fired.
		EventGates eventGates = new EventGates( this._eventDispatcher );

		while( true )
		{
			yield return fes.SetReady();
			
			gotoRT.Reset();

			int gateId = -1;
			
			if( ( gateId = eventGates.FirstGateId() ) != -1 )
			{
				// Any id other than Exit leaves the target unset, so the pass only clears the
				// gates and restarts.
				switch( (TierUpEvent)gateId )
				{
					case TierUpEvent.Exit:
					{
						gotoRT.SetPath( false, Presentation.StatesGuid, ".." );
						
						break;
					}
				}
				
				if( gotoRT.IsSet )
				{
					// State transition
					yield return fes.SetReturn( gotoRT );
				}
			}

			eventGates.ResetGates();
			yield return fes.SetRestart();
		}
	}
	
	public override IEnumerator<FlowExecutionStatus> Exit()
	{		
		FlowExecutionStatus flow = new FlowExecutionStatus();
		
		// Start of async processing.
		while( true )
		{
		yield return flow.SetReady();
		
			// Get context for any clean-up
			TierUpContext context = _contextRepo.GetContext<TierUpContext>();

			// Clean up
			UnityEngine.Object.DestroyImmediate( context.Root );
			
			yield return flow.SetBreak();
		}
	}
}
