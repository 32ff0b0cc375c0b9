// Stand-in for the AppsFlyer attribution SDK (a service, not rebuilt): logs what it is sent.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
	private static void Note(string what)
	{
		Console.WriteLine("[AppsFlyer] " + what);
	}

	public static void setAppsFlyerKey(string key) { Note("setAppsFlyerKey"); }
	public static void setAppID(string appleAppId) { Note("setAppID " + appleAppId); }
	public static void setCustomerUserID(string id) { Note("setCustomerUserID " + id); }
	public static void setIsSandbox(bool isSandbox) { Note("setIsSandbox " + isSandbox); }
	public static void trackAppLaunch() { Note("trackAppLaunch"); }
	public static void setCurrencyCode(string currencyCode) { Note("setCurrencyCode " + currencyCode); }
	public static void trackEvent(string eventName, string eventValue) { Note(eventName + " " + eventValue); }

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Note(eventName + " {" + string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value).ToArray()) + "}");
	}
}
