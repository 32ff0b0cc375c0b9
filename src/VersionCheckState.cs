/*
 * Compares client and data versions against the backend and reacts to a change. Resolve snapshots
 * the current VersionResponse, runs a backend-request sub-presentation built from
 * VersionService.InitializeVersion, then compares the snapshot with the version model. A forced
 * update or a changed client version shows an update popup and restarts the state. A new or
 * first-seen data version rewrites build info, resets databases and the asset bundle cache, and
 * reloads default system data. CheckTransition then sends the flow to this state's parent.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using System;
using System.Collections.Generic;
using UnityEngine;

public class VersionCheckState : PresentationStateImplementation
{
    /// <summary>
    /// Presentation hosts assigned in the Unity inspector; Resolve runs each one as a
    /// sub-presentation by state name.
    /// </summary>
    [SerializeField] PresentationHostComponent _genericPopupPresentation;
    [SerializeField] PresentationHostComponent _genericBackendServiceRequestPresentation;
    [SerializeField] PresentationHostComponent _loadDefaultSystemPresentation;

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        var status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            // Cache current version
            VersionResponse previousVersion = ApplicationContextProxy.VersionModel.VersionResponse;

            // Create sub presentation for loading required initialization data
            IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(VersionService.InitializeVersion);
            IEnumerator<Target> initializationService = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                .AddParameter("RequestFactory", requestFactory)
                .AddParameter("Text", Lorrorio.Localization.Localization.GetString("Service_Version_Check"))
                .Run("GenericBackendServiceRequestState");
            // Resolve waits here until the backend-request sub-presentation finishes.
            yield return status.SetWait(initializationService);

            // An empty previous client version does not count as a change, so only NeedForceUpdate
            // can show the popup in that case.
            if (ApplicationContextProxy.VersionModel.NeedForceUpdate ||
                (!string.IsNullOrEmpty(previousVersion.Latest_client_version) && previousVersion.Latest_client_version != ApplicationContextProxy.VersionModel.LatestClientVersion))
            {
                Debug.Log("previous version : " + previousVersion.Latest_client_version);
                Debug.Log("new version : " + ApplicationContextProxy.VersionModel.LatestClientVersion);
                // Show forced update popup
                IEnumerator<Target> showPopup = RunSubPresentation.Create(_genericPopupPresentation)
                    .AddParameter("Layout", "ErrorRetry")
                    .AddParameter("Title", Lorrorio.Localization.Localization.GetString("General_Update"))
                    .AddParameter("Desc", Lorrorio.Localization.Localization.GetString("Service_Version_ForcedUpdate"))
                    .AddParameter("Button0", Lorrorio.Localization.Localization.GetString("General_Update"))
                    .Run("GenericPopupState");
                yield return status.SetWait(showPopup);

                // Only the first button opens the store URL; any other result skips it, and the
                // state restarts either way, which repeats the version check.
                if (_genericPopupPresentation.Presentation.ActiveTargetName == GenericPopupEvents.Button0.ToString())
                {
                    Application.OpenURL(Lorrorio.Unity.BuildTools.BuildInfo.StoreUrl);
                }

                yield return status.SetRestart();
            }
            else
            {
                // An empty previous data version always counts as new, so the reload below runs
                // whenever no earlier data version was known.
                if (string.IsNullOrEmpty(previousVersion.Latest_data_version) || previousVersion.Latest_data_version != ApplicationContextProxy.VersionModel.LatestDataVersion)
                {
                    string versionBuildId = ApplicationContextProxy.VersionModel.LatestDataVersion;
                    string[] versionBuildIdParts = versionBuildId.Split('.');
                    if (versionBuildIdParts.Length >= 4)  // Presumably versionId = 0.2.2 and buildId = 500722
                    {
                        string versionId = string.Join(".", new string[] { versionBuildIdParts[0], versionBuildIdParts[1], versionBuildIdParts[2] });
                        string buildId = versionBuildIdParts[3];
                        IDictionary<string, object> update = new Dictionary<string, object>() {
                            { "client.unity.bundle.VersionBuildId", versionBuildId },
                            { "client.unity.bundle.VersionId", versionId },
                            { "client.unity.bundle.BuildId", buildId }
                        };
                        Lorrorio.Unity.BuildTools.BuildInfo.UpdateData(update);

                        ComponentManager.Instance.Init();

                        // Reset player GDBs, this will force the legacy system to download new data 
                        IList<IDatabase> dbs = ApplicationContextProxy.StaticDatabaseLocator.GetList<IDatabase>();
                        for (int c = 0; c < dbs.Count; ++c)
                        {
                            dbs[c].Reset();
                        }
                        // Reset AssetBundleManager cache
                        ApplicationContextProxy.AssetBundleManager.Reset();

                        // Default system data is reloaded only after every database and the asset
                        // bundle cache have been reset, and the profile is marked invalid once
                        // that reload finishes.
                        yield return status.SetWait(RunSubPresentation.Create(_loadDefaultSystemPresentation).Run("LoadDefaultSystemState"));

                        ApplicationContextProxy.UserProfile.ValidInfo = false;
                    }
                    else
                    {
                        // A malformed version only logs an error; the state still breaks normally
                        // without reloading data.
                        Debug.LogError(string.Format("[VersionCheckState] Malformed LatestDataVersion. Expected a 4 part version string, received [{0}]", versionBuildId));
                    }
                }

                yield return status.SetBreak();
            }
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            RelativeTarget result = new RelativeTarget();
            // The relative path ".." from this presentation's states points to its parent, and
            // that target is returned before the break.
            result.SetPath(false, Presentation.StatesGuid, "..");
            yield return status.SetReturn(result);

            yield return status.SetBreak();
        }
    }
}
