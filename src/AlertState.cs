/*
 * Polls a kill switch service while polling is on, and runs a configuration state when the result
 * says the app must be blocked. CheckTransition loops once per frame, and StartKillSwitchPolling
 * and StopKillSwitchPolling toggle the flag it reads. Resuming or regaining focus sets
 * _forceCheck, which refreshes network time and checks at once rather than waiting for the pull
 * interval. A resume after a pause longer than 120 seconds also asks for the password again when
 * the build requires one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using Lorrorio.Core;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using Lorrorio.Unity.BuildTools;
using Lorrorio.Localization;

/// <summary>
/// Alert State.
/// Tries to fetch kill switch values periodically
/// </summary>
public class AlertState : PresentationStateImplementation
{
	[SerializeField] PresentationHostComponent _configurationPresentation;
	[SerializeField] PresentationHostComponent _genericPopupPresentation;
	[SerializeField] PresentationHostComponent _passwordPresentation;

	/// <summary>
	/// Set only through StartKillSwitchPolling. While it is false, the loop just waits a frame and
	/// restarts.
	/// </summary>
	bool           _checking;
	bool           _forceCheck;
	bool           _checkPassword;
	bool           _initialized;
	float          _pauseStartTime;

	private void Start()
	{
		_initialized = true;
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			if (_checking)
			{
				// @ SERVER-932
				if (_checkPassword && BuildInfo.RequirePassword)
				{
					yield return status.SetWait(RunSubPresentation.Create(_passwordPresentation).Run("PasswordState"));
					_checkPassword = false;
				}

			if (_forceCheck)
			{
				IEnumerator<IServiceRequestStatus> dateRequest = ProfileService.GetServerDate();
				yield return status.SetWait(dateRequest);
				if (dateRequest.Current.State == ServiceRequestStatusState.Success)
				{
					var response = dateRequest.Current as ServiceRequestStatus;
					NetworkTime.SetNetworkTime(((ServiceQaGetTime)response.Payload).Timestamp);
				}
			}

				IKillSwitchService service = ApplicationContextProxy.ServiceLocator.Get<IKillSwitchService>();
				// Duration makes the gap positive whichever time is later. For example, with a
				// LastCheck 50 seconds ago and an interval of 60, no check runs yet.
				TimeSpan elapsed = service.LastCheck - DateTime.Now;
				if (_forceCheck || elapsed.Duration().TotalSeconds >= BuildInfo.KillSwitchPullInterval)
				{
					IEnumerator<IServiceRequestStatus> request = service.KillSwitch();
					yield return status.SetWait(request);
					if (request.Current.State == ServiceRequestStatusState.Success)
					{
						var requestStatus = request.Current as ServiceRequestStatus<KillSwitchStatus>;
						if (requestStatus.Payload.NeedsBlock())
						{
							yield return status.SetWait(RunSubPresentation.Create(_configurationPresentation).Run("ConfigurationState"));
						}
						
						// Cleared only on success. After a failure the retry popup runs and
						// _forceCheck is set again, so the check repeats until a request succeeds.
						_forceCheck = false;
					}
					else
					{
						BootLoadingController bootLoading = GameObject.FindObjectOfType<BootLoadingController>();
						if (bootLoading != null)
							bootLoading.StopLoading();

						IEnumerator<Target> runGenericPopup = RunSubPresentation.Create(_genericPopupPresentation).
							AddParameter("Layout", "ErrorRetry").
							AddParameter("Title", Localization.GetString("General_NetworkError")).
							AddParameter("Desc", Localization.GetString("Network_NoResponse")).
							AddParameter("Button0", Localization.GetString("General_Retry")).
							Run("GenericPopupState");
						yield return status.SetWait(runGenericPopup);

						_forceCheck = true;
					}
				}
			}    
		  
			yield return status.SetWaitFrame();
			yield return status.SetRestart();
		}
	}
	
	public void StartKillSwitchPolling()
	{
		_checking = true;
	}
	
	public void StopKillSwitchPolling()
	{
		_checking = false;
	}
		
	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			_forceCheck = true;

			// Measures real time since the pause began against 120 seconds. Copying _initialized
			// means a resume before Start has run does not ask for the password.
			if (Time.realtimeSinceStartup - _pauseStartTime > 120f)
			{
				// @ SERVER-932
				_checkPassword = _initialized;
			}
		}
		else
		{
			_pauseStartTime = Time.realtimeSinceStartup;
		}
	}

	private void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			_forceCheck = true;
		}
	}
}
