/*
 * Brings required systems up before the player continues. Resolve runs each pending setup step as
 * a blocking sub-presentation that shows a localized message while a service request runs, then
 * initializes the remaining managers directly. The steps run in order: the asset bundle manager,
 * then the database, then an override-version update followed by an override-data update. The two
 * override steps run only for a logged-in user whose database overrider reports a need. Each step
 * is skipped when its check shows it is done, and CheckTransition returns to the parent state
 * unconditionally.
 */
using UnityEngine;

using Lorrorio.Unity.AssetBundleManager;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;

public class LoadDefaultSystemState : PresentationStateImplementation
{
    [SerializeField]
    AssetBundleManager                                        _assetBundleManager = null;
    [SerializeField]
    PresentationHostComponent                                _genericServiceRequestPresentation = null;

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Resolve()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            if (!_assetBundleManager.IsInitialized)
            {
                PRIDEREN.Service.InitializeAssetBundleManagerService pInitializeAssetBundleManagerService = ApplicationContextProxy.ServiceLocator.Get<PRIDEREN.Service.InitializeAssetBundleManagerService>();

                PRIDEREN.Service.IServiceRequestFactory requestFactory = pInitializeAssetBundleManagerService.InitializeAssetBundleManagerFactory();
                System.Collections.Generic.IEnumerator<Target> enumerator = RunSubPresentation
                     .Create(_genericServiceRequestPresentation)
                     .AddParameter("RequestFactory", requestFactory)
                     .AddParameter(("Text"), Lorrorio.Localization.Localization.GetString("Service_AssetBundle_Initialize"))
                     .Run(new[] { "GenericServiceRequestState" });
                // Waiting on the sub-presentation blocks this state until the request state ends,
                // so database setup never starts while asset bundle setup is still running.
                yield return status.SetWait(enumerator);
            }

            PRIDEREN.Service.InitializeDBService service = ApplicationContextProxy.ServiceLocator.Get<PRIDEREN.Service.InitializeDBService>();

            // The database service decides for itself whether setup is needed, so a second visit
            // to this state skips the request.
            if (service.NeedsInitialization())
            {
                PRIDEREN.Service.IServiceRequestFactory requestFactory = service.InitializeDBFactory();
                System.Collections.Generic.IEnumerator<Target> enumerator = RunSubPresentation
                     .Create(_genericServiceRequestPresentation)
                     .AddParameter("RequestFactory", requestFactory)
                     .AddParameter(("Text"), Lorrorio.Localization.Localization.GetString("Service_Database_Initialize"))
                     .Run(new[] { "GenericServiceRequestState" });
                yield return status.SetWait(enumerator);
            }

            if (ApplicationContextProxy.UserProfile.IsLoggedIn())
            {
                PRIDEREN.Data.DatabaseOverrider pDatabaseOverrider = ApplicationContextProxy.StaticDatabaseLocator.GetComponent<PRIDEREN.Data.DatabaseOverrider>();
                // The overrider is optional on the static database locator; when it is absent or
                // reports nothing to do, both override steps are skipped.
                if (pDatabaseOverrider != null && pDatabaseOverrider.IsInitializeNeeded())
                {
                    {
                        // The version update is awaited before the data update starts; both steps
                        // show the same database message.
                        PRIDEREN.Service.IServiceRequestFactory requestFactory = PRIDEREN.Service.ServiceRequestFactory.CreateFactory(PRIDEREN.Service.VersionService.UpdateOverrideDataVersion);
                        System.Collections.Generic.IEnumerator<Target> enumerator = RunSubPresentation
                                .Create(_genericServiceRequestPresentation)
                            .AddParameter("RequestFactory", requestFactory)
                                .AddParameter(("Text"), Lorrorio.Localization.Localization.GetString("Service_Database_Initialize"))
                            .Run(new[] { "GenericServiceRequestState" });
                        yield return status.SetWait(enumerator);
                    }
                    {
                        PRIDEREN.Service.IServiceRequestFactory requestFactory = PRIDEREN.Service.ServiceRequestFactory.CreateFactory(pDatabaseOverrider.UpdateRequestData);
                        System.Collections.Generic.IEnumerator<Target> enumerator = RunSubPresentation
                                .Create(_genericServiceRequestPresentation)
                            .AddParameter("RequestFactory", requestFactory)
                                .AddParameter(("Text"), Lorrorio.Localization.Localization.GetString("Service_Database_Initialize"))
                            .Run(new[] { "GenericServiceRequestState" });
                        yield return status.SetWait(enumerator);
                    }
                }
            }

            // These managers are set up only after every awaited request has finished, and they
            // run on every pass through Resolve.
            ApplicationContextProxy.Nicol.Initialize();
            ApplicationContextProxy.PromotionsManager.Initialize(ApplicationContextProxy.StaticDatabaseLocator);
            
            PRIDEREN.ArtManager.Initialize();
            yield return status.SetBreak();
        }
    }

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus     status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            RelativeTarget      relativeTarget = new RelativeTarget();

            // No events are checked; setup completion alone sends control back to the parent.
            relativeTarget.SetPath(false, Presentation.StatesGuid, new string[] { ".." });
            yield return status.SetReturn(relativeTarget);

            yield return status.SetBreak();
        }
    }
}
