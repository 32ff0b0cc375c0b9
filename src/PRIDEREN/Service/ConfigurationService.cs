/*
 * Refreshes the app's remote configuration as a coroutine that reports progress through
 * IServiceRequestStatus values. In the editor the download is skipped. Elsewhere BuildInfo's own
 * enumerator is stepped by hand, and its final status decides between success and a localized
 * network error.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Magic.Backend;
using PRIDEREN.Data;
using Lorrorio.Localization;
using Lorrorio.Unity.BuildTools;

namespace PRIDEREN.Service
{
	public static class ConfigurationService
	{
        public static IEnumerator<IServiceRequestStatus> RefreshConfiguration()
        {
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            // Editor runs skip the download: connect IDs are refreshed and a single Success ends
            // the coroutine.
            if (UnityEngine.Application.isEditor == true)
            {
                ApplicationContextProxy.Backend.RefreshConnectIds();
                yield return ServiceRequestStatus.Success;
                yield break;
            }

            IEnumerator<ITaskEnumeratorStatus> task = BuildInfo.RefreshConfiguration(new DefaultServiceURLProvider(ServiceId.AmazonS3Pull, ConfiguredItem.configuration));
            while (task.MoveNext() == true)
            {
                yield return status;
            }

            // The inner task's last yielded value decides the outcome, and connect IDs are
            // refreshed only after a successful download.
            if (task.Current.IsSuccess == true)
            {
                ApplicationContextProxy.Backend.RefreshConnectIds();
                status = ServiceRequestStatus.Success;
            }
            else
            {
                status = ServiceRequestStatus.CreateError(Localization.GetString("Network_NoResponse"));
            }

            yield return status;
        }
	}
}
