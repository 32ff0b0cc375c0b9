using UnityEngine;
using Lorrorio.Core;
using System.Collections.Generic;
using Lorrorio.Unity.BuildTools;

namespace PRIDEREN.Service
{
	/// <summary>
	/// Sets up AppsFlyer.
	/// </summary>
	public class AppsFlyerManager : SingletonBehaviour<AppsFlyerManager>
	{
		private bool _initialized = false;
		public void Initialize()
		{
			// The guard makes repeated calls harmless, but _initialized is set even before
			// authentication completes, so later calls never retry.
			if (!_initialized)
			{
				SingletonBehaviour<GameServicesManager>.Instance.Authenticate(SendAppsFlyerAppLaunch);
			}
			_initialized = true;
		}

		/// <summary>
		/// Runs as the authentication callback whatever the result, so the launch is tracked even
		/// when authentication failed.
		/// </summary>
		private void SendAppsFlyerAppLaunch(bool success)
		{
			SingletonBehaviour<GameServicesManager>.Instance.SetAuthentication(success);
			if (!Application.isEditor)
			{
				AppsFlyer.setAppsFlyerKey(BuildInfo.ServiceAppsFlyerDevKey);
				AppsFlyer.setAppID(BuildInfo.ServiceAppsFlyerIOSAppId);
				// The device identifier is used as the customer user ID, so attribution is tied to
				// the device.
				AppsFlyer.setCustomerUserID(SystemInfo.deviceUniqueIdentifier);
				AppsFlyer.setIsSandbox(BuildInfo.ServiceAppsFlyerIOSIsSandbox);
				AppsFlyer.trackAppLaunch();
			}
		}

		/// <summary>
		/// Track Revenue
		/// </summary>
		/// <param name="revenue">The amount the player paid</param>
		public void TrackRevenue(double revenue)
		{
			// Every tracking call is skipped in the editor so that test runs send no events.
			if (!Application.isEditor)
			{
				AppsFlyer.setCurrencyCode("USD");
				// The revenue is always reported as one unit in USD. The amount is formatted with the
				// invariant culture, so a point is always the decimal separator.
				AppsFlyer.trackRichEvent("af_purchase", new Dictionary<string, string>(){
					{"af_currency", "USD"},
					{"af_revenue", revenue.ToString(System.Globalization.CultureInfo.InvariantCulture)},
					{"af_quantity", "1"}
				});
			}
		}

		/// <summary>
		/// Tracks custom event for AppsFlyer
		/// </summary>
		/// <param name="eventName">AppsFlyer event names. These need to match what the dashboard expects.</param>
		/// <param name="properties">Additional custom event properties</param>
		public void TrackEvent(string eventName, Dictionary<string, string> properties)
		{
			if (!Application.isEditor)
			{
				AppsFlyer.trackRichEvent(eventName, properties);
			}
		}

		/// <summary>
		/// Track a custom event for AppsFlyer
		/// </summary>
		/// <param name="eventName">AppsFlyer event names. These need to match what the dashboard expects.</param>
		/// <param name="value">Event value</param>
		public void TrackEvent(string eventName, string value)
		{
			if (!Application.isEditor)
			{
				AppsFlyer.trackEvent(eventName, value);
			}
		}
	}
}
