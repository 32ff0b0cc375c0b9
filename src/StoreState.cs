/*
 * Runs the store screen as a presentation state. Preload clears the event gates and loads the
 * store scene additively before hiding the loading screen. Resolve runs the default-system
 * sub-presentation, waits for the StoreContext and enables its controller. CheckTransition polls
 * the gates fed by the generic event dispatcher on each pass, and a Close event sends the flow to
 * the parent state. Exit destroys the context root, sets the analytics store-open method back to
 * TopBar and unloads the scene.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using PRIDEREN.Context;
using PRIDEREN.Events;
using PRIDEREN.Service;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoreState : PresentationStateImplementation
{
	private const string SceneName = "scene_UI_Store";
	
	[SerializeField]
	private PresentationStateContextRepo _contextRepo;

	[SerializeField]
	private GenericStateEventDispatcher _eventDispatcher;
	
	[SerializeField]
	private PresentationHostComponent _loadDefaultSystemPresentation;

	private EventGates _eventGates;

	private void Awake()
	{
		// The gates are built in Awake, so the same instance exists before Preload resets it and
		// CheckTransition reads it.
		_eventGates = new EventGates( this._eventDispatcher );
	}


	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();
		
		// Start of async processing.
		while( true )
		{
		yield return flow.SetReady();
		
			// Gates are cleared on each preload, so a Close raised while the store was away (the potion
			// popup's, on the same dispatcher) does not close it at once.
			_eventGates.ResetGates();

			// Load Store scene additively
			yield return flow.SetWaitAsyncOperation( SceneManager.LoadSceneAsync( SceneName, LoadSceneMode.Additive ) );
		
			ApplicationContextProxy.ShowLoadingScreen( false );

			yield return flow.SetBreak();
		}
	}


	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();

		while( true )
		{
			yield return flow.SetReady();

			// Load UI dependencies.
			yield return flow.SetWait( RunSubPresentation.Create( _loadDefaultSystemPresentation ).Run( "LoadDefaultSystemState" ) );

			// Setup controller
			IEnumerator<StoreContext> context = this._contextRepo.WaitContext<StoreContext>();

			// Waiting on the enumerator leaves Current holding the StoreContext once it is
			// available, and the next line reads it.
			yield return flow.SetWait( context );

			StoreController storeController = context.Current.StoreController;

			storeController.enabled = true;

			// End of async processing.
			yield return flow.SetBreak();
		}
	}
	

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{		
		FlowExecutionStatus flow = new FlowExecutionStatus();
		RelativeTarget relativeTarget = new RelativeTarget();

		while( true )
		{
			yield return flow.SetReady();
			
			relativeTarget.Reset();
			
			// A value of -1 means no gate has fired. Otherwise the id is cast to
			// GenericStateEvents, and any id other than Close sets no target.
			int gateId = -1;
			
			// Event Gates
			{
				if( ( gateId = _eventGates.FirstGateId() ) != -1 )
				{
					switch( (GenericStateEvents)gateId )
					{
						case GenericStateEvents.Close:
						{
							relativeTarget.SetPath( false, Presentation.StatesGuid, ".." );
						}
						break;
					}
				}
			}

			// Gates are cleared on every pass whether or not one fired. Only the first gate found
			// is handled, so any other gate raised in the same pass is dropped.
			_eventGates.ResetGates();
			
			if( relativeTarget.IsSet )
			{
				// State transition
				yield return flow.SetReturn( relativeTarget );
			}
			
			yield return flow.SetRestart();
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
			StoreContext context = _contextRepo.GetContext<StoreContext>();

			// Clean up
			UnityEngine.Object.DestroyImmediate( context.Root );
			// Resets the store-opening method recorded in MixpanelManager to TopBar on every exit,
			// so the next visit reports TopBar unless something sets another method first.
			SingletonBehaviour<MixpanelManager>.Instance.OpenStoreMethod = MixpanelManager.StoreMethod.TopBar;

			// Unload Store scene
			Scene scene = SceneManager.GetSceneByName( SceneName );

			if( scene.IsValid() && scene.isLoaded )
			{
				yield return flow.SetWaitAsyncOperation( SceneManager.UnloadSceneAsync( SceneName ) );
			}
			
			yield return flow.SetBreak();
		}
	}
}
