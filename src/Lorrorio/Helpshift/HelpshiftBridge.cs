/*
 * Wraps the Helpshift SDK singletons in static calls. Initialize stores the support, campaigns and
 * inbox instances, installs the SDK with keys from BuildInfo and a caller or default config, then
 * registers delegates. Later calls to Initialize do nothing. Every other method except
 * OpenHelpCenterSingleFaq goes through the Support field, so Initialize must run first. The
 * conversation and FAQ screens take their option dictionaries from the two Get...Config helpers.
 */
namespace Lorrorio.Helpshift
{
	using System.Collections.Generic;
	using UnityEngine;
	using Lorrorio.Unity.BuildTools;
	using PRIDEREN.Model;
	using global::Helpshift;

	public static class HelpshiftBridge
	{
		public static global::Helpshift.HelpshiftSdk Support;
		public static global::Helpshift.Campaigns.HelpshiftCampaigns Campaigns;
		public static global::Helpshift.HelpshiftInbox Inbox;


		/// <summary>
		/// Set before install runs, so if install throws, the flag stays true and a second
		/// Initialize call will not retry.
		/// </summary>
		static bool m_bInitialized = false;		
		public static bool Initialized { get { return m_bInitialized; } }


		/// <summary>
		/// Each read builds a new dictionary, so a caller can change the result without affecting
		/// later reads.
		/// </summary>
		public static Dictionary<string, object> DefaultInstallConfigMap {
			get {
				Dictionary<string, object> configMap = new Dictionary<string, object>
	            {
					{"largeNotificationIcon", "<large-icon-image-file-name>"},
	                {"notificationSound", "<sound-file-name>"},
	                {"supportNotificationChannelId", "<support-channel-id>"},
	                {"campaignsNotificationChannelId", "<campaigns-channel-id>"},
	                {"enableDialogUIForTablets", "yes"},
	                {"enableInAppNotification", "yes"},
	                {"enableDefaultFallbackLanguage", "yes"}
	                , {"font", "fonts/DancingScript-Regular.ttf" }
	                , {"screenOrientation", 1 }
	                , {"enableLogging", "yes" }
	                , {"enableInboxPolling", "yes" }
	                , {"unityGameObject", "Cube" }
	                , {"notificationIcon", "<icon-image-file-name>" }
	            };
				return configMap;
			}
		}

		public static void Initialize(Dictionary<string, object> dConfigMap) {
			if (!m_bInitialized) {
				m_bInitialized = true;
				// A null argument falls back to DefaultInstallConfigMap.
				dConfigMap = dConfigMap != null ? dConfigMap : DefaultInstallConfigMap;

				Debug.Log( string.Format("Helpdesk Initialized with: Domain[{0}] AppId[{1}]", BuildInfo.ServiceHelpdeskDomain, BuildInfo.ServiceHelpdeskAppId ) );
				// Dictionary.ToString prints the type name, not the entries.
				Debug.Log( "dConfigMap: " + dConfigMap.ToString() );
				Support = HelpshiftSdk.getInstance();
				Campaigns = global::Helpshift.Campaigns.HelpshiftCampaigns.getInstance();
				Inbox = HelpshiftInbox.getInstance();
				Support.install(BuildInfo.ServiceHelpdeskApiKey, BuildInfo.ServiceHelpdeskDomain, BuildInfo.ServiceHelpdeskAppId, dConfigMap);
				Support.registerDelegates();
			}
		}

		public static void RegisterForPushNotifications(string sToken) {
			Debug.Log("HelpshiftBridge.RegisterForPushNotifications> Token: " + sToken);
			// Support is null until Initialize runs, so an earlier call throws.
			Support.registerDeviceToken(sToken);
		}

