/*
 * Fetches the kill switch document with one GET and reports progress as a status sequence.
 * KillSwitch is an iterator, so the request is sent only when the enumerator is first stepped. It
 * then yields Active on every step until the exchange finishes, and ends with exactly one Error or
 * one Success.
 */
using System;
using System.Collections.Generic;
using Lorrorio.Unity.BuildTools;
using PRIDEREN.Data;
using PRIDEREN.Service.Generic;
using UnityEngine;

namespace PRIDEREN.Service
{
    /// <summary>
    /// Reads the kill switch document at the address the build settings give the kill switch
    /// service (service lorrorio-game-killswitch, configured item app).
    /// </summary>
    public class KillSwitchService : MonoBehaviour, IKillSwitchService
    {
        /// <summary>
        /// Set only after a successful answer has been parsed, and in local time; until then it
        /// keeps its default value.
        /// </summary>
        public DateTime LastCheck { get; private set; }

        public IEnumerator<IServiceRequestStatus> KillSwitch()
        {
            Uri uri = new Uri(BuildInfo.ServiceAppBasedConnectRootUrl(ServiceId.LorrorioGameKillswitch, ConfiguredItem.app));
            OktHTTPRequest request = new OktHTTPRequest("GET", uri, null, "application/json", new KeyValuePair<string, string>[0], LorrorioBackendBase.RequestTimeout);
            request.Send();
            while (request.IsDone == false)
            {
                yield return ServiceRequestStatus<KillSwitchStatus>.Active;
            }

            // Any status outside 200 to 299, including 0 for no answer, ends the sequence here
            // with one Error and no parsing.
            if (request.Response.IsSuccess == false)
            {
                yield return ServiceRequestStatus<KillSwitchStatus>.CreateError(new ServiceRequestError(uri.AbsolutePath, request.Response.StatusCode, request.Response.Message, Lorrorio.Localization.Localization.GetString("Network_NoResponse")));
                yield break;
            }

            KillSwitchInfo info = Newtonsoft.Json.JsonConvert.DeserializeObject<KillSwitchInfo>(request.Response.DataAsText);
            // Set after deserialization, so a body that fails to parse does not move LastCheck.
            LastCheck = DateTime.Now;
            yield return ServiceRequestStatus<KillSwitchStatus>.CreateSuccess(new KillSwitchStatus(info));
        }

        public IServiceRequestFactory KillSwitchFactory()
        {
            // KillSwitch is passed as a method group, not called here, so no request starts until
            // the factory uses it.
            return ServiceRequestFactory.CreateFactory(KillSwitch);
        }
    }
}
