/*
 * Shows the subscription plan popup as a presentation state. Preload loads or reactivates its
 * scene through SceneCache, and Exit only deactivates it rather than unloading it. Resolve waits
 * for the popup context, keeps it in a field, and hands the popup view the Vip object stored under
 * Vip in the active target's data, or null if none was passed. CheckTransition returns to the
 * parent state on a Close event and only logs on Confirm.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using PRIDEREN.Context;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.View;
using UnityEngine;

public class SubscriptionPlanPoupParameters
{
	public VIPType m_eType;
	public int m_iTier;
}

public class SubscriptionPlanPopupState : PresentationStateImplementation
{
	[SerializeField]
	private PresentationStateContextRepo _contextRepo;

	[SerializeField]
	private SubscriptionPlanPopupEventDispatcher _eventDispatcher;

	SubscriptionPlanPopupContext _context;
	private DropChancePoupParameters _parameters;

	private string _sceneName = "scene_UI_SubscriptionPlanPopup";

	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();

		while( true )
		{
			yield return flow.SetReady();

			yield return flow.SetWaitCoroutine( StartCoroutine( SceneCache.LoadOrActivate( this._sceneName ) ) );
			yield return flow.SetBreak();
		}
	}
	

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();

		// Start of async processing.
		while( true )
		{
			yield return flow.SetReady();

			// Wait for context to load
			IEnumerator<SubscriptionPlanPopupContext> context = this._contextRepo.WaitContext<SubscriptionPlanPopupContext>();

			// The first MoveNext checks whether the context is available at once; the full wait
			// only runs when Current is still null after that step.
			if( context.MoveNext() && context.Current == null )
			{ 
				yield return flow.SetWait( context );
			}
			
			// If the context is still missing, one more frame is waited. If it is still null after
			// that, the view setup is skipped and Resolve ends without storing a context.
			if( context.Current == null )
			{ 
				yield return flow.SetWaitFrame();
			}

			if( context.Current != null )
			{
				this._context = context.Current;

				UGUISubscriptionPlanPopupView popupView = this._context.PopupView;

				Vip storeVip = null;

				Presentation.ActiveTarget.TryGetData( "Vip", out storeVip );

				popupView.SetDisplayData( storeVip );
			}

			yield return flow.SetBreak();
		}
	}
	

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus fes = new FlowExecutionStatus();
		
		RelativeTarget gotoRT = new RelativeTarget();
		
		// These gates are local to this enumerator and are cleared at the end of every pass,
		// whether or not one fired.
		EventGates eventGates = new EventGates( this._eventDispatcher );

		while( true )
		{
			yield return fes.SetReady();
			
			gotoRT.Reset();

			// if the filestate call that we need to hot reload, we just do it
			int gateId = -1;
			if( ( gateId = eventGates.FirstGateId() ) != -1 )
			{
				switch( ( SubscriptionPlanPopupEvents )gateId )
				{
					case SubscriptionPlanPopupEvents.Close:
						// Gives the target a name as well as pointing it at the parent state.
						gotoRT.SetName( ConfirmationPopupEvents.Close.ToString() ).SetPath( false, Presentation.StatesGuid, ".." );
						break;

					case SubscriptionPlanPopupEvents.Confirm:
						
						Debug.Log( "Nothing to confirm." );
						break;
				}
			}

			eventGates.ResetGates();

			if( gotoRT.IsSet )
			{
				// State transition
				yield return fes.SetReturn( gotoRT );
			}

			yield return fes.SetRestart();
		}
	}
	
	public override IEnumerator<FlowExecutionStatus> Exit()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();

		while( true )
		{	
			yield return flow.SetReady();

			SceneCache.Deactivate( this._sceneName );

			yield return flow.SetBreak();
		}
	}
}
