/*
 * Waits for the user profile, then on each profile info update schedules a timer for the expiry of
 * the VIP segment tag. When the timer fires, it waits until the presentation is in
 * UpgradeVaultState and clears the cached segment string. It then queues two backend requests in
 * order, VIP periods and then profile segments, waiting for each to complete. After the segment
 * request completes, the vault items are refreshed.
 */
namespace PRIDEREN.Service
{
    using UnityEngine;
    using System.Collections;
    using PRIDEREN.Model;
    using Magic.Backend;
    using PRIDEREN.Utilities;

    public class ProfileSegmentService : MonoBehaviour
    {
        protected Coroutine m_pSegmentUpdate;

        protected IEnumerator Start()
        {
            Debug.Log("[ProfileSegmentService] Wait Start");
            // Polls once per frame until the profile exists.
            while (ApplicationContextProxy.UserProfile == null)
                yield return null;

            Debug.Log("[ProfileSegmentService] Trigger Initialized");

            ApplicationContextProxy.UserProfile.OnInfoUpdated += OnInfoUpdate;
        }

        protected void OnInfoUpdate()
        {
            RescheduleSegmentUpdate();
        }

        protected void RescheduleSegmentUpdate()
        {
            // Only one pending timer is kept: new profile info cancels the previous one before
            // rescheduling.
            if (m_pSegmentUpdate != null)
            {
                StopCoroutine(m_pSegmentUpdate);
                m_pSegmentUpdate = null;
            }

            Debug.Log("[ProfileSegmentService] RescheduleSegmentUpdate");
            var tags = ApplicationContextProxy.UserProfile.GetPlayerSegmentTags();
            foreach (var tag in tags)
            {
                var str = tag.GetSegment();
                if (str == "VIP")
                {
                    var expiration = tag.GetExpireAt();
                    // Example: an expiry 90 seconds after the current network time gives a 90 s
                    // wait. An already expired tag schedules nothing.
                    var wait = expiration - NetworkTime.UtcTime();
                    if (wait.TotalSeconds > 0)
                    {
                        m_pSegmentUpdate = StartCoroutine(SegmentUpdate((float)wait.TotalSeconds));
                    }
                }
            }
        }

        protected IEnumerator SegmentUpdate(float fWaitTime)
        {
            Debug.Log("[ProfileSegmentService] SegmentUpdate updates in " + fWaitTime + "s");
            // Real time is used, so Time.timeScale does not stretch the wait.
            yield return new WaitForSecondsRealtime(fWaitTime);

            var state = ApplicationContextProxy.PresentationHostComponent.Presentation.GetCurrentStateName();
            // Compares against the full type name that Type.ToString returns, checking once per
            // frame, so the refresh happens only once that state is active.
            while (state != typeof(UpgradeVaultState).ToString())
            {
                state = ApplicationContextProxy.PresentationHostComponent.Presentation.GetCurrentStateName();
                yield return null;
            }

            Debug.Log("[ProfileSegmentService] SegmentUpdate updating...");
            ApplicationContextProxy.UserProfile.ResetPlayerSegmentTagsStringCached();

            var backendRequests = ApplicationContextProxy.BackendServiceRequestRepo;

            Debug.Log("[ProfileSegmentService] refresh subscriptions...");
            {
                var factory = ServiceRequestFactory.CreateFactory(ProfileService.UpdateVipPeriods);
                var iSegmentRequestId = backendRequests.QueueBackendServiceRequest(
                    Lorrorio.Localization.Localization.GetString("Service_Profile_Retrieve"),
                    factory,
                    new BackendServiceRequestSettings(true, false, -1, null, false, false)
                    {
                        AllowCancelOnError = true,
                        ShowWaitingPopup = true
                    });
                // The VIP periods refresh must finish before the segment request is queued.
                while (!backendRequests.IsBackendServiceRequestCompleted(iSegmentRequestId))
                {
                    yield return null;
                }
            }

            Debug.Log("[ProfileSegmentService] request segments...");
            {
                var factory = ServiceRequestFactory.CreateFactory(ProfileService.UpdateProfileSegment);
                var iSegmentRequestId = backendRequests.QueueBackendServiceRequest(
                    Lorrorio.Localization.Localization.GetString("Service_Profile_Retrieve"),
                    factory,
                    new BackendServiceRequestSettings(true, false, -1, null, false, false)
                    {
                        AllowCancelOnError = true,
                        ShowWaitingPopup = true
                    });
                // This separate coroutine refreshes the vault items once the request completes,
                // even if RescheduleSegmentUpdate stops this coroutine first.
                StartCoroutine(WaitSegmentsUpdate(backendRequests, iSegmentRequestId));
                while (!backendRequests.IsBackendServiceRequestCompleted(iSegmentRequestId))
                {
                    yield return null;
                }
            }
        }

        protected IEnumerator WaitSegmentsUpdate(BackendServiceRequestRepo backendServiceRequestRepo, int iSegmentRequestId)
        {
            while (!backendServiceRequestRepo.IsBackendServiceRequestCompleted(iSegmentRequestId))
            {
                yield return null;
            }

            GameUtility.RefreshVaultItems();
        }
    }
}