		public static void HandlePushNotification(IDictionary<string, string> dPushData) {
			// Only payloads whose "origin" is exactly "helpshift" are forwarded, and all others
			// are ignored. The string values are copied into an object-valued dictionary to match
			// the type that handlePushNotification takes.
			if ( dPushData.ContainsKey("origin") && dPushData["origin"].Equals("helpshift") ) {
				Dictionary<string,System.Object> dObjData = new Dictionary<string, object>();
				foreach (var token in dPushData.Keys) {
					dObjData.Add(token, dPushData[token]);
					string sLogMsg = "HelpshiftBridge.HandlePushNotification> Data: " + token + " - " + dPushData[token];
					Debug.Log(sLogMsg);
				}
				Support.handlePushNotification(dObjData);
			}
		}

		public static void RequestUnreadMessagesCount() {
			Debug.Log("HelpshiftBridge.RequestUnreadMessagesCount");
			Support.requestUnreadMessagesCount(true);
		}

		public static void UpdateMetadata(Dictionary<string, object> configMap) {
			Support.updateMetaData(configMap);
		}

		public static void OpenHelpCenter() {
			Dictionary<string, object> config = GetShowFaqConfig();
			Support.showFAQs(config);
		}

		public static void OpenHelpCenterSingleFaq(string sQuestionPublishId) {
			Debug.Log("HelpshiftBridge.OpenHelpCenterSingleFaq(" + sQuestionPublishId);

			// Fetches the instance itself instead of using Support and passes an empty botInfo
			// dictionary.
			HelpshiftSdk support = HelpshiftSdk.getInstance();
			Dictionary<string, object> botInfo = new Dictionary<string, object>();
			support.showSingleFAQ(sQuestionPublishId, botInfo);
		}
		
		/// <summary>
		/// Uses the same config and call as OpenHelpCenter, so both open the same FAQ screen.
		/// </summary>
		public static void OpenHelpCenterTickets() {
			Dictionary<string, object> config = GetShowFaqConfig();
			Support.showFAQs(config);
		}

		public static void SendFeedback(ICustomerMetadata pMetadata) {
			Dictionary<string, object> dConfig = GetShowConversationConfig(pMetadata);
			Support.showConversation(dConfig);
		}

		/// <summary>
		/// Identical to SendFeedback: both open a conversation with the metadata-based config.
		/// </summary>
		public static void CreateRequest(ICustomerMetadata pMetadata) {
			Dictionary<string, object> dConfig = GetShowConversationConfig(pMetadata);
			Support.showConversation(dConfig);
		}



		/// <summary>
		/// With null metadata, only the two "yes" flags are sent. Otherwise each custom issue field
		/// is a two-element array of a type tag and the value's ToString, for example
		/// has_spent_money becomes {"b", "True"} when HasSpentMoney is true.
		/// </summary>
		public static Dictionary<string, object> GetShowConversationConfig(ICustomerMetadata pMetadata = null) {
			Dictionary<string, object> config = new Dictionary<string, object>();
			config.Add("showSearchOnNewConversation", "yes");
			config.Add("showConversationResolutionQuestion", "yes");
			if ( null != pMetadata ) {
				Dictionary<string, string[]> dCustomFields = new Dictionary<string, string[]>();
				dCustomFields.Add( "gamename", new string[] { "dd", pMetadata.GameName } );
				dCustomFields.Add( "language", new string[] { "dd", pMetadata.Language } );
				dCustomFields.Add( "has_spent_money", new string[] { "b", pMetadata.HasSpentMoney.ToString() } );
				dCustomFields.Add( "totalspend", new string[] { "n", pMetadata.TotalMoneySpent.ToString() } );
				dCustomFields.Add( "spenderlastmonth", new string[] { "b", pMetadata.HasSpentMoneyLastMonth.ToString() } );
				dCustomFields.Add( "newuser", new string[] { "b", pMetadata.NewUser.ToString() } );
				config.Add( "hs-custom-issue-field", dCustomFields );
			}
			return config;
		}

		/// <summary>
		/// Offers contact only after FAQs have been viewed and hides the name and email fields.
		/// </summary>
		public static Dictionary<string, object> GetShowFaqConfig() {
			Dictionary<string, object> config = new Dictionary<string, object>
			{
				{"enableContactUs", "after_viewing_faqs"},
				{"hideNameAndEmail", "yes"}
			};
			return config;
		}
	}
}
