/*
 * Serves typed build and runtime settings from one shared string-keyed dictionary, _data, which
 * the static constructor seeds with defaults and then replaces wholesale with the parsed
 * BuildInfo.json resource when that resource loads. Most getters build a dotted key, often by
 * formatting a pattern with a configured item name, a service segment, a connect id or the
 * lowercased target platform, and read it through GetString, GetBool, GetInt or GetEnumerable,
 * which either throw or fall back to a default when the key is absent. Many settings try a
 * platform-specific key first and then the same pattern with the "default" segment.
 * RefreshConfiguration is an enumerator-driven task that downloads a partial JSON file, merges its
 * keys over _data through UpdateData, and keeps a copy on disk for reuse when a later download
 * fails. Values are read on every access, so a merge changes later results without any reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using System.Linq;
using System.IO;
using Common = Lorrorio.Core;
using UntiyEngineReference = UnityEngine;
using CLI = Lorrorio.Unity.Debugger;

using UnityEngine;
using UnityEngine.Networking;

using LitJson;
using VersionUtils = Lorrorio.Core.VersionUtils;

namespace Lorrorio.Unity.BuildTools {

	static public class BuildInfo {
		/// <summary>
		/// Kept as a const because it is passed to the attributes on HostId, and attribute
		/// arguments must be compile-time constants.
		/// </summary>
		const string HostIdKey = "service.lorrorio-game-gateway.app.connect.default.HostId";
		
		const string _AppIdKey = 						"client.unity.app.Id";
		const string _AppNameKey = 						"client.unity.app.Name";
		const string _AppProductNameKey = 				"client.unity.app.ProductName";
		const string _AppCompanyNameKey = 				"client.unity.app.CompanyName";
		const string _AppEnvIdKey = 					"client.unity.app.EnvId";
		const string _AppBuildConfigurationKey = 		"client.unity.app.BuildConfiguration";
		const string _AppBuildMilestoneIdKey = 			"client.unity.app.MilestoneId";
		const string _AppStoreIdKey = 					"client.unity.app.StoreId";
		
		/// <summary>
		/// {0} is filled with the lowercased target platform name first and with "default" as the
		/// fallback by AppNeedsBundles.
		/// </summary>
		const string _AppNeedsBundlesKey = 				"client.unity.app.{0}.NeedsBundles";
		const string _AppSceneNeedsIncludeFromEditorKey ="client.unity.app.scene.NeedsIncludeFromEditor";
		const string _AppSceneListKey = 				"client.unity.app.scene.List";

		const string _AppVersionIdKey = 				"client.unity.app.VersionId";
		const string _AppBuildIdKey = 					"client.unity.app.BuildId";
		const string _AppMinimumVersionIdKey = 			"client.unity.app.MinimumVersionId";
		const string _AppMinimumBuildIdKey = 			"client.unity.app.MinimumBuildId";
		const string _AppCommitIdKey = 					"client.unity.app.CommitId";
		const string _AppBranchIdKey = 					"client.unity.app.BranchId";
		
		const string _AppBuildTargetPlatformKey = 		"client.unity.app.build.TargetPlatform";   
		const string _AppBuildTargetPlatformSubtargetKey =  "client.unity.app.build.TargetPlatformSubtarget";
		
		/// <summary>
		/// {0} takes the lowercased store id first, then "*" as the catch-all fallback.
		/// </summary>
		const string _AppAndroidNeedsAPKExpansionFilesKey = "client.unity.app.android.{0}.NeedsAPKExpansionFiles";
		const string _AppAndroidBuildVersionCodeKey = 	"client.unity.app.android.BuildVersionCode";
		
		const string _ConfiguratonPullIgnoreHttpErrorPatternListKey =  "client.unity.configuration.pull.IgnoreHttpErrorPatternList";

		public static class GameInfo {
			
			/// <summary>
			/// {0} takes the lowercased platform name first, then "default".
			/// </summary>
			const string _AppGameBuildIsEnabledKey =		"client.unity.app.game.build.{0}.IsEnabled";
			const string _AppGameBuildIdListKey = 			"client.unity.app.game.build.IdList";
			const string _AppGameBuildIdKey = 				"client.unity.app.game.build.Id";
			
			/// <summary>
			/// {0} is a game build id; the value stored at the resulting key must be a JSON object,
			/// read through GetDictionary, that holds the game info keys below.
			/// </summary>
			const string _AppGameInfoIdKey = 				"client.unity.app.game.info.{0}";
			const string _AppGameInfoNeedsBundlesKey =		"client.unity.app.game.info.NeedsBundles";
			const string _AppGameInfoSceneListKey = 		"client.unity.app.game.info.scene.List";
			const string _AppGameInfoSceneLoadIdKey = 		"client.unity.app.game.info.scene.load.Id";
			
			public static bool BuildIsEnabled {
			
				get {
					// The platform key wins when present, otherwise the "default" key, otherwise
					// false. Both lookups run before the outer call, so a non-bool value under
					// either key throws InvalidCastException from GetBool even if the other key
					// would have answered.
					return BuildInfo.GetBool(string.Format(_AppGameBuildIsEnabledKey, 	AppBuildTargetPlatform.ToString().ToLower()), BuildInfo.GetBool(string.Format(_AppGameBuildIsEnabledKey, 	BuildInfo.regionId		)));
				}
				
			}
			
			public static IEnumerable<string> BuildIdList {
			
				get {
					// GetEnumerable gets no default here, so a missing id list key throws;
					// HasAnyBundlesToBuild depends on this list as well.
					var buildIdList = BuildInfo.GetEnumerable<string>(_AppGameBuildIdListKey);
                    return buildIdList;
				}
				
			}
			

			public static string BuildId {
			
				get {
					// GetString throws first when the key is absent; the checks below add that an
					// empty value or the literal "None" also throws, so callers must check
					// BuildIsEnabled before reading any per-game setting.
					var buildId = BuildInfo.GetString(_AppGameBuildIdKey);
                    if(string.IsNullOrEmpty(buildId)) {
                    	throw new Exception("GameInfo.BuildId may not be null or empty");
                    } 
                    
                    if(buildId == "None") {
                    	throw new Exception("GameInfo.BuildId may not None, check if GameInfo.BuildIsEnabled first");
                    }
                    
                    return buildId;
				}
				
			}
			
			public static string SceneLoadId {
			
				get {
					// Indexing the copy throws KeyNotFoundException when the game info object
					// lacks the scene load key, and a value that is not a string comes back as
					// null through the as cast.
					var sceneLoadId = _Dict[_AppGameInfoSceneLoadIdKey] as string;
                    return sceneLoadId;
				}
				
			}
			
			static IDictionary<string, object> _Dict {
				get {
					// Resolved fresh on every access: BuildId selects the game info key and
					// GetDictionary returns a new copy, so edits to the result never reach _data,
					// and every property that touches _Dict inherits BuildId's exceptions.
					// SceneList and NeedsBundles each build two copies per call.
					var gameInfoHash = BuildInfo.GetDictionary<string, object>(string.Format(_AppGameInfoIdKey, BuildId));
					return gameInfoHash;
				}
			}
			
			public static IEnumerable<string> SceneList {
			
				get {
					// Starts as an empty list so a game without a scene list yields no scenes
					// instead of throwing.
					IEnumerable<string> sceneList = new List<string>();
					
					if(_Dict.ContainsKey(_AppGameInfoSceneListKey)) {
						sceneList = BuildInfo.ToEnumerable<string>(_Dict[_AppGameInfoSceneListKey]);
					}
					
                    return sceneList;
				}
				
			}
			
			public static bool NeedsBundles {
				get {
					bool needsBundles = false;
					if(_Dict.ContainsKey(_AppGameInfoNeedsBundlesKey)) {
						// The stored value is unboxed as bool, so a string such as "true" throws
						// InvalidCastException.
						needsBundles = (bool)_Dict[_AppGameInfoNeedsBundlesKey];
					}
					return needsBundles;
				}
			}
			
			public static bool HasAnyBundlesToBuild {
				get {
					bool needsBundles = false;
					// Scans every listed build id, not only the active one. The loop stops at the
					// first game whose NeedsBundles is true, and builds without the key leave the
					// result unchanged, so the result is true exactly when some listed game sets
					// it. A listed id without a game info entry makes GetDictionary throw.
					foreach(var buildId in BuildIdList) {
						var buildHash = BuildInfo.GetDictionary<string, object>(string.Format(_AppGameInfoIdKey, buildId));
						if(buildHash.ContainsKey(_AppGameInfoNeedsBundlesKey)) {
							needsBundles = (bool)buildHash[_AppGameInfoNeedsBundlesKey];
							if(needsBundles) {
								break;
							}
						}
					}
					return needsBundles;
				}
			}
			
		}
		
		// LIGHT SCENARIOS
		
		public static bool LightScenario { get { return GetBool("BuildInfo.IntegrationTest.LightScenario"); } }

		// SERVICES
		
		public static string GodfatherHostUrl {
			get {
				// GetString has no default here, so a missing host id throws rather than producing
				// a bare scheme.
				return "https://" + GetString("service.lorrorio-game-godfather.HostId");
			}
		}

		public static bool AppUseDevDb {
			get {
				// Unlike most flags in this class, this one defaults to true when the key is
				// absent.
				return GetBool("client.unity.app.UseDevDB", true);
			}
		}

		public static bool AppAuthorizeDebugPanel {
			get {
				// Same platform-then-"default" lookup as GameInfo.BuildIsEnabled, ending at false
				// when neither key exists.
				return GetBool(string.Format("client.unity.app.{0}.AuthorizeDebugPanel", AppBuildTargetPlatform.ToString().ToLower()),GetBool(string.Format("client.unity.app.{0}.AuthorizeDebugPanel", regionId),false));
			}
		}

		[CLI.CLIGetProperty(HostIdKey,"HostId")]
		[CLI.CommandButton("App/HostId",HostIdKey)]
		public static string HostId {
		
			get {
				// The empty-string default means a missing host id never throws here, unlike most
				// string getters.
				return GetString(HostIdKey, string.Empty);
			}
			
		}

		public static string FacebookReferralURL {
			get {
				return GetString("client.unity.app.default.FacebookReferralURL");
			}
		}
		public static int KillSwitchPullInterval {
			get {
				// A missing key gives 0 rather than an exception, because GetInt has a default.
				return GetInt("client.unity.app.KillSwitchPullInterval");
			}
		}

		public static int KillSwitchTimeout {
			get {
				return GetInt("client.unity.app.KillSwitchTimeout");
			}
		}

		public static bool RequirePassword {
			get {
				// In the editor the password requirement is always off, whatever the configuration
				// holds.
				if(UnityEngine.Application.isEditor) {
					return false;
				}
				return GetBool("client.unity.app.RequirePassword");
			}
		}
		
		public static string StoreUrl {
			get {
				return GetString ("client.unity.app.android.UpdateAppURL");
			}
		}

		public static bool UseSplitEnvironments {
			get {
				return GetBool("client.unity.app.UseSplitBackend");
			}
		}
		public static bool UseServerErrorMessages {
			get {
				return GetBool("client.unity.app.UseServerErrorMessages");
			}
		}
	
		
		
		//Service Lorrorio Game Gateway Connect Bools
		public static bool UseProxy { get { return GetBool ("service.lorrorio-game-gateway.app.UseProxy");}}
		/// <summary>
		/// Empty string when absent, so callers can test for an empty address instead of catching.
		/// </summary>
		public static string ProxyAddress { get { return GetString ("service.lorrorio-game-gateway.app.ProxyAddress", string.Empty);}}
		public static bool UseJsonSerialization { get {return GetBool("service.lorrorio-game-gateway.app.UseJsonSerialization");}}

		public static bool UseCache { get {return GetBool("service.lorrorio-game-gateway.app.UseCache");}}
		/// <summary>
		/// Throws when the route list key is missing, since no default list is passed.
		/// </summary>
		public static IEnumerable<string> CacheRouteList {
			get {
				return GetEnumerable<string>("service.lorrorio-game-gateway.app.CacheRouteList");
			}
		}
		public static int CacheTimeInSeconds {
			get {
				return GetInt("service.lorrorio-game-gateway.app.CacheTimeInSeconds");
			}
		}
		
		/// <summary>
		/// Empty string when absent; UseStoreHostId below defaults to false.
		/// </summary>
		public static string StoreHostId { get { return GetString("service.lorrorio-game-gateway.app.connect.store.hostId", string.Empty); } }
		public static bool UseStoreHostId  { get { return GetBool("service.lorrorio-game-gateway.app.connect.store.enabled"); } }
		

		
		//Client Unity Bundles Bools
		public static string ApiAccessKey { get { return GetString ("client.unity.bundle.pull.default.ApiAccessKey"); } }
		public static string ApiSecretKey { get { return GetString ("client.unity.bundle.pull.default.ApiSecretKey"); } }
		public static bool CacheBundleOnDisk { get { return GetBool("client.unity.bundle.pull.default.CacheBundleOnDisk"); } }
		public static bool UseS3SecurityKey { get { return GetBool("client.unity.bundle.pull.default.UseS3SecurityKeys"); } }

		public static string ServiceFileBasedConnectRootPath(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aConnectId = null) {
			string connectRootPath = string.Join("/", new string[] {
				BuildServiceConnectRootPath(aServiceId, aConfiguredItem, aConnectId),
				AppName,
				AppBuildTargetPlatformSubPath(aConfiguredItem)
			});
			return connectRootPath;
		}

		
		// APP
		// App Ids
		static void SetupDefaultData() {
			// Unity Part
			_data[_AppIdKey] = "noid"; 
			// These seeds live only until LoadFromResource succeeds, because it replaces _data
			// with the parsed file rather than merging; they keep the identity and version getters
			// answering when the resource is missing or unreadable.
			_data[_AppNameKey] = "Unnamed"; 
			_data[_AppEnvIdKey] = "DEV"; 
			// An empty build configuration maps to BuildConfiguration.Debug in
			// AppBuildConfiguration.
			_data[_AppBuildConfigurationKey] = string.Empty;
			
			// These key names match the ConfiguredItem patterns below when the item is
			// ConfiguredItem.app, which is how AppVersionId, AppBuildId, the minimum versions,
			// AppBranchId and AppCommitId read these seeds; "0" parses as build 0.
			_data[_AppVersionIdKey] = "0.0.0";
			_data[_AppBuildIdKey] = "0";
			_data[_AppMinimumVersionIdKey] = "0.0.0";
			_data[_AppMinimumBuildIdKey] = "0";
			_data[_AppBranchIdKey] = "unknown";
			_data[_AppCommitIdKey] = "unknown";
		}

		/// <summary>
		/// Plain lookups that throw when the key is missing; only AppId and AppName are seeded,
		/// while product and company name must come from the loaded file.
		/// </summary>
		public static string AppId { get { return GetString(_AppIdKey);} }
		public static string AppName { get { return GetString(_AppNameKey);} }
		public static string AppProductName { get { return GetString(_AppProductNameKey);} }
		public static string AppCompanyName { get { return GetString(_AppCompanyNameKey);} }
		
		public static string AppEnvId {  get { return GetString(_AppEnvIdKey);} }

		/// <summary>
		/// Not seeded, so AppFullLabel and AppShortLabel throw when the loaded configuration lacks
		/// the milestone key.
		/// </summary>
		public static string AppMilestoneId  {get { return GetString(_AppBuildMilestoneIdKey);} }

		// App Version
		public static string AppVersionId { get { return ConfiguredItemVersionId(ConfiguredItem.app); } }

		public static int AppBuildId { get { return ConfiguredItemBuildId(ConfiguredItem.app); } }
		public static string AppVersionBuildId { get { return ConfiguredItemVersionBuildId(ConfiguredItem.app); } }
		
		
		// App Commit ID
 		public static string AppCommitId { get { return ConfiguredItemCommitId(ConfiguredItem.app); } }
		
		// App Branch ID
		public static string AppBranchId { get { return ConfiguredItemBranchId(ConfiguredItem.app); } }
		
		// App Build Configuration
		public static BuildConfiguration AppBuildConfiguration {
			get {
				BuildConfiguration buildConfiguration = BuildConfiguration.Debug;
				var appBuildConfiguration = GetString(_AppBuildConfigurationKey);			
				// An absent key throws from GetString, an empty value keeps Debug, and a value
				// that is not an exact, case-sensitive member name throws KeyNotFoundException:
				// "Release" parses, "release" does not.
				if(!string.IsNullOrEmpty( appBuildConfiguration)) {
					if(typeof(BuildConfiguration).IsEnumDefined(appBuildConfiguration)) {
						buildConfiguration = (BuildConfiguration)Enum.Parse(typeof(BuildConfiguration), appBuildConfiguration);
					} else {
						throw new System.Collections.Generic.KeyNotFoundException(string.Format("Could not find enum value for BuildConfiguration with [{0}]", appBuildConfiguration));
					}
				}
				return buildConfiguration;
			}
		}
		
		
		// App Minimum Version

		public static string AppMinimumVersionId { get { return ConfiguredItemMinimumVersionId(ConfiguredItem.app); } }
		
 		
 		public static int AppMinimumBuildId { get { return ConfiguredItemMinimumBuildId(ConfiguredItem.app); } }
		public static string AppMinimumVersionBuildId { get { return ConfiguredItemMinimumVersionBuildId(ConfiguredItem.app); } }
		
		// App Status
 		public static bool AppNeedsUpdate {
			get {
				int tempTest = 0;
				try
				{	
					tempTest = VersionUtils.CompareVersion(AppMinimumVersionBuildId, AppVersionBuildId);
				}
				catch(Exception error){
					UnityEngine.Debug.LogError("BuildInfo.AppNeedsUpdate: Error parsing version info");
					UnityEngine.Debug.LogError(string.Format("BuildInfo.AppNeedsUpdate: [{0}]", error));
				}
				return (tempTest > 0);
			}
		}
		/// <summary>
		/// Each call re-reads and re-parses the configuration, so these throw whatever
		/// AppBuildConfiguration throws.
		/// </summary>
		public static bool AppBuildIsDebug { get { return (AppBuildConfiguration == BuildConfiguration.Debug); } }
		public static bool AppBuildIsRelease { get { return (AppBuildConfiguration == BuildConfiguration.Release); } }
		public static bool AppBuildIsProfile { get { return (AppBuildConfiguration == BuildConfiguration.Profile); } }
		
		
		public static StoreId AppStoreId {
			get {
				StoreId storeId = StoreId.None;
				var appStoreId = GetString(_AppStoreIdKey);
				// Unlike AppBuildConfiguration, an empty or unrecognized name quietly yields
				// StoreId.None; only a missing key throws.
				if(!string.IsNullOrEmpty( appStoreId))
				{
					if(System.Enum.IsDefined(typeof(StoreId),appStoreId))
					{
						storeId = (StoreId)System.Enum.Parse(typeof(StoreId), appStoreId);
					}
				}
				return storeId;
			}
		}

		public static string AppFullLabel {
			get {
				var milestoneExt = string.Empty;
				if(!string.IsNullOrEmpty(AppMilestoneId)) {
					milestoneExt = AppMilestoneId;
				}
				// With AppGameId "Unnamed", version "0.0.0", no milestone, build 0, branch and
				// commit "unknown" and env "DEV" this gives
				// "Unnamed-0.0.0+.0.unknown.unknown.DEV"; milestone "m2" gives
				// "Unnamed-0.0.0+m2.0.unknown.unknown.DEV".
				return string.Format("{0}-{1}+{2}.{3}.{4}.{5}.{6}", AppGameId, AppVersionId, milestoneExt, AppBuildId, AppBranchId, AppCommitId, AppEnvId);
			}
		}

		
		public static string AppShortLabel {
			get {
				var milestoneExt = string.Empty;
				if(!string.IsNullOrEmpty(AppMilestoneId)) {
					milestoneExt = "." + AppMilestoneId;
				}
				// The milestone gets a dot prefix only when present: version "1.4.0", milestone
				// "m2", build 17 give "1.4.0.m2+17", and without a milestone "1.4.0+17".
				return string.Format("{0}{1}+{2}", AppVersionId, milestoneExt, AppBuildId);
			}
		}

		// App Needs Bundles	
		public static bool AppNeedsBundles {
			get {
				bool needsBundles;
				// With per-game builds on, the flag comes from the active game's info (false if
				// absent); otherwise from the platform key, then the "default" key, then false.
				if(GameInfo.BuildIsEnabled) {
					needsBundles = GameInfo.NeedsBundles;
				} else {
					needsBundles = GetBool(string.Format(_AppNeedsBundlesKey, 	AppBuildTargetPlatform.ToString().ToLower()), GetBool(string.Format(_AppNeedsBundlesKey, 	regionId)));
				}
				return needsBundles;
			}
			
		}
		
		public static bool AppSceneNeedsIncludeFromEditor {
			get {
				return GetBool(_AppSceneNeedsIncludeFromEditorKey);
			}
		}
		
		
		public static IEnumerable<string> AppSceneList {
			get {
				// Throws when the scene list key is missing.
				return GetEnumerable<string>(_AppSceneListKey);
			}
		}
		

		//
		// Platform & Store Information
		//
   		public static TargetPlatform AppBuildTargetPlatform {
			get {
				var targetPlatform = TargetPlatform.None; 
				var appBuildTargetPlatform = GetString(_AppBuildTargetPlatformKey);
				
				// A missing key throws from GetString; an empty or unrecognized name gives
				// TargetPlatform.None, which the key patterns in this class then lowercase to
				// "none".
				if(!string.IsNullOrEmpty( appBuildTargetPlatform)) {
					if(System.Enum.IsDefined(typeof(TargetPlatform),appBuildTargetPlatform)) {
						targetPlatform = (TargetPlatform)System.Enum.Parse(typeof(TargetPlatform),appBuildTargetPlatform);
					}
				}
				return targetPlatform;
			}
		}
		public static TargetPlatformSubtarget AppBuildTargetPlatformSubtarget{
			get {
				var targetSubplatform = TargetPlatformSubtarget.None; 
				// The default handed to GetString is the lowercased platform name, so with no
				// subtarget key the platform name itself is tried as a subtarget member; IsDefined
				// is case-sensitive, so it only matches a member spelled exactly that way, and
				// otherwise None results.
				var appBuildTargetSubplatform = GetString(_AppBuildTargetPlatformSubtargetKey, AppBuildTargetPlatform.ToString().ToLower());
				
				if(!string.IsNullOrEmpty(appBuildTargetSubplatform)){
					
					if(System.Enum.IsDefined(typeof(TargetPlatformSubtarget),appBuildTargetSubplatform)) {
						targetSubplatform = (TargetPlatformSubtarget)System.Enum.Parse(typeof(TargetPlatformSubtarget), appBuildTargetSubplatform);
					}
				}//if
				return targetSubplatform;
			}//get
		}//public TargetPlatformSubtarget AppBuildTargetPlatformSubtarget
		
		
		// App Android NeedsAPKExpansionFiles
 		public static bool AppAndroidNeedsAPKExpansionFiles {
			get {
				// Tries the key for the lowercased store id ("none" when no store is set), then
				// the "*" key, then false.
				return GetBool(string.Format(_AppAndroidNeedsAPKExpansionFilesKey, AppStoreId.ToString().ToLower()), GetBool(string.Format(_AppAndroidNeedsAPKExpansionFilesKey, "*"))); 
			}
		}
		public static int AppAndroidBuildVersionCode {
			get {
				return GetInt(_AppAndroidBuildVersionCodeKey); 
			}
		}
		
		public static string AppBuildTargetPlatformSubPath(ConfiguredItem aConfiguredItem)
		{
			var ext = new List<string>{AppEnvId, };
			
			if(ConfiguredItemPushNeedsBranching(aConfiguredItem)) {
				ext.Add(AppBranchId);
			}
			
			ext.Add(aConfiguredItem.ToString());
			ext.Add(AppBuildTargetPlatform.ToString());
			
			if(ConfiguredItemPushNeedsPlatformTargetSubtarget(aConfiguredItem)) {
				ext.Add(AppBuildTargetPlatformSubtarget.ToString());
			}
			
			
			var activeVersion = ConfiguredItemPushNeedsActiveVersion(aConfiguredItem) ? "active" : ConfiguredItemVersionBuildId(aConfiguredItem);
			
			if(ConfiguredItemPushNeedsVersioning(aConfiguredItem)) {
				ext.Add(activeVersion);
			}
			
            return string.Join("/", ext.ToArray());
		}
		
		/// <summary>
		/// Exposes the live dictionary itself, so writes through it change every later getter
		/// result.
		/// </summary>
		public static IDictionary<string, object> Datas { get { return _data; } }

		/// <summary>
		/// Single store behind every getter: keys are dotted setting names, values are whatever the
		/// JSON parser produced or the strings seeded by SetupDefaultData.
		/// </summary>
		static Dictionary<string, object> _data = new Dictionary<string, object>();


		/// <summary>
		/// Static field initializers, including _data and the cache paths, run before this body;
		/// defaults are seeded first so a load failure still leaves usable values.
		/// </summary>
		static BuildInfo() { 
			SetupDefaultData();
			LoadFromResource();
		}


		public static IEnumerable<string> ConfigurationPullRefreshIgnoreHttpErrorPatternList {
			get {
				// Throws when the pattern list key is missing.
				return GetEnumerable<string>(_ConfiguratonPullIgnoreHttpErrorPatternListKey);
			}
		}

		#region Configuration methods

		/// <summary>
		/// Null until the first load; afterwards either the loaded resource or an empty
		/// placeholder, so the resource lookup is attempted once.
		/// </summary>
		private static TextAsset _buildInfoAsset;
        

		private static void LoadFromResource() {
			
			try {
				if(null == _buildInfoAsset) {
					_buildInfoAsset = UnityEngine.Resources.Load<TextAsset>(fileName);
					
					if(null == _buildInfoAsset) {
						// The placeholder marks the attempt as done and leaves the seeded defaults
						// in place.
						_buildInfoAsset = new TextAsset();
					} else {
						// Replaces rather than merges: the seeded defaults vanish unless the file
						// repeats them. If parsing throws, the assignment never happens and the
						// catch below keeps the defaults.
						_data = CreateFromJson<Dictionary<string, object>>(_buildInfoAsset.text);
					}
				}
			} catch (Exception e) {
				UnityEngine.Debug.Log("Problem reading BuildInfo.json, using default data for now");
				UnityEngine.Debug.LogException(e);
			}
		}
		
		[Obsolete("Call RefreshConfiguration(new DefaultServiceURLProvider(ServiceId.AmazonS3Pull, ConfiguredItem.configuration)) instead")]
		public static IEnumerator<Common.ITaskEnumeratorStatus> RefreshConfiguration() {
			
			// Shortcut that refreshes the configuration item through ServiceId.AmazonS3Pull with
			// the default URL provider.
			return RefreshConfiguration(new DefaultServiceURLProvider(ServiceId.AmazonS3Pull, ConfiguredItem.configuration));
		}

		public static IEnumerator<Common.ITaskEnumeratorStatus> RefreshConfiguration(ServiceURLProviderBase serviceURLProvider) {
			
			// Because this method is an iterator, these checks and their exceptions fire only on
			// the first MoveNext, not when the method is called.
			if(serviceURLProvider.ConfiguredItem != ConfiguredItem.configuration) {
				throw new Exception(string.Format("Can only refresh configuration with URL provider set up with {0}, ", ConfiguredItem.configuration));
			}

			if(serviceURLProvider.ServiceId != ServiceId.AmazonS3Pull && serviceURLProvider.ServiceId != ServiceId.PlayFab) {
				throw new Exception(string.Format("Refreshing configuration with {0} is unsupported", serviceURLProvider.ServiceId));
			}
			

			var connectIdList = ServiceConnectIdList(serviceURLProvider.ServiceId, serviceURLProvider.ConfiguredItem);

			// First with a predicate: the connect id list must contain "default", otherwise
			// InvalidOperationException; the value found is always "default" itself, so the list
			// only confirms that the id is configured.
			string connectId = connectIdList.First(c => c.Equals(regionId));
			
			var sMessage = "BuildInfoBase:RefreshConfiguration connectId=[" + connectId + "]";
			
			UnityEngine.Debug.Log(sMessage);
			
			var url = string.Empty;

			// The provider's enumerator is drained while reporting Active on each step, and its
			// final Current is taken as the URL; the using disposes it even if the outer
			// enumerator is disposed early.
			using(var getRemoteAssetURLEnumerator = serviceURLProvider.GetRemoteAssetURL(PartialConfigurationFileName, connectId)) {
				while (getRemoteAssetURLEnumerator.MoveNext()) {
					yield return Common.TaskEnumeratorStatus.Active;
				}
				url = getRemoteAssetURLEnumerator.Current;
			}

			if(serviceURLProvider.ServiceId == ServiceId.AmazonS3Pull) {
				// Only AmazonS3Pull requests get a query value from the current tick count, giving
				// each request a distinct URL so a cached response cannot be served in place of
				// the current file.
				url = url + "?p=" + DateTime.Now.Ticks;
			}
			sMessage = "BuildInfoBase:RefreshConfiguration url=[" + url + "]";
			
			UnityEngine.Debug.Log(sMessage);
			
			Common.ITaskEnumeratorStatus status = Common.TaskEnumeratorStatus.CreateActive();
			
			string jsonData = string.Empty;
			
			sMessage = "BuildInfoBase:RefreshConfiguration downloading file from =[" + url + "]";
			UnityEngine.Debug.Log(sMessage);
			bool useCached = false;
			
			using(UnityWebRequest webRequest = UnityWebRequest.Get(url)) {
				
	            // Asks caches along the way for a fresh copy, alongside the changing query value
	            // above.
	            webRequest.SetRequestHeader("Cache-Control", "no-cache");

				webRequest.Send();
			
				// One status is yielded right after sending, then the same status object is
				// updated with the download progress on each step until isDone.
				yield return status;

				while(false == webRequest.isDone) {
					yield return status.SetProgress(webRequest.downloadProgress);
				}

				// 403 and 404 mean "no override file": jsonData stays empty, which makes
				// TryUpdateData delete any cached copy. A 200 body is applied and cached, and any
				// other code switches to the cached copy instead.
				switch(webRequest.responseCode) {
					// if no file was found, it is not really an error. Configuration is optional
					case 403:
					case 404: {

						sMessage = "BuildInfoBase:RefreshConfiguration got response code " + webRequest.responseCode + " when downloading from =[" + url + "]. Treating this as a success with no configuration to override.";
						UnityEngine.Debug.Log(sMessage);
						jsonData = string.Empty;
						break;

					} case 200: {
						jsonData = webRequest.downloadHandler.text;
						break;
					} default: {

						sMessage = "BuildInfoBase:RefreshConfiguration failed with code " + webRequest.responseCode + " when downloading from =[" + url + "]. Will use cached version, if present.";
						UnityEngine.Debug.Log(sMessage);
						useCached = true;
						break;
					}
				} // switch					
			} // web request
			
			string error;

			// A failed update is reported as one error status and the enumeration ends; otherwise
			// a final Success is yielded.
			if(!TryUpdateData(jsonData, useCached, out error)) {
				yield return Common.TaskEnumeratorStatus.CreateError(error);
				yield break;
			}
			
			yield return Common.TaskEnumeratorStatus.Success;
		}
		
		
		
		/// <summary>
		/// Four outcomes: falling back with no cache file (true, nothing changes), empty data
		/// (cache deleted, true, nothing merged), a read, delete, parse or write failure (false
		/// with the exception message in error), or parsed data merged into _data and, when freshly
		/// downloaded, written to the cache.
		/// </summary>
		private static bool TryUpdateData(string jsonData, bool useCached, out string error) {
			
			error = string.Empty;
			
			
			if(useCached) {
				// Falling back without a cache file is not an error; the current values simply
				// stay as they are.
				if(!File.Exists(CachedPartialConfigurationFilePath)) {
					return true;
				}
				try {
					jsonData = File.ReadAllText(CachedPartialConfigurationFilePath);
				} catch(Exception e) {
					UnityEngine.Debug.Log("BuildInfoBase:RefreshConfiguration error loading cached configuration data.");
					UnityEngine.Debug.LogException(e);
					error = e.Message;
					return false;
				}
			}

			// Empty text arrives from a 403 or 404, from an empty 200 body, or from an empty
			// cached file; in each case the cached copy is removed so a later failed download
			// cannot bring back an override the server no longer serves.
			if(string.IsNullOrEmpty(jsonData)) {
				// To avoid weird cache effects, delete cached data
				try {
					if(File.Exists(CachedPartialConfigurationFilePath)) {
						File.Delete(CachedPartialConfigurationFilePath);
					}
					return true;
				} catch(Exception e) {
					UnityEngine.Debug.Log("BuildInfoBase:RefreshConfiguration error deleting outdated cached configuration data.");
					error = e.Message;
					return false;
				}
			}
			
			Dictionary<string, object> dataMap;
			
			try {
				// Parsing happens before merging, so malformed data leaves _data untouched.
				dataMap = CreateFromJson<Dictionary<string, object>>(jsonData);
			} catch(Exception e) {
				UnityEngine.Debug.Log("BuildInfoBase:RefreshConfiguration error deserializing configuration data.");
				error = e.Message;
				return false;
			}

			// Merged before caching, so a failed cache write still returns false even though the
			// new values are already live.
			UpdateData(dataMap);

			// Cache to disk **if the data did not come from the persisten data
			if(!useCached) {
				try {
					// CreateDirectory does nothing when the directory already exists, so calling
					// it on every refresh costs nothing extra.
					System.IO.Directory.CreateDirectory(PersistentConfigurationDirectoryPath);
					
					File.WriteAllText(CachedPartialConfigurationFilePath, jsonData);
				} catch(Exception e) {
					UnityEngine.Debug.Log("BuildInfoBase:RefreshConfiguration error caching configuration data.");
					error = e.Message;
					return false;
				}
			}
			
			return true;

		}
		
		
		/// <summary>
		/// Overlays keys one at a time: present keys are overwritten, new ones added, absent ones
		/// kept. _data {a:1, b:2} merged with {b:3, c:4} gives {a:1, b:3, c:4}. Only key names are
		/// logged, never values.
		/// </summary>
		public static void UpdateData(IDictionary<string, object> dataMap) {
			UnityEngine.Debug.Log("BuildInfoBase: UpdateData - IN");
			foreach(var keyedItem in dataMap) {
				_data[keyedItem.Key] = keyedItem.Value;
				
				var sMessage = "Setting key=[" + keyedItem.Key + "]";
				UnityEngine.Debug.Log(sMessage);
			}
			UnityEngine.Debug.Log("BuildInfoBase: UpdateData - OUT");
		}
		
		/// <summary>
		/// Resource name loaded at startup; PartialConfigurationFileName is both the remote asset
		/// name and the name of the cached file.
		/// </summary>
		const string fileName = "BuildInfo.json";
		const string PartialConfigurationFileName = "ExtractedBuildInfo.json";
		
		/// <summary>
		/// Evaluated during static initialization, so Application.persistentDataPath is read the
		/// first time any BuildInfo member is used.
		/// </summary>
		static readonly string PersistentConfigurationDirectoryPath = Path.Combine(Application.persistentDataPath, "configuration");
		static readonly string CachedPartialConfigurationFilePath = Path.Combine(PersistentConfigurationDirectoryPath, PartialConfigurationFileName);
		
		#endregion
		
		
		static T CreateFromJson<T>(string jsonString) {
			// Thin wrapper over LitJson's JsonMapper.ToObject; its exceptions propagate to
			// callers, which catch them.
			return JsonMapper.ToObject<T>(jsonString);
		}

		/// <summary>
		/// Throws KeyNotFoundException naming the key; used where no default makes sense.
		/// </summary>
		static object GetAsObject(string key) {
			if(_data.ContainsKey(key)) {
				return _data[key];
			} else {
				throw new System.Collections.Generic.KeyNotFoundException(string.Format("GetAsObject: key [{0}])", key));
			}
		}

		
#region Generic Accessors
		/// <summary>
		/// The fallback segment put into key patterns when no platform-, store- or id-specific key
		/// exists; it is also the only connect id RefreshConfiguration accepts.
		/// </summary>
		const string regionId = "default";
		static string GetString(string key, string defaultValue = null) {
			string bVal = defaultValue;
			// Three outcomes: a present key returns ToString of its value (5 becomes "5", true
			// becomes "True"), an absent key returns defaultValue, and an absent key with a null
			// default throws. A key present with a null value throws even when a default was
			// given.
			if(_data.ContainsKey(key)) {
					
				var o = _data[key];
				if(null == o) { 
					throw new Exception(string.Format("BuildInfoBase: Key [{0}] had a [null] value in the configuration", key));
				}
				
				bVal = _data[key].ToString();
			} else if(null == bVal) {
				throw new Exception(string.Format("BuildInfoBase: Key [{0}] was not found, and default value was not set. It is best to add a config element as default.", key));
			}

			return bVal;
		}
		
		
		static bool GetBool(string key, bool defaultValue = false) {
			// The stored value is unboxed as bool, so only a real boolean works; a string "true"
			// or a number throws InvalidCastException. Absent keys give defaultValue.
			return	_data.ContainsKey(key) ? (bool)_data[key] : defaultValue;
		}
		
		static int GetInt(string key, int defaultValue = 0) {
			// Values go through ToString and int.Parse, so both 30 and "30" read as 30, while
			// "30.5" throws FormatException.
			return	_data.ContainsKey(key) ? (int.Parse(_data[key].ToString())) : defaultValue;
		}

		static float GetFloat(string key, float defaultValue = 0f) {
			// Unboxing needs an exact boxed float; a boxed double or int throws
			// InvalidCastException.
			return	_data.ContainsKey(key) ? (float)_data[key] : defaultValue;
		}
		
	
		static IEnumerable<T> GetEnumerable<T>(string key, IEnumerable<T> defaultValue = null) {
			IEnumerable<T> retval = defaultValue;
			// A present key is converted even when the caller passed a default; an absent key with
			// a null default throws. Callers that fall back pass the already-read "default" list
			// as defaultValue, so that list must exist.
			if(_data.ContainsKey(key)) {
				var valueAsObject = GetAsObject(key);
				retval = ToEnumerable<T>(valueAsObject);
			} else if(null == retval) {
				throw new Exception(string.Format("BuildInfoBase: Key [{0}] was not found, and default value was not set. It is best to add a config element as default.", key));
			}
			return retval;
		}
		
		static IDictionary<K, V> GetDictionary<K, V>(string key) {
			var valueAsObject = GetAsObject(key);
			// Copies into a new Dictionary; a value that is not an IDictionary<K,V> becomes null
			// through the as cast, and ToDictionary then throws ArgumentNullException.
			var retval = (valueAsObject as IDictionary<K, V>).ToDictionary(p=>p.Key, p=> p.Value);
			return retval;
		}

		static IEnumerable<T> ToEnumerable<T>(object aValue) {
			// ToList forces the Cast here, so an element of another type throws
			// InvalidCastException at once and callers get a snapshot, not a view of _data. A
			// plain string value enumerates as characters, so Cast<string> fails on its first
			// character.
			var retval = ((IEnumerable)aValue).Cast<T>().ToList();
			return retval;
		}
#endregion //Generic Accessors			
	
	
#region Debug and print	
		public static string DataToString(string sSplit = "\n")
		{
			string sRet = string.Empty;
			foreach(var itm in _data)
			{
				var tKey = itm.Key;
				var tValue = itm.Value;
			
				// Each entry becomes "[key]: value" followed by sSplit, including after the last
				// one: {a:1, b:"x"} gives "[a]: 1\n[b]: x\n", and a null value prints as empty
				// text.
				sRet += "[" + tKey + "]: " + tValue + sSplit;
			}
			return sRet;
		}


		[Conditional("LOGGING_INFO")]
 		public static void WriteTrace(object message, params object[] args)
		{
		}
		[Conditional("LOGGING_DEBUG")]
 		public static void WriteDebug(object message, params object[] args)
		{
		}
 
		/// <summary>
		/// With several Conditional attributes, any one defined symbol keeps calls to this method;
		/// with none defined, the calls and their argument expressions are dropped at compile time.
		/// </summary>
		[Conditional("LOGGING_INFO")]
		[Conditional("LOGGING_DEBUG")]
        [Conditional("LOGGING_WARNING")]
        [Conditional("LOGGING_ERROR")]
		public static void WriteLine(string tag, object message, params object[] args)
		{
			// Formats only when args are given, so a message containing braces but no args prints
			// verbatim.
			if (args.Length > 0)
			{
				message = String.Format(message.ToString(), args);
			}
			// Writes to Console rather than to the Unity log used by the Log overloads.
			Console.WriteLine(tag+message);
		}
 		
		[Conditional("LOGGING_INFO")]
		[Conditional("LOGGING_DEBUG")]
 		public static void Log(object message, params object[] args)
		{
			// Always goes through LogFormat, whereas the overload below calls Log directly when
			// there are no args.
			UntiyEngineReference.Debug.logger.LogFormat(UnityEngine.LogType.Log, message.ToString(), args);
		}
 		
		[Conditional("LOGGING_INFO")]
		[Conditional("LOGGING_DEBUG")]
		[Conditional("LOGGING_WARNING")]
        [Conditional("LOGGING_ERROR")]
		public static void Log(UnityEngine.LogType logType, object message, params object[] args)
		{
			if (args.Length > 0)
			{
				UntiyEngineReference.Debug.logger.LogFormat(logType, message.ToString(), args);
			}
			else
			{
				UntiyEngineReference.Debug.logger.Log(logType, message);
			}
		}
#endregion //Debug and print
		#region Bundle
		// Bundle
		const string _BundleBuildIdentifierKey = "client.unity.bundle.build.{0}.Identifier";			
		
		const string _DataBuildNeedsExportGDocKey = "client.unity.data.build.{0}.NeedsExportGDoc";
		const string _DataBuildUseGDocDataVersionKey = "client.unity.data.build.{0}.UseGDocDataVersion";


		public static string BundleBuildIdentifier {
			get {
				
				// Both lookups run before the call, so the "default" key must exist even when the
				// platform key is set; otherwise the inner GetString throws.
				var bundleBuildIdentifier = GetString(string.Format(_BundleBuildIdentifierKey, 	AppBuildTargetPlatform.ToString().ToLower()), GetString(string.Format(_BundleBuildIdentifierKey, 	regionId)));
				
				return bundleBuildIdentifier;
			}
		}

		static string DataTargetPlatformSubtargetPath {
							
				get { 
				
					return string.Format("{0}/{1}/{2}/{3}/{4}/{5}",
						AppEnvId, //jenkins or dev
						AppBranchId,
						ConfiguredItem.data,
						AppBuildTargetPlatform,
						AppBuildTargetPlatformSubtarget,
						AppVersionBuildId
					);
				}
			

			}
		public static bool DataBuildNeedsExportGDoc {
			get {
				// Platform key, then "default", then false.
				return GetBool(string.Format(_DataBuildNeedsExportGDocKey, 	AppBuildTargetPlatform.ToString().ToLower()), GetBool(string.Format(_DataBuildNeedsExportGDocKey, 	regionId)));
			}
		}
		
		public static string DataBuildUseGDocDataVersion {
			get {
				// As with BundleBuildIdentifier, the "default" key is required because it is read
				// as the fallback before the outer call.
				return GetString(string.Format(_DataBuildUseGDocDataVersionKey, 	AppBuildTargetPlatform.ToString().ToLower()), GetString(string.Format(_DataBuildUseGDocDataVersionKey, 	regionId)));
			}
		}
		#endregion //Bundle
	
		public static string FileContent {
			get {
				// Raw text of the startup resource, empty before the first load, and the
				// placeholder's text when the resource lookup failed.
				return (null == _buildInfoAsset) ? string.Empty : _buildInfoAsset.text;
			}
		}
		
		
		// SERVICES
		static readonly Dictionary<ServiceId, string> _ServiceIdDict = new Dictionary<ServiceId, string>{
			{ServiceId.AmazonS3Pull, "amazon-s3-pull"},
			{ServiceId.LorrorioGameGateway, "lorrorio-game-gateway"},
			{ServiceId.LorrorioGameKillswitch, "lorrorio-game-killswitch"},
			{ServiceId.SVN, "svn"},
			{ServiceId.PlayFab, "playfab"}
		};
		
		/// <summary>
		/// The first {0} is the service segment from _ServiceIdDict, so a ServiceId missing from
		/// that map throws KeyNotFoundException before any key is built; {1} is the configured item
		/// name and {2} the connect id.
		/// </summary>
		const string _ServiceConfiguredItemConnectIdListKey = "service.{0}.{1}.connect.IdList";
		const string _ServiceConfiguredItemConnectProtocolFormatKey = "service.{0}.{1}.connect.{2}.Protocol";
		const string _ServiceConfiguredItemConnectHostIdFormatKey = "service.{0}.{1}.connect.{2}.HostId";
		const string _ServiceConfiguredItemConnectHostPortFormatKey = "service.{0}.{1}.connect.{2}.HostPort";
		const string _ServiceConfiguredItemConnectRootPathFormatKey = "service.{0}.{1}.connect.{2}.RootPath";

		const string _ServiceConfiguredItemDataDefaultOptions = "service.{0}.{1}.data.{2}.OptionList";
		const string _ServiceConfiguredItemDataCheckoutOptions = "service.{0}.{1}.data.checkout.{2}.OptionList";
		const string _ServiceConfiguredItemDataUpdateOptions = "service.{0}.{1}.data.update.{2}.OptionList";
		
		/// <summary>
		/// {3} is the caller's data key, so ServiceId.SVN, ConfiguredItem.app, connect id "default"
		/// and "LocalRootPath" give "service.svn.app.data.default.LocalRootPath".
		/// </summary>
		const string _ServiceConfiguredItemDataFormatKey = "service.{0}.{1}.data.{2}.{3}";

		public static IEnumerable<string> ServiceConnectIdList(ServiceId aServiceId, ConfiguredItem aConfiguredItem) {
			// Throws when the id list key is missing, since GetEnumerable gets no default.
			var key = string.Format(_ServiceConfiguredItemConnectIdListKey, _ServiceIdDict[aServiceId], aConfiguredItem);
			return GetEnumerable<string>(key);
		}

		static string BuildServiceConnectProtocol(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aConnectId) {
			// Without an explicit connect id the first listed one is used; an empty list throws
			// InvalidOperationException from First. The other connect helpers below follow the
			// same rule.
			if(null == aConnectId) {
				var connectIdList = ServiceConnectIdList(aServiceId, aConfiguredItem);
				aConnectId = connectIdList.First();
			}
			var protocolFormat = string.Format(_ServiceConfiguredItemConnectProtocolFormatKey, _ServiceIdDict[aServiceId], aConfiguredItem, aConnectId);
			return GetString(protocolFormat);
		}
		static string BuildServiceConnectHostId(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aConnectId) {
			
			if(null == aConnectId) {
				var connectIdList = ServiceConnectIdList(aServiceId, aConfiguredItem);
				aConnectId = connectIdList.First();
			}
			var hostIdFilePath = string.Format(_ServiceConfiguredItemConnectHostIdFormatKey, _ServiceIdDict[aServiceId], aConfiguredItem, aConnectId);
			return GetString(hostIdFilePath);
		}
		static string BuildServiceConnectHostPort(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aConnectId) {
			if(null == aConnectId) {
				var connectIdList = ServiceConnectIdList(aServiceId, aConfiguredItem);
				aConnectId = connectIdList.First();
			}
			var hostPort = string.Format(_ServiceConfiguredItemConnectHostPortFormatKey, _ServiceIdDict[aServiceId], aConfiguredItem, aConnectId);
			return GetString(hostPort);
		}
		static string BuildServiceConnectRootPath(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aConnectId) {
			if(null == aConnectId) {
				var connectIdList = ServiceConnectIdList(aServiceId, aConfiguredItem);
				aConnectId = connectIdList.First();
			}
			var rootPath = string.Format(_ServiceConfiguredItemConnectRootPathFormatKey, _ServiceIdDict[aServiceId], aConfiguredItem, aConnectId);
			// No separator is inserted before this value in BuildServiceConnectUrl, so any leading
			// slash must be part of the stored root path.
			return GetString(rootPath);
		}
		
		static string BuildServiceConnectUrl(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aConnectId) {
			string connectURL;
			var hostPort = BuildServiceConnectHostPort(aServiceId, aConfiguredItem, aConnectId);
			// The port key must exist because GetString has no default, but an empty value drops
			// the port: the result is "<protocol>://<host><root>", and with a port it is
			// "<protocol>://<host>:<port><root>".
			if(string.IsNullOrEmpty(hostPort)) {
				connectURL = string.Format("{0}://{1}{2}", 
					BuildServiceConnectProtocol(aServiceId, aConfiguredItem, aConnectId),
					BuildServiceConnectHostId(aServiceId, aConfiguredItem, aConnectId),
					BuildServiceConnectRootPath(aServiceId, aConfiguredItem, aConnectId)
				);
			} else {
				connectURL = string.Format("{0}://{1}:{2}{3}", 
					BuildServiceConnectProtocol(aServiceId, aConfiguredItem, aConnectId),
					BuildServiceConnectHostId(aServiceId, aConfiguredItem, aConnectId),
					BuildServiceConnectHostPort(aServiceId, aConfiguredItem, aConnectId),
					BuildServiceConnectRootPath(aServiceId, aConfiguredItem, aConnectId)
				);
			}
			return connectURL;
		}

		static public string ServiceAppBasedConnectRootUrl(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aConnectId = null) {
			// Joining a single element returns it unchanged, so this equals
			// BuildServiceConnectUrl.
			string connectRootUrl = string.Join("/", new string[] {
				BuildServiceConnectUrl(aServiceId, aConfiguredItem, aConnectId)
			});
			return connectRootUrl;
		}

		static public string ServiceFileBasedConnectRootUrl(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aConnectId = null) {
			// Like ServiceFileBasedConnectRootPath but starting from the full connect URL:
			// "<url>/<AppName>/<sub path>".
			string connectRootUrl = string.Join("/", new string[] {
				BuildServiceConnectUrl(aServiceId, aConfiguredItem, aConnectId),
				AppName,
				AppBuildTargetPlatformSubPath(aConfiguredItem)
			});
			return connectRootUrl;
		}
		
		static public string ServiceFileBasedConnectRootManifestUrl(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aConnectId = null) {
			// Appends the item's manifest file name, which depends on the package provider
			// setting.
			string connectRootManifestUrl = string.Join("/", new string[] {
				ServiceFileBasedConnectRootUrl(aServiceId, aConfiguredItem, aConnectId),
				ConfiguredItemManifestFileName(aConfiguredItem)
			});
			return connectRootManifestUrl;
		}
		
		static public string ServiceDataValueAsString(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aDataKey, string aConnectId = null) {
			// Same first-connect-id fallback as the connect helpers; the value is read with
			// GetString, so a missing key throws.
			if(null == aConnectId) {
				var connectIdList = ServiceConnectIdList(aServiceId, aConfiguredItem);
				aConnectId = connectIdList.First();
			}

			var key = string.Format(_ServiceConfiguredItemDataFormatKey, _ServiceIdDict[aServiceId], aConfiguredItem, aConnectId, aDataKey);
			var retVal = GetString(key);
			return retVal;
		}
		
		static public bool ServiceDataValueAsBool(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aDataKey, string aConnectId = null) {
			if(null == aConnectId) {
				var connectIdList = ServiceConnectIdList(aServiceId, aConfiguredItem);
				aConnectId = connectIdList.First();
			}
			
			var key = string.Format(_ServiceConfiguredItemDataFormatKey, _ServiceIdDict[aServiceId], aConfiguredItem, aConnectId, aDataKey);
			// GetBool gives false for a missing key here instead of throwing.
			var retVal = GetBool(key);
			return retVal;
		}
		
		static public IEnumerable<string> ServiceDataValueAsStringEnumerable(ServiceId aServiceId, ConfiguredItem aConfiguredItem, string aDataKey, string aConnectId = null) {
			if(null == aConnectId) {
				var connectIdList = ServiceConnectIdList(aServiceId, aConfiguredItem);
				aConnectId = connectIdList.First();
			}
			
			var key = string.Format(_ServiceConfiguredItemDataFormatKey, _ServiceIdDict[aServiceId], aConfiguredItem, aConnectId, aDataKey);
			// Throws for a missing key, since no default list is passed.
			var retVal = GetEnumerable<string>(key);
			return retVal;
		}
		
	
		
		static public string ServiceSVNLocalRootPath() {
			// Path.GetFullPath resolves a relative stored path against the process's current
			// directory.
			return Path.GetFullPath(ServiceDataValueAsString(ServiceId.SVN, ConfiguredItem.app, "LocalRootPath"));
		}
		
		[Conditional("LOG_BUILD_INFO")]
		static void LogInfo(string info) {
			UnityEngine.Debug.Log(info);
		}
		
		
		static public string AppGameId {
			get {
				// AppName alone, or AppName plus "_" and the game build id when per-game builds
				// are on, e.g. "Unnamed_b2"; BuildId then throws if it is empty or "None".
				var gameId = AppName;

				if(BuildInfo.GameInfo.BuildIsEnabled) {
					gameId += "_" + BuildInfo.GameInfo.BuildId;
				}
				return gameId;
				
				
			}
		}
		
		const string _BuildConfiguredItemIdKey = "client.unity.build.ConfiguredItemId";			

		/// <summary>
		/// {0} is the configured item, {1} the lowercased platform name or "default".
		/// </summary>
		const string _ConfiguredItemStorageIdOrderListKey = "client.unity.{0}.{1}.ConfiguredItemStorageIdOrderList";
 		
 		/// <summary>
 		/// These push flags decide which optional segments AppBuildTargetPlatformSubPath emits.
 		/// </summary>
 		const string _ConfiguredItemPushNeedsBranchingKey = "client.unity.{0}.push.{1}.NeedsBranching";
 		const string _ConfiguredItemPushNeedsVersioningKey = "client.unity.{0}.push.{1}.NeedsVersioning";
 		const string _ConfiguredItemPushNeedsActiveVersionKey = "client.unity.{0}.push.{1}.NeedsActiveVersion";
        const string _ConfiguredItemPushNeedsPlatformTargetSubtargetKey = "client.unity.{0}.push.{1}.NeedsPlatformTargetSubtarget";
        
 
 		const string _ConfiguredItemVersionIdKey = "client.unity.{0}.VersionId";
		const string _ConfiguredItemBuildIdKey = "client.unity.{0}.BuildId";
		const string _ConfiguredItemMinimumVersionIdKey = "client.unity.{0}.MinimumVersionId";
		const string _ConfiguredItemMinimumBuildIdKey = "client.unity.{0}.MinimumBuildId";
		
		const string _ConfiguredItemCommitIdKey = "client.unity.{0}.CommitId";
		const string _ConfiguredItemBranchIdKey = "client.unity.{0}.BranchId";
		
		const string _ConfiguredItemBuildCachePathKey = "client.unity.{0}.build.CachePath";
		const string _ConfiguredItemBuildAssemblyPathKey = "client.unity.{0}.build.AssemblyPath";
		
		const string _ConfiguredItemBuildUseProviderKey= "client.unity.{0}.build.{1}.UseProvider";
		const string _ConfiguredItemBuildNeedsRebuildKey = "client.unity.{0}.build.{1}.NeedsRebuild";
		const string _ConfiguredItemBuildNeedsAppendHashToAssetIdKey = "client.unity.{0}.build.{1}.NeedsAppendHashToAssetId";
		const string _ConfiguredItemBuildPackageCompressionTypeKey = "client.unity.{0}.build.{1}.PackageCompressionType";
		const string _ConfiguredItemBuildAssetBundleCompressionTypeKey = "client.unity.{0}.build.{1}.AssetBundleCompressionType";
		
		const string _ConfiguredItemPackageUseProviderKey= "client.unity.{0}.package.{1}.UseProvider";

		const string _ConfiguredItemIncludeUpdateRequiredPatternListKey = "client.unity.{0}.build.{1}.IncludeUpdateRequiredPatternList";
		const string _ConfiguredItemExcludeUpdateRequiredPatternListKey = "client.unity.{0}.build.{1}.ExcludeUpdateRequiredPatternList";
		const string _ConfiguredItemIncludeInStreamingAssetsPatternListKey = "client.unity.{0}.build.{1}.IncludeInStreamingAssetsPatternList";
		const string _ConfiguredItemExcludeInStreamingAssetsPatternListKey = "client.unity.{0}.build.{1}.ExcludeInStreamingAssetsPatternList";
		const string _ConfiguredItemIncludeInResourcesPatternListKey = "client.unity.{0}.build.{1}.IncludeInResourcesPatternList";
		const string _ConfiguredItemExcludeInResourcesPatternListKey = "client.unity.{0}.build.{1}.ExcludeInResourcesPatternList";
		const string _ConfiguredItemIncludeInBuildCachePatternListKey = "client.unity.{0}.build.{1}.IncludeInBuildCachePatternList";
		const string _ConfiguredItemExcludeInBuildCachePatternListKey = "client.unity.{0}.build.{1}.ExcludeInBuildCachePatternList";

		/// <summary>
		/// {2} is a caller-supplied pattern key, read by ConfiguredItemDeviceRequirementsList.
		/// </summary>
		const string _ConfiguredItemDeviceRequirementsKeyKey = "client.unity.{0}.build.{1}.device.requirements.key.{2}";
		const string _ConfiguredItemDeviceRequirementsIncludePatternKeyListKey = "client.unity.{0}.build.{1}.device.requirements.IncludePatternKeyList";
		const string _ConfiguredItemDeviceRequirementsExcludePatternKeyListKey = "client.unity.{0}.build.{1}.device.requirements.ExcludePatternKeyList";
		
		
		// CACHING
		
	
		static public string ConfiguredItemBuildCachePath(ConfiguredItem aConfiguredItem) {
			// The root key must exist; the result is root, AppGameId and item joined with the
			// platform's separator, so root "Cache", game "Unnamed" and item bundle give
			// "Cache/Unnamed/bundle" on a slash-separated system.
			var root = GetString(string.Format(_ConfiguredItemBuildCachePathKey, aConfiguredItem));
			root = Path.Combine(root, AppGameId);
			root = Path.Combine(root, aConfiguredItem.ToString());
            return root;
		}
		
		
		// Build
		
		static public string ConfiguredItemBuildUseProvider(ConfiguredItem aConfiguredItem) {
			// Platform key first, then "default"; the "default" value is read first and must
			// exist, or GetString throws.
			return GetString(string.Format(_ConfiguredItemBuildUseProviderKey, aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower()),GetString(string.Format(_ConfiguredItemBuildUseProviderKey, aConfiguredItem.ToString(), regionId)));
		}
		
		static public string ConfiguredItemPackageUseProvider(ConfiguredItem aConfiguredItem) {
			return GetString(string.Format(_ConfiguredItemPackageUseProviderKey, aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower()),GetString(string.Format(_ConfiguredItemPackageUseProviderKey, aConfiguredItem.ToString(), regionId)));
		}
		
		static public bool ConfiguredItemBuildNeedsRebuild(ConfiguredItem aConfiguredItem) {
			return GetBool(string.Format(_ConfiguredItemBuildNeedsRebuildKey, aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower()),GetBool(string.Format(_ConfiguredItemBuildNeedsRebuildKey, aConfiguredItem.ToString(), regionId)));
		}
		
		
		static public bool ConfiguredItemBuildNeedsAppendHashToAssetId(ConfiguredItem aConfiguredItem) {
			return GetBool(string.Format(_ConfiguredItemBuildNeedsAppendHashToAssetIdKey, aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower()),GetBool(string.Format(_ConfiguredItemBuildNeedsAppendHashToAssetIdKey, aConfiguredItem.ToString(), regionId)));
		}
		
		static public ConfiguredItemPackageCompressionType ConfiguredItemBuildPackageCompressionType(ConfiguredItem aConfiguredItem) {
			ConfiguredItemPackageCompressionType packageCompressionType = ConfiguredItemPackageCompressionType.none;
			var packageCompressionTypeStr = GetString(string.Format(_ConfiguredItemBuildPackageCompressionTypeKey, aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower()),GetString(string.Format(_ConfiguredItemBuildPackageCompressionTypeKey, aConfiguredItem.ToString(), regionId)));
			// An empty string keeps none; an unrecognized name throws instead of silently
			// defaulting.
			if(!string.IsNullOrEmpty( packageCompressionTypeStr)) {
				if(System.Enum.IsDefined(typeof(ConfiguredItemPackageCompressionType),packageCompressionTypeStr)) {
					packageCompressionType = (ConfiguredItemPackageCompressionType)System.Enum.Parse(typeof(ConfiguredItemPackageCompressionType),packageCompressionTypeStr);
				} else {
					throw new System.Exception(string.Format ("Enum item [{0}] was not found CompressionType",packageCompressionTypeStr));
				}
			}
			
			return packageCompressionType;
		}
		
		static public AssetBundleCompressionType ConfiguredItemBuildAssetBundleCompressionType(ConfiguredItem aConfiguredItem) {
			AssetBundleCompressionType assetBundleCompressionType = AssetBundleCompressionType.uncompressed;
			var assetBundleCompressionTypeStr = GetString(string.Format(_ConfiguredItemBuildAssetBundleCompressionTypeKey, ConfiguredItem.bundle, AppBuildTargetPlatform.ToString().ToLower()),GetString(string.Format(_ConfiguredItemBuildAssetBundleCompressionTypeKey, ConfiguredItem.bundle, regionId)));
			// Same rules as the package compression type: empty keeps uncompressed, an
			// unrecognized name throws.
			if(!string.IsNullOrEmpty( assetBundleCompressionTypeStr)) {
				if(System.Enum.IsDefined(typeof(AssetBundleCompressionType),assetBundleCompressionTypeStr)) {
					assetBundleCompressionType = (AssetBundleCompressionType)System.Enum.Parse(typeof(AssetBundleCompressionType),assetBundleCompressionTypeStr);
				} else {
					throw new System.Exception(string.Format ("Enum item [{0}] was not found AssetBundleCompressionType",assetBundleCompressionTypeStr));
				}
			}
			
			return assetBundleCompressionType;
		}
		
		
		static public IEnumerable<string> ConfiguredItemIncludeInBuildCachePatternList(ConfiguredItem aConfiguredItem) {
			// The "default" list is read first and must exist; a platform list, when present,
			// replaces it entirely rather than adding to it, so default ["*.txt"] and platform
			// ["*.png"] give ["*.png"].
			IEnumerable<string> retval = GetEnumerable<string>(string.Format(_ConfiguredItemIncludeInBuildCachePatternListKey, aConfiguredItem.ToString(), regionId));
			var key = string.Format(_ConfiguredItemIncludeInBuildCachePatternListKey, aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower());
			IEnumerable<string> configuredItemIncludeInBuildCachePatternList = GetEnumerable<string>(key, retval);
			return configuredItemIncludeInBuildCachePatternList;
		}
		
		static public IEnumerable<string> ConfiguredItemExcludeInBuildCachePatternList(ConfiguredItem aConfiguredItem) {
			// Same default-then-platform replacement as the include list above.
			IEnumerable<string> retval = GetEnumerable<string>(string.Format(_ConfiguredItemExcludeInBuildCachePatternListKey,  aConfiguredItem.ToString(), regionId));
			var key = string.Format(_ConfiguredItemExcludeInBuildCachePatternListKey,  aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower());
			IEnumerable<string> configuredItemExcludeInBuildCachePatternList = GetEnumerable<string>(key, retval);
			return configuredItemExcludeInBuildCachePatternList;
		}

		
		// UPDATE
		static public IEnumerable<string> ConfiguredItemIncludeUpdateRequiredPatternList(ConfiguredItem aConfiguredItem) {
			// The "default" update list is mandatory; a platform list, when present, replaces it.
			IEnumerable<string> retval = GetEnumerable<string>(string.Format(_ConfiguredItemIncludeUpdateRequiredPatternListKey,		aConfiguredItem.ToString(), regionId));
			var key = string.Format(_ConfiguredItemIncludeUpdateRequiredPatternListKey,		aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower());
			IEnumerable<string> configuredItemIncludeUpdateRequiredPatternList = GetEnumerable<string>(key, retval);
			return configuredItemIncludeUpdateRequiredPatternList;
		}
		
		static public IEnumerable<string> ConfiguredItemExcludeUpdateRequiredPatternList(ConfiguredItem aConfiguredItem) {
			// Same replacement rule as the include update list.
			IEnumerable<string> retval = GetEnumerable<string>(string.Format(_ConfiguredItemExcludeUpdateRequiredPatternListKey,  	aConfiguredItem.ToString(), regionId));
			var key = string.Format(_ConfiguredItemExcludeUpdateRequiredPatternListKey,  	aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower());
			IEnumerable<string> configuredItemExcludeUpdateRequiredPatternList = GetEnumerable<string>(key, retval);
			return configuredItemExcludeUpdateRequiredPatternList;
		}
		
		// STREAMING ASSETS
		static public IEnumerable<string> ConfiguredItemIncludeInStreamingAssetsPatternList(ConfiguredItem aConfiguredItem) {
			// Streaming assets lists follow the same rule: "default" is required, the platform
			// list replaces it.
			IEnumerable<string> retval = GetEnumerable<string>(string.Format(_ConfiguredItemIncludeInStreamingAssetsPatternListKey,		aConfiguredItem.ToString(), regionId));
			var key = string.Format(_ConfiguredItemIncludeInStreamingAssetsPatternListKey,		aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower());
			IEnumerable<string> configuredItemIncludeInStreamingAssetsPatternList = GetEnumerable<string>(key, retval);
			return configuredItemIncludeInStreamingAssetsPatternList;
		}
		static public IEnumerable<string> ConfiguredItemExcludeInStreamingAssetsPatternList(ConfiguredItem aConfiguredItem) {
			IEnumerable<string> retval = GetEnumerable<string>(string.Format(_ConfiguredItemExcludeInStreamingAssetsPatternListKey, 	aConfiguredItem.ToString(), regionId));
			var key = string.Format(_ConfiguredItemExcludeInStreamingAssetsPatternListKey, 	aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower());
			IEnumerable<string> configuredItemExcludeInStreamingAssetsPatternList = GetEnumerable<string>(key, retval);
			return configuredItemExcludeInStreamingAssetsPatternList;
		}
		
		// RESOURCES
		static public IEnumerable<string> ConfiguredItemIncludeInResourcesPatternList(ConfiguredItem aConfiguredItem) {
			// Resources lists follow the same rule: "default" is required, the platform list
			// replaces it.
			IEnumerable<string> retval = GetEnumerable<string>(string.Format(_ConfiguredItemIncludeInResourcesPatternListKey, 	aConfiguredItem.ToString(), regionId));
			var key = string.Format(_ConfiguredItemIncludeInResourcesPatternListKey, 	aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower());
			IEnumerable<string> configuredItemIncludeInResourcesPatternList = GetEnumerable<string>(key, retval);
			return configuredItemIncludeInResourcesPatternList;
		}
		
		static public IEnumerable<string> ConfiguredItemExcludeInResourcesPatternList(ConfiguredItem aConfiguredItem) {
			IEnumerable<string> retval = GetEnumerable<string>(string.Format(_ConfiguredItemExcludeInResourcesPatternListKey, 	aConfiguredItem.ToString(), regionId));
			var key = string.Format(_ConfiguredItemExcludeInResourcesPatternListKey, 	aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower());
			IEnumerable<string> configuredItemExcludeInResourcesPatternList = GetEnumerable<string>(key, retval);
			return configuredItemExcludeInResourcesPatternList;
		}

		// DEVICE REQUIREMENTS
		static public IEnumerable<string> ConfiguredItemDeviceRequirementsIncludePatternKeyList(ConfiguredItem aConfiguredItem) {
			// Device requirement key lists follow the same rule: "default" is required, the
			// platform list replaces it.
			IEnumerable<string> retval = GetEnumerable<string>(string.Format(_ConfiguredItemDeviceRequirementsIncludePatternKeyListKey, 	aConfiguredItem.ToString(), regionId));
			var key = string.Format(_ConfiguredItemDeviceRequirementsIncludePatternKeyListKey, 	aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower());
			IEnumerable<string> configuredItemDeviceRequirementsIncludePatternKeyList = GetEnumerable<string>(key, retval);
			return configuredItemDeviceRequirementsIncludePatternKeyList;
		}
		static public IEnumerable<string> ConfiguredItemDeviceRequirementsExcludePatternKeyList(ConfiguredItem aConfiguredItem) {
			IEnumerable<string> retval = GetEnumerable<string>(string.Format(_ConfiguredItemDeviceRequirementsExcludePatternKeyListKey, 	aConfiguredItem.ToString(), regionId));
			var key = string.Format(_ConfiguredItemDeviceRequirementsExcludePatternKeyListKey, 	aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower());
			IEnumerable<string> confiiguredItemDeviceRequirementsExcludePatternKeyList = GetEnumerable<string>(key, retval);
			return confiiguredItemDeviceRequirementsExcludePatternKeyList;
		}
		
		static public IEnumerable<string> ConfiguredItemDeviceRequirementsList(ConfiguredItem aConfiguredItem, string aPatternKey) {
			// Same replacement rule, with the pattern key as the last key segment.
			IEnumerable<string> retval = GetEnumerable<string>(string.Format(_ConfiguredItemDeviceRequirementsKeyKey, 	aConfiguredItem.ToString(), regionId, aPatternKey));
			var key = string.Format(_ConfiguredItemDeviceRequirementsKeyKey, 	aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower(), aPatternKey);
			IEnumerable<string> configuredItemDeviceRequirementsList = GetEnumerable<string>(key, retval);
			return configuredItemDeviceRequirementsList;
		}

		//
		// Version & Build
		//
		static public string ConfiguredItemVersionIdKey(ConfiguredItem aConfiguredItem) {
			// Returns only the key name; ConfiguredItemVersionId reads the value stored under it.
			return string.Format(_ConfiguredItemVersionIdKey, aConfiguredItem.ToString());
		}

		static public string ConfiguredItemBuildIdKey(ConfiguredItem aConfiguredItem) {
			return string.Format(_ConfiguredItemBuildIdKey, aConfiguredItem.ToString());
		}

		static public string ConfiguredItemMinimumVersionIdKey(ConfiguredItem aConfiguredItem) {
			return string.Format(_ConfiguredItemMinimumVersionIdKey, aConfiguredItem.ToString());
		}
		
		static public string ConfiguredItemMinimumBuildIdKey(ConfiguredItem aConfiguredItem) {
			return string.Format(_ConfiguredItemMinimumBuildIdKey, aConfiguredItem.ToString());
		}
		
		static public string ConfiguredItemVersionId(ConfiguredItem aConfiguredItem){
			return GetString(ConfiguredItemVersionIdKey(aConfiguredItem));
		}
		
		static public int ConfiguredItemBuildId(ConfiguredItem aConfiguredItem){
			// Read through GetInt, so a missing build key yields 0, while a missing version key
			// throws from GetString.
			return GetInt(ConfiguredItemBuildIdKey(aConfiguredItem));
		}
		
		static public string ConfiguredItemVersionBuildId(ConfiguredItem aConfiguredItem){
			return string.Format("{0}.{1}", ConfiguredItemVersionId(aConfiguredItem), ConfiguredItemBuildId(aConfiguredItem));
		}

		static public string ConfiguredItemMinimumVersionId(ConfiguredItem aConfiguredItem){
			return GetString(ConfiguredItemMinimumVersionIdKey(aConfiguredItem));
		}
		
		static public int ConfiguredItemMinimumBuildId(ConfiguredItem aConfiguredItem){
			return GetInt(ConfiguredItemMinimumBuildIdKey(aConfiguredItem));
		}		

		static public string ConfiguredItemMinimumVersionBuildId(ConfiguredItem aConfiguredItem){
			return string.Format("{0}.{1}", ConfiguredItemMinimumVersionId(aConfiguredItem), ConfiguredItemMinimumBuildId(aConfiguredItem));
		}
		
		static public string ConfiguredItemCommitId(ConfiguredItem aConfiguredItem){
			return GetString(string.Format(_ConfiguredItemCommitIdKey, aConfiguredItem.ToString()));
		}
		
		
		static public string ConfiguredItemBranchId(ConfiguredItem aConfiguredItem){
			return GetString(string.Format(_ConfiguredItemBranchIdKey, aConfiguredItem.ToString()));
		}
		
		
		static public bool ConfiguredItemPushNeedsBranching(ConfiguredItem aConfiguredItem){
			// Platform key, then "default", then false.
			return GetBool(string.Format(_ConfiguredItemPushNeedsBranchingKey, aConfiguredItem, AppBuildTargetPlatform.ToString().ToLower()),GetBool(string.Format(_ConfiguredItemPushNeedsBranchingKey, aConfiguredItem, regionId)));
		}
		
		
		static public bool ConfiguredItemPushNeedsVersioning(ConfiguredItem aConfiguredItem){
			return GetBool(string.Format(_ConfiguredItemPushNeedsVersioningKey, aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower()),GetBool(string.Format(_ConfiguredItemPushNeedsVersioningKey, aConfiguredItem.ToString(), regionId)));
		}

        static public bool ConfiguredItemPushNeedsActiveVersion(ConfiguredItem aConfiguredItem) {
            // Same platform-then-"default" fallback; when true, AppBuildTargetPlatformSubPath uses
            // "active" in place of the version.
            return GetBool(string.Format(_ConfiguredItemPushNeedsActiveVersionKey, aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower()), GetBool(string.Format(_ConfiguredItemPushNeedsActiveVersionKey, aConfiguredItem, regionId)));
        }
        
        static public bool ConfiguredItemPushNeedsPlatformTargetSubtarget(ConfiguredItem aConfiguredItem){
            return GetBool(string.Format(_ConfiguredItemPushNeedsPlatformTargetSubtargetKey, aConfiguredItem.ToString(), AppBuildTargetPlatform.ToString().ToLower()),GetBool(string.Format(_ConfiguredItemPushNeedsPlatformTargetSubtargetKey, aConfiguredItem.ToString(), regionId)));
        }
        
		public static ConfiguredItem BuildConfiguredItem {
			get {
				ConfiguredItem buildConfiguredItem = ConfiguredItem.none;
				var buildConfiguredItemStr = GetString(_BuildConfiguredItemIdKey);
				// A missing key throws from GetString, an empty value gives ConfiguredItem.none,
				// and an unrecognized name throws.
				if(!string.IsNullOrEmpty(buildConfiguredItemStr)) {
					if(typeof(ConfiguredItem).IsEnumDefined(buildConfiguredItemStr)) {
						buildConfiguredItem = (ConfiguredItem)System.Enum.Parse(typeof(ConfiguredItem), buildConfiguredItemStr);
					}
					else {
						throw new System.Exception(string.Format("Enum item [{0}] was not found ConfiguredItem",buildConfiguredItemStr));
					}
				}
				
				return buildConfiguredItem;
			}

		}

		const string _BuildConfiguredItemIdListKey = "client.unity.build.ConfiguredItemIdList";

		public static IEnumerable<ConfiguredItem> BuildConfiguredItemList {
			get {
				List<ConfiguredItem> retval = new List<ConfiguredItem>();
				IEnumerable<string> buildConfiguredItemStrList = GetEnumerable<string> (_BuildConfiguredItemIdListKey);
				foreach(var itm in buildConfiguredItemStrList) {
					// Unrecognized names are skipped without error, and order and duplicates are
					// kept; a missing list key throws.
					if(typeof(ConfiguredItem).IsEnumDefined(itm)) {
						retval.Add((ConfiguredItem)System.Enum.Parse(typeof(ConfiguredItem),itm));
					}
				}
				return retval;
			}
		}

		public static IEnumerable<ConfiguredItemStorageId> ConfiguredItemStorageIdList(ConfiguredItem aConfiguredItem) {
			List<ConfiguredItemStorageId> retval = new System.Collections.Generic.List<ConfiguredItemStorageId>();
			
			// Uses the platform list if present, otherwise the "default" list, which is evaluated
			// first and must exist; names that are not ConfiguredItemStorageId members are
			// dropped, and order is kept.
			List<string> itemList = new List<string>(GetEnumerable<string>(string.Format(_ConfiguredItemStorageIdOrderListKey,aConfiguredItem,AppBuildTargetPlatform.ToString().ToLower()),GetEnumerable<string>(string.Format(_ConfiguredItemStorageIdOrderListKey,aConfiguredItem,regionId))));
			foreach(var itm in itemList) {
				if(typeof(ConfiguredItemStorageId).IsEnumDefined(itm)) {
					retval.Add((ConfiguredItemStorageId)System.Enum.Parse(typeof(ConfiguredItemStorageId),itm));
				}
			}
			
			return retval;
		}
		
		static public string ConfiguredItemManifestFileName(ConfiguredItem aConfiguredItem) {
			string manifestFileName = null;
			string packageProvider = ConfiguredItemPackageUseProvider(aConfiguredItem);
			// "ContentManager" gives "<item>.manifest.json.txt", "Unity" gives the bare item name,
			// and any other provider logs an error and returns null.
			if("ContentManager" == packageProvider){
				manifestFileName = string.Format("{0}.manifest.json.txt", aConfiguredItem);
			} else if("Unity" == packageProvider){
				manifestFileName = string.Format("{0}", aConfiguredItem);
			} else {
				UnityEngine.Debug.LogError(string.Format("ConfiguredIem: [{0}] not supported yet!",packageProvider));
			}
			return manifestFileName;
		}


		public static string ServiceGSTStoreKitDataGoogleInAppBillingKey {
			get {
				return GetString(_ServiceGSTStoreKitDataGoogleInAppBillingKeyKey);
			}
		}
		
		
		static string _ServiceGSTStoreKitDataGoogleInAppBillingKeyKey = "service.googleplay-inappbilling.data.PublicKey";
		static public string FacebookId { get { return GetString("service.gst-facebook.data.FacebookId");} }
		static public string FacebookDisplayName { get { return GetString("service.gst-facebook.data.FacebookDisplayName");} }
		static public string FacebookContentProvider { get { return GetString("service.gst-facebook.data.FacebookContentProvider");} }

		private static string _ServiceMixpanelToken = "service.mixpanel.data.MixpanelToken";
		
		public static string ServiceMixpanelToken {
			get {
				return GetString(_ServiceMixpanelToken);
			}
		}

		static readonly string _AppTweenLibIdKey = "client.unity.app.tween.lib.Id";

		public static string AppTweenLibId {
			get {
				// Defaults to the name of Tween.Tween.TweenLib.LeanTween when the key is absent.
				return GetString(_AppTweenLibIdKey, Tween.Tween.TweenLib.LeanTween.ToString());
			}
		}


		private static string _ServiceAppsFlyerDevKeyKey = "service.appsflyer.DevKey";

		public static string ServiceAppsFlyerDevKey {
			get {
				return GetString(_ServiceAppsFlyerDevKeyKey);
			}
		}
		
		private static string _ServiceAppsFlyerIOSAppIdKey = "service.appsflyer.ios.AppId";
		
		public static string ServiceAppsFlyerIOSAppId {
			get {
				return GetString(_ServiceAppsFlyerIOSAppIdKey);
			}
		}
		private static string _ServiceAppsFlyerIOSIsSandboxKey = "service.appsflyer.ios.IsSandbox";
		
		public static bool ServiceAppsFlyerIOSIsSandbox {
			// false when the key is absent.
			get {
				return GetBool(_ServiceAppsFlyerIOSIsSandboxKey);
			}
		}
		
       private static string _ServiceCrashlyticsEnalbed = "service.crashlytics.data.enabled";
       public static bool ServiceCrashlyticsEnalbed {
            get {
                // false when the key is absent.
                return GetBool(_ServiceCrashlyticsEnalbed);
            }
        }

		// Google Play Client
		private const string _ServiceGooglePlayDataAppId = "service.googleplay.data.AppId";

 		private const string _ServiceGooglePlayDataClientId = "service.googleplay.data.ClientId";

        public static string ServiceGooglePlayDataAppId
		{
			// Plain lookups that throw when their key is missing.
			get { return GetString(_ServiceGooglePlayDataAppId);}
		}
		
		public static string ServiceGooglePlayDataClientId
		{
			get { return GetString(_ServiceGooglePlayDataClientId);}
		}

		static string _ServiceHelpdeskApiKey = "service.helpshift.data.apikey";

		static string _ServiceHelpdeskDomain = "service.helpshift.data.domain";

		static string _ServiceHelpdeskAndroidAppId = "service.helpshift.data.androidappid";
        static string _ServiceHelpdeskiOSAppId = "service.helpshift.data.iosappid";

		/// <summary>
		/// Plain lookups that throw when their key is missing.
		/// </summary>
		public static string ServiceHelpdeskApiKey { get { return GetString(_ServiceHelpdeskApiKey); } }
		public static string ServiceHelpdeskDomain { get { return GetString(_ServiceHelpdeskDomain); } }
		public static string ServiceHelpdeskAppId { get { return GetString(_ServiceHelpdeskAndroidAppId); } }
		
	}

}
