/*
 * Fetches the current custom promotion event, either from the backend or from a built-in fixture
 * when local testing is enabled for this class. Both paths store the resulting CustomEvent on the
 * user profile and set the shared static status. GetCustomEventList polls and yields that status
 * until it leaves the Active state. The request always asks for the booster-craft discount
 * promotion and the AllUsers segment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Magic.Backend;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Service
{
    [LocalTestSupported]
    [LocalTestParamBool("Active", "The event will have the 'active' field modified")]
    public static class CustomEventService
    {
        /// <summary>
        /// Shared by both paths and read by GetCustomEventList. Online and Offline reset it to
        /// Active before producing a result, so each new request overwrites the previous outcome.
        /// </summary>
        private static ServiceRequestStatus m_pStatus;

        public static IEnumerator<IServiceRequestStatus> GetCustomEventList()
        {
            PromotionType ePromotionType = PromotionType.BoosterCraftDiscount;
            string sSegment = string.Empty;

            if (string.IsNullOrEmpty(sSegment) == true)
            {
                sSegment = "AllUsers";
            }

            bool bLocalTest = ServiceLocalUtilities.IsUsingLocalTest(typeof(CustomEventService));
            if (bLocalTest == true)
            {
                // Offline completes synchronously, so the wait loop below is skipped and only the
                // final status is yielded.
                Offline(ePromotionType, sSegment);
            }
            else
            {
                Online(ePromotionType, sSegment);
            }

            // We block systems until we got a response from server. 
            while (m_pStatus.IsActive == true)
            {
                yield return m_pStatus;
            }

            yield return m_pStatus;
        }

        private static void Online(PromotionType ePromotionType, string sSegment)
        {
            m_pStatus = ServiceRequestStatus.Active;

            Backend.ServerPromise<ServiceResponseGetCustomEvent> promise = ApplicationContextProxy.Backend.GetCustomEvent(ePromotionType, sSegment);
            promise.AddFulfilled((payload) =>
            {
                CustomEventData data = payload.Event;
                CustomEvent pEvent;
                // A missing payload or an empty id produces a CustomEvent built from null, so the
                // profile always receives an event object even when the server returns none.
                if (data != null && string.IsNullOrEmpty(data.Id) == false)
                {
                    pEvent = new CustomEvent(data);

                    if (pEvent.Data != null)
                    {
                        foreach (DateRange date in pEvent.Data.Dates)
                        {
                            // ms to s
                            date.EndDate = date.EndDate / 1000;
                            date.StartDate = date.StartDate / 1000;
                        }
                    }
                }
                else
                {
                    pEvent = new CustomEvent(null);
                }

                ApplicationContextProxy.UserProfile.CurrentCustomEvent = pEvent;

                m_pStatus = ServiceRequestStatus.CreateSuccess(pEvent);
            });

            promise.AddFailed((reason) =>
            {
                Debug.LogError(reason);
                m_pStatus = ServiceRequestStatus.CreateError(reason);
            });
        }

        private static void Offline(PromotionType ePromotionType, string sSegment)
        {
            m_pStatus = ServiceRequestStatus.Active;

            List<CustomEvent> list = new List<CustomEvent>();

            CustomEventData data = new CustomEventData();

            // Only the Active flag comes from the local test parameter; every other field is fixed
            // fixture data, and its dates are not divided by 1000 as online dates are.
            bool bActive = ServiceLocalUtilities.GetLocalTestParamBool(typeof(CustomEventService), "Active");
            data.Id = "1";
            data.Active = bActive;
            data.Type = PromotionType.BoosterCraftDiscount;
            data.Dates = new List<DateRange>(1);
            data.Dates.Add(new DateRange());
            data.Dates[0].StartDate = 1503929600;
            data.Dates[0].EndDate = 1623929600;
            data.Data = new CustomEventDiscountData();
            data.Data.DiscountTiers = new List<string> { "0", "10", "30", "50" };
            data.Data.Discounts = new List<double> { 0.05, 0.10, 0.15, 0.20 };
            data.Localization = new LocalizationData();
            data.Localization.Name = "Shop_Crafting_HolidaySale";
            data.Localization.Description = "Shop_Info_Crafting_Discount";

            CustomEvent customEvent = new CustomEvent(data);

            ApplicationContextProxy.UserProfile.CurrentCustomEvent = customEvent;
            list.Add(customEvent);
            // Offline reports a list of events as the success payload, whereas Online reports the
            // single CustomEvent, so consumers must handle both shapes.
            m_pStatus = ServiceRequestStatus.CreateSuccess(list);
        }
    }
}
