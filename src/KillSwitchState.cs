/*
 * Checks the backend kill switch, then either blocks with a maintenance popup or resets data and
 * goes on with startup. Resolve stores the outcome in _block, and CheckTransition reads it
 * afterward to choose the next target, so Resolve must run first. When not blocked, every static
 * database and the asset bundle manager are reset, then the version check and the default-system
 * load run in that order.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lorrorio.Unity.BuildTools;
using Lorrorio.Localization;

public class KillSwitchState : PresentationStateImplementation
{
	[SerializeField] private PresentationHostComponent _genericServiceRequestPresentation;
	[SerializeField] private PresentationHostComponent _versionCheckPresentation;
	[SerializeField] private PresentationHostComponent _loadDefaultSystemPresentation;
	[SerializeField] private PresentationHostComponent _genericPopupPresentation;

	/// <summary>
	/// Written by Resolve and read by CheckTransition. It is set to false at the start of each
	/// Resolve pass so a block from an earlier pass does not carry over.
	/// </summary>
	private bool _block;

	public override IEnumerator<FlowExecutionStatus> Resolve ()
	{
		FlowExecutionStatus status = new FlowExecutionStatus ();

		while (true)
		{
			yield return status.SetReady ();

			_block = false;

			IKillSwitchService service = ApplicationContextProxy.ServiceLocator.Get<IKillSwitchService> ();
			IServiceRequestFactory requestFactory = service.KillSwitchFactory ();
			IEnumerator<Target> run = RunSubPresentation.Create (_genericServiceRequestPresentation)
				.AddParameter ("RequestFactory", requestFactory)
				.AddParameter ("Text", Localization.GetString ("Service_Configuration_KillSwitch"))
				.Run ("GenericServiceRequestState");
			yield return status.SetWait (run);

			// The payload comes from the sub-presentation's final Target under the key
			// "ServiceRequestStatus", and NeedsBlock on it decides the branch.
			KillSwitchStatus killSwitchStatus = run.Current.GetData<ServiceRequestStatus<KillSwitchStatus>>("ServiceRequestStatus").Payload;
			_block = killSwitchStatus.NeedsBlock ();

			if (_block)
			{
				//do popup
				IEnumerator<Target> runGenericPopup = RunSubPresentation.Create (_genericPopupPresentation)
					.AddParameter ("Layout", "ErrorRetry")
					.AddParameter ("Desc", "killswitch_maintenance_active")
					.AddParameter ("Timeout", BuildInfo.KillSwitchTimeout)
					.Run ("GenericPopupState");
				yield return status.SetWait (runGenericPopup);
			}
			else
			{
				//load dashboard (else)
				IList<IDatabase> dbs = ApplicationContextProxy.StaticDatabaseLocator.GetList<IDatabase> ();
				// Every database from the locator is reset before the asset bundle manager and
				// before either sub-presentation starts.
				for (int i = 0; i < dbs.Count; i++)
				{
					dbs [i].Reset ();
				}
				ApplicationContextProxy.AssetBundleManager.Reset ();
				yield return status.SetWait (RunSubPresentation.Create (_versionCheckPresentation).Run ("VersionCheckState"));
				yield return status.SetWait (RunSubPresentation.Create (_loadDefaultSystemPresentation).Run ("LoadDefaultSystemState"));
			}

			yield return status.SetBreak ();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition ()
	{
		FlowExecutionStatus status = new FlowExecutionStatus ();

		while (true)
		{
			yield return status.SetReady ();

			if (_block)
			{
				RelativeTarget relativeTarget = new RelativeTarget ();
				// When blocked, the target path has "~KillSwitchState" after "..", which differs
				// from the plain ".." used when startup continues.
				relativeTarget.SetPath (false, Presentation.StatesGuid, "..", "~KillSwitchState");
				yield return status.SetReturn (relativeTarget);
			}
			else
			{
				RelativeTarget relativeTarget = new RelativeTarget ();
				relativeTarget.SetPath (false, Presentation.StatesGuid, ".."); 
				yield return status.SetReturn (relativeTarget);
			}

			yield return status.SetBreak ();
		}
	}
}
