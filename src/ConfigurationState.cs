/*
 * Runs the startup configuration sequence, then hands control back to the parent state. Resolve
 * chains sub-presentations in a fixed order: refresh configuration, then an optional kill switch
 * check. A block holds the player on a popup and then starts over from the refresh. The version
 * check, fetching the server date into NetworkTime and loading the default system scenes follow.
 * Backend calls go through the generic backend request presentation with a request factory and
 * localized text, and their results are read back from the Target each sub-presentation ends with.
 */
using System.Collections.Generic;
using Lorrorio.Localization;
using Lorrorio.Unity.BuildTools;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using UnityEngine;
using System.Linq;

public class ConfigurationState : PresentationStateImplementation
{
	[SerializeField]
	private PresentationHostComponent _genericBackendServiceRequestPresentation;

	[SerializeField]
	private PresentationHostComponent _genericPopupPresentation;

	[SerializeField]
	private PresentationHostComponent _versionCheckPresentation;

	[SerializeField]
	private PresentationHostComponent _loadDefaultSystemPresentation;

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			// This loop repeats only after a blocking popup closes; every other path breaks out of
			// it, so the configuration is refreshed again before the kill switch is checked once
			// more.
			while (true)
			{
				IServiceRequestFactory refreshConfigurationFactory = ServiceRequestFactory.CreateFactory(ConfigurationService.RefreshConfiguration);
				IEnumerator<Target> runConfigurationRefresh = RunSubPresentation.Create(_genericBackendServiceRequestPresentation).AddParameter("Layout", "ErrorRetry").AddParameter("RequestFactory", refreshConfigurationFactory).AddParameter("Text", Localization.GetString("Service_Configuration_Refresh")).Run("GenericBackendServiceRequestState");

				yield return status.SetWait(runConfigurationRefresh);

				// First throws when no connect id is configured for the app, and only the first id
				// is used to read the notification flag.
				IEnumerable<string> connectIdList = BuildInfo.ServiceConnectIdList(ServiceId.LorrorioGameGateway, ConfiguredItem.app);
				string connectId = connectIdList.First();
				bool needsClientDeploymentNotification = BuildInfo.ServiceDataValueAsBool(ServiceId.LorrorioGameGateway, ConfiguredItem.app, "NeedsClientDeploymentNotification", connectId);
				if (needsClientDeploymentNotification)
				{
					Debug.Log("[ConfigurationState] ServiceNeedsClientDeploymentNotification=[true], checking killswitch");
					IKillSwitchService killSwitchService = ApplicationContextProxy.ServiceLocator.Get<IKillSwitchService>();
					IServiceRequestFactory killSwitchFactory = killSwitchService.KillSwitchFactory();
					IEnumerator<Target> runKillSwitch = RunSubPresentation.Create(this._genericBackendServiceRequestPresentation).AddParameter("RequestFactory", killSwitchFactory).AddParameter("Text", Localization.GetString("Service_Configuration_KillSwitch")).Run("GenericBackendServiceRequestState");
					yield return status.SetWait(runKillSwitch);
					// The kill switch result comes back in the sub-presentation's final Target
					// under the ServiceRequestStatus key, typed to KillSwitchStatus.
					KillSwitchStatus killSwitchStatus = runKillSwitch.Current.GetData<ServiceRequestStatus<KillSwitchStatus>>("ServiceRequestStatus").Payload;
					bool block = killSwitchStatus.NeedsBlock();
					if (block)
					{
						Debug.Log("[ConfigurationState] Blocking, KillSwitch is down and we are not on an authorized build");
						// The popup shows the kill switch message as its description, the kill
						// switch timestamp as its timer and BuildInfo.KillSwitchTimeout as its
						// timeout.
						IEnumerator<Target> runBlockedPopup = RunSubPresentation.Create(this._genericPopupPresentation).AddParameter("Layout", "Block").AddParameter("Desc", Localization.GetString(killSwitchStatus.Info.message)).AddParameter("Title", Localization.GetString("Service_Configuration_Blocked_Title")).AddParameter("ShowTimer", killSwitchStatus.Info.timestamp).AddParameter("Timeout", BuildInfo.KillSwitchTimeout).Run("GenericPopupState");
						yield return status.SetWait(runBlockedPopup);
						continue;
					}
					break;
				}
				else
				{
					// Without the flag, the kill switch request and its popup are never run, and
					// the flow goes straight on to the version check.
					Debug.Log(string.Format("[ConfigurationState] ServiceNeedsClientDeploymentNotification=[false], EnvId=[{0}], Skipping KillSwitch Check", BuildInfo.AppEnvId));
					break;
				}
			}

			IEnumerator<Target> runVersionCheck = RunSubPresentation.Create(_versionCheckPresentation).Run("VersionCheckState");
			yield return status.SetWait(runVersionCheck);

			IServiceRequestFactory dateFactory = ServiceRequestFactory.CreateFactory(ProfileService.GetServerDate);
			// The date request uses the ErrorRetry layout, like the configuration refresh, and its
			// status is read from the Target this sub-presentation ends with.
			IEnumerator<Target> runDateRefresh = RunSubPresentation.Create(_genericBackendServiceRequestPresentation).AddParameter("Layout", "ErrorRetry").AddParameter("RequestFactory", dateFactory).AddParameter("Text", Localization.GetString("Service_Server_Date")).Run("GenericBackendServiceRequestState");
			yield return status.SetWait(runDateRefresh);

			ServiceRequestStatus serviceRequestStatus = runDateRefresh.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
			// The payload is cast to the server time type, and its timestamp seeds NetworkTime
			// before the default scenes are loaded.
			NetworkTime.SetNetworkTime(((ServiceQaGetTime)serviceRequestStatus.Payload).Timestamp);

			IEnumerator<Target> loadScenes = RunSubPresentation.Create(_loadDefaultSystemPresentation).Run("LoadDefaultSystemState");
			yield return status.SetWait(loadScenes);
			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			RelativeTarget transition = new RelativeTarget();
			// No event is checked here: the first pass always returns the parent path, so the
			// state leaves as soon as transitions are checked.
			transition.SetPath(false, Presentation.StatesGuid, "..");
			yield return status.SetReturn(transition);

			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Exit()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			yield return status.SetBreak();
		}
	}
}
