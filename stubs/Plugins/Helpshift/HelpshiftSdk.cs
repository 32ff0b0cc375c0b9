// Stand-in for the Helpshift support SDK (a help-desk service, not rebuilt): logs what it is asked to show
// or send.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Helpshift
{
	public class HelpshiftSdk
	{
		private static readonly HelpshiftSdk instance = new HelpshiftSdk();

		public static HelpshiftSdk getInstance()
		{
			return instance;
		}

		internal static void Note(string what, IDictionary<string, object> config = null)
		{
			string values = config == null ? "" : " {" + string.Join(", ", config.Select(p => p.Key + "=" + (p.Value is IDictionary<string, string[]> f ? "{" + string.Join(", ", f.Select(v => v.Key + "=" + string.Join(":", v.Value)).ToArray()) + "}" : p.Value)).ToArray()) + "}";
			Console.WriteLine("[Helpshift] " + what + values);
		}

		public void install(string apiKey, string domainName, string appId, Dictionary<string, object> configMap)
		{
			Note("install " + domainName + " " + appId, configMap);
		}

		public void registerDelegates() { Note("registerDelegates"); }
		public void registerDeviceToken(string deviceToken) { Note("registerDeviceToken " + deviceToken); }
		public void handlePushNotification(Dictionary<string, object> pushNotificationData) { Note("handlePushNotification", pushNotificationData); }
		/// <summary>
		/// No count ever comes back here, while the Helpshift SDK reports the unread count through
		/// its registered delegate.
		/// </summary>
		public void requestUnreadMessagesCount(bool isAsync) { Note("requestUnreadMessagesCount"); }
		public void updateMetaData(Dictionary<string, object> metaData) { Note("updateMetaData", metaData); }
		public void showFAQs(Dictionary<string, object> configMap) { Note("showFAQs", configMap); }
		public void showSingleFAQ(string questionPublishId, Dictionary<string, object> configMap) { Note("showSingleFAQ " + questionPublishId, configMap); }
		public void showConversation(Dictionary<string, object> configMap) { Note("showConversation", configMap); }
	}
}
