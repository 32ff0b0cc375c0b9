/*
 * Checks the PIN held by a PasswordContext against the password service while a waiting popup is
 * shown, and stores whether the request succeeded. CheckTransition then climbs two levels on
 * success, enabling the debug console if one exists, or one level on failure.
 */
using System.Collections.Generic;
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Context;
using PRIDEREN.Service;
using Opencoding.Console;
using UnityEngine;

public class VerifyPasswordState : PresentationStateImplementation
{
	[SerializeField]
	private PresentationHostComponent _genericPopupPresentation;

	bool _suceeded;
	
	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();

		while (true)
		{
			yield return flow.SetReady();
            
			// FindObjectOfType returns the first active PasswordContext among the loaded scenes,
			// so one must be present for this step.
			PasswordContext context = Object.FindObjectOfType<PasswordContext>();

			IEnumerator<IServiceRequestStatus> request = PasswordService.VerifyPassword( context.Model.GetPin() );
			
			IEnumerator<Target> flowResult = RunSubPresentation.Create( this._genericPopupPresentation )
																.AddParameter( "Layout", "WaitingPopup" )
																.AddParameter( "CoreTask", Lorrorio.Core.CoreTask.Wrap( request ) )
																.AddParameter( "Desc", Localization.GetString( "Service_Profile_VerifyPassword" ) )
																.Run( "GenericPopupState", "GenericPopupWaitingState" );

			yield return flow.SetWait( flowResult );
			
			// Reads the request's last status after the popup's flow ends; any state other than
			// Success counts as failure.
			this._suceeded = request.Current.State == ServiceRequestStatusState.Success;
            
			// End of async processing.
			yield return flow.SetBreak();
		}
	}
	

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();
		
		while( true )
		{
			yield return flow.SetReady();
			
			RelativeTarget relativeTarget = new RelativeTarget();
			
			if( this._suceeded )
			{
				// On success the path climbs two levels instead of one.
				relativeTarget.SetPath( false, Presentation.StatesGuid, "..", ".." );

				if( DebugConsole.Instance != null )
				{
					DebugConsole.Instance.enabled = true;
				}
			}
			else
			{
				relativeTarget.SetPath( false, Presentation.StatesGuid, ".." );
			}

			yield return flow.SetReturn( relativeTarget );
			
			yield return flow.SetBreak();
		}
	}
}
