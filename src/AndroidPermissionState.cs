/*
 * Asks once for Android external storage write permission. Resolve shows an explanation popup only
 * when no request was recorded and the permission is missing, then runs the system request and
 * waits. CheckAndroidPermission polls _isRequesting each frame until the request callbacks or the
 * focus and resume handlers clear it. The HasRequestedPermission preference is written afterwards,
 * so later runs skip the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using Lorrorio.Localization;
using Lorrorio.Core;

public class AndroidPermissionState : PresentationStateImplementation
{
	[SerializeField] PresentationHostComponent _genericPopupPresentation;

	/// <summary>
	/// True while the system request is pending. Either callback, regaining focus, or resuming ends
	/// the wait.
	/// </summary>
	bool _isRequesting;

	private System.Collections.IEnumerator CheckAndroidPermission()
	{
		if (!UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
		{
			_isRequesting = true;

			Debug.Log("Request external storage");
			UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE
				,() => { Debug.Log("Success"); _isRequesting = false; }
				,() => { Debug.Log("Failure"); _isRequesting = false; }
			);

			Debug.Log("Waiting for user");
			while (_isRequesting)
			{
				yield return null;
			}

			Debug.Log("Done");
		}

		// Written even when permission was already granted, so the key records that the check ran,
		// not that permission was granted.
		PlayerPrefs.SetInt("HasRequestedPermission", 1);
	}

	/// <summary>
	/// Regaining focus or resuming also stops the wait, so the loop cannot hang when the system dialog
	/// does not call back.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			_isRequesting = false;
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
		{
			_isRequesting = false;
		}
	}

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

		// We show a popup to request WRITE_EXTERNAL_STORAGE write permission
		// Only display it once to comply Play Store policies.
		if (!PlayerPrefs.HasKey("HasRequestedPermission")
		 && !UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
		{
			IEnumerator<Target> errorPopup = RunSubPresentation.Create(_genericPopupPresentation)
				.AddParameter("Layout", "ErrorRetry")
				.AddParameter("Title", Localization.GetString("Android_Permission_Title").ToUpper())
				.AddParameter("Desc",  Localization.GetString("Android_Permission_Description"))
				.AddParameter("Button0", Localization.GetString("General_OkButton"))
				.Run("GenericPopupState");
				
			yield return status.SetWait(errorPopup);
			// The request runs as a coroutine on this component and the flow waits for it, so the
			// state ends only after the player answers or the app comes back.
			yield return status.SetWaitCoroutine(StartCoroutine(CheckAndroidPermission()));
		}

			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();

		while (true)
		{
			yield return status.SetReady();

			RelativeTarget targetState = new RelativeTarget();
			targetState.SetPath(false, Presentation.StatesGuid, "..");
			yield return status.SetReturn(targetState);

			yield return status.SetBreak();
		}
	}
}
