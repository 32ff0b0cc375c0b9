/*
 * Keeps the local player's profile: a serialized info record (_info), the live models built from
 * it (Currency, Progression, Collection, Vip, CustomizationItems), and session flags. Initialize
 * must run first. It loads the record from a Thrift binary file or fills in defaults, creates
 * missing sub-records, picks an auto-login mode, loads event decks from a base64 JSON file, builds
 * the models and computes metadata. Server data then arrives through UpdateInfo,
 * UpdateInfoCollection, UpdateInfoTutorial and the segment-tag setters, and RebuildModels pushes
 * record changes into the models and raises events. Save writes both files. Segment-tag checks and
 * potion counts depend on NetworkTime and configuration values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Lorrorio.Unity.Serialization;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Guilds;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using Newtonsoft.Json;
using UnityEngine;

namespace PRIDEREN.Model {
	[Serializable]
	public sealed class UserProfile {
		/// <summary>
		/// Fallback language stored in the metadata when the localization service rejects the
		/// device's system language.
		/// </summary>
		const string UNKNOWN_LANGUAGE = "Unknown";

		/// <summary>
		/// File name under Application.persistentDataPath for the Thrift binary copy of _info.
		/// Initialize reads it, Save writes it and PersistReset deletes it.
		/// </summary>
		private const string ProfilePath = "UserProfileInfo.bytes";
		/// <summary>
		/// File name under Application.persistentDataPath for the event decks, stored as base64 of
		/// UTF-8 JSON. LoadEventDecks and PersistEventDecks are the only reader and writer.
		/// </summary>
		private const string DecksPath = "MagicUED.idm";

		/// <summary>
		/// Raised by UpdateInfo only when server properties were applied, and by every
		/// UpdateAddSegmentTag call, including the calls made through UpdateSetSegmentTag.
		/// </summary>
		public event Action OnInfoUpdated;
		/// <summary>
		/// Raised as the last step of each RebuildModels, after the global RebuildModels event has
		/// been dispatched.
		/// </summary>
		public event Action OnModelsRebuilt;

		public ICustomerMetadata Metadata { get; private set; }
		/// <summary>
		/// Only this accessor guards against a null _info. The setter silently does nothing in that
		/// case, while the other accessors dereference _info directly.
		/// </summary>
		public bool ValidInfo { get { return _info != null && _info.Valid; } set { if (_info != null) { _info.Valid = value; } } }
		public string Username { get { return _info.Username; } set { _info.Username = value; } }

		public UserEventDecks	EventDecks { get; private set; }

		public string		ProfileId		{ get { return _info.Id; } }
		public string		Token			{ get { return _info.Token; } }
		public bool			Tester			{ get { return _info.Tester; } }
		/// <summary>
		/// True while not logged in or for testers. Initialize clears Tester whenever it loads the
		/// file, so only later server data can turn it back on.
		/// </summary>
		public bool			LogDebug		{ get { return !IsLoggedIn() || Tester; } }
		public bool			IsCheater		{ get { return _info.Cheater; } }
		public string		AdditionalInfo	{ get { return _info.AdditionalInfo; } }
		/// <summary>
		/// Reads the Facebook auto-login flag rather than checking whether a Facebook record
		/// exists.
		/// </summary>
		public bool			HasFacebook		{ get { return _info.FacebookAutoLogin; } }
		/// <summary>
		/// FbId and FbToken require _info.Facebook to be set. ResetFbInfo and a fresh guest login
		/// leave it null.
		/// </summary>
		public string		FbId			{ get { return _info.Facebook.Id; } }
		public string		FbToken			{ get { return _info.Facebook.Token; } }
		public bool			FacebookAutoLogin	{ get { return _info.FacebookAutoLogin; } set { _info.FacebookAutoLogin = value; } }
		public bool			GuestAutoLogin	{ get { return _info.GuestAutoLogin; } set { _info.GuestAutoLogin = value; } }
		public string		ReferralCode	{ get { return _info.ReferralCode; } }
		public string		ReferrerId		{ get { return _info.ReferrerId; } }
		public string		PrimaryReferrerId{ get { return _info.PrimaryReferrerId; } }
		public int			RewardedInviteCount { get { return _info.RewardedInviteCount; }}
		public int 			ColorMasteryWhite { get { return _info.ColorMasteryWhite; } }
		public int 			ColorMasteryBlue { get { return _info.ColorMasteryBlue; } }
		public int 			ColorMasteryBlack { get { return _info.ColorMasteryBlack; } }
		public int 			ColorMasteryRed { get { return _info.ColorMasteryRed; } }
		public int 			ColorMasteryGreen { get { return _info.ColorMasteryGreen; } }
		public int 			DailyRewardIndex { get { return _info.DailyRewardIndex; } }
		public long			DailyRewardLastClaimed { get { return _info.DailyRewardLastClaimed; } }
		public double		CreatedAt { get { return _info.CreatedAt; } }
		public int			MaxPotions {get { return _info.MaxPotions; } }

		public string CurrentPlaneswalkerId { get { return _info.CurrentPlaneswalker; } }

		public bool AutoCastCreature
		{
			get { return _info.DefaultAutoCastCreatures; }
			set { _info.DefaultAutoCastCreatures = value; }
		}

		public bool AutoCastSpells
		{
			get { return _info.DefaultAutoCastSpells; }
			set { _info.DefaultAutoCastSpells = value; }
		}

		public bool AutoCastSupports
		{
			get { return _info.DefaultAutoCastSupports; }
			set { _info.DefaultAutoCastSupports = value; }
		}

		/// <summary>
		/// Lazily creates the tutorial record with empty lists, so callers never get null here even
		/// if the server sent none.
		/// </summary>
		public TutorialInfo Tutorials
		{
			get
			{
				if (_info.Tutorials == null)
				{
					_info.Tutorials = new TutorialInfo {
						CompletedContextualTutorials = new List<string>(),
						AlreadyStartedTutorials = new List<string>(),
					};
				}

				return _info.Tutorials;
			}
		}

		public bool HasAcceptedAgreement()
		{
			return _info.AcceptedAgreement;
		}

		/// <summary>
		/// Lazily creates an empty purchase list. UpdateMetadata and IsAuthorizedToPurchase
		/// enumerate Purchases through this path.
		/// </summary>
		public PurchaseHistory PurchaseHistory
		{
			get
			{
				if (_info.PurchaseHistory == null)
				{
					_info.PurchaseHistory = new PurchaseHistory
					{
						Purchases = new List<PurchaseHistoryInfo>(),
					};
				}

				return _info.PurchaseHistory;
			}
		}

		public bool Initialized { get; private set; }
		public string Identifier { get; set; }
		public Currency Currency { get; private set; }
		public Collection Collection { get; private set; }
		public CustomizationItems CustomizationItems { get; private set; }
		public Guild PlayerGuild { get; private set; }
		public Progression Progression { get; private set; }
		public Vip Vip { get; private set; }

		/// <summary>
		/// Both event lists are handed out by reference through AllEvents and JoinedEvents. Callers
		/// fill and clear them; this class never touches their contents.
		/// </summary>
		private readonly List<GameEvent> _allEvents = new List<GameEvent>();
		private readonly List<GameEvent> _joinedEvents = new List<GameEvent>();

		private CustomEvent m_pCurrentCustomEvent;
		/// <summary>
		/// Wrapped view of _info.PlayerSegmentTags, built on demand by GetPlayerSegmentTags. It is
		/// set to null whenever the raw tags change or metadata is recomputed, which forces a
		/// rebuild.
		/// </summary>
		private List<PlayerSegmentTag> m_lPlayerSegmentTag;
		/// <summary>
		/// Comma-joined active segment names. Only ResetPlayerSegmentTagsStringCached clears it;
		/// tag updates leave a stale value in place.
		/// </summary>
		private string m_sCachedSegmentTags;
		private readonly List<Service.Message> m_lPlayerMessages = new List<Service.Message>();

		/// <summary>
		/// Serialized by Unity through SerializeField. Initialize replaces the instance whenever
		/// the profile file exists.
		/// </summary>
		[SerializeField]
		PRIDEREN.Data.UserProfileInfo _info = new PRIDEREN.Data.UserProfileInfo();

		public bool ModifiedTutorial { get; set; }
		public bool HasCompletedTutorialThisSession { get; set; }
		public bool HasWinAFightThisSession { get; set; }
		public bool HasShownFacebookReminder { get; private set; }
		public int WinStreakThisSession { get; set; }
		public bool HasShownRateMe { get; private set; }

		public List<GameEvent> AllEvents { get { return _allEvents; } }
		public List<GameEvent> JoinedEvents { get { return _joinedEvents; } }
		public CustomEvent CurrentCustomEvent { get { return m_pCurrentCustomEvent; } set { m_pCurrentCustomEvent = value; } }

		/// <summary>
		/// Requires both a built Collection model and a record marked valid, that is, logged in.
		/// </summary>
		public bool HasCollection { get { return ((Collection != null) && _info.Valid); } }

		public long MillisecondsUntilNextPotionRegeneration { get; private set; }


		/// <summary>
		/// When the stored id matches no owned planeswalker, this falls back to the default one and
		/// persists that choice. SetCurrentPlaneswalker marks the record valid and writes files, so
		/// reading this getter can save the profile.
		/// </summary>
		public Planeswalker CurrentPlaneswalker{
			get {
				var pw = Collection.GetPlaneswalker (CurrentPlaneswalkerId);
				if (pw == null) {
					pw = Collection.GetDefaultPlaneswalker ();
					SetCurrentPlaneswalker (pw);
				}
				return pw;
			}
		}

		/// <summary>
		/// If the stored deck id is empty or names no deck of the current planeswalker, this scans
		/// its custom decks in order and stores the first that DeckManager.IsDeckValid accepts. If
		/// none passes, the stored id stays as it was and the returned deck can be null. The new
		/// choice is held in memory only and is written on the next Save.
		/// </summary>
		public Deck CurrentDeck {
			get {
				var planeswalker = CurrentPlaneswalker;
				if (string.IsNullOrEmpty (_info.CurrentDeck) || planeswalker.GetDeck (_info.CurrentDeck) == null) {
					if (CurrentPlaneswalker.CustomDecks.Count > 0) {
						for (int i = 0; i < CurrentPlaneswalker.CustomDecks.Count; i++) {
							var deckId = CurrentPlaneswalker.CustomDecks [i].Id;
							bool isDeckValid = false;
							var deck = planeswalker.GetDeck (deckId);
							if (deck != null) {
								isDeckValid = DeckManager.IsDeckValid (ApplicationContextProxy.UserProfile.Collection, deck.Cards, planeswalker);
							}

							if (isDeckValid) {
								_info.CurrentDeck = deckId;
								break;
							}
						}
					}
				}
				return planeswalker.GetDeck (_info.CurrentDeck);
			}
		}

		/// <summary>
		/// Example: MaxPotions 5, stored UsedPotions 4, _potionsRegenerated 3 gives used
		/// max(4-3,0)=1 and remaining 4. With 6 regenerated, used clamps to 0 and remaining is 5.
		/// </summary>
		public int PotionsRemaining{ get { return MaxPotions - UsedPotions; } }
		public int UsedPotions { get { return Mathf.Max (_info.UsedPotions - _potionsRegenerated, 0); } }

		/// <summary>
		/// Count of potions regenerated since UsedPotionsTimestamp. Only
		/// CalculatePotionsRegenerated sets it, so UsedPotions stays stale until that method is
		/// called.
		/// </summary>
		int _potionsRegenerated;

		/// <summary>
		/// Must run before the models, EventDecks or Metadata are used. It ends by setting
		/// Initialized.
		/// </summary>
		public void Initialize()
		{
			string profilePath = Path.Combine(Application.persistentDataPath, ProfilePath);
			if (File.Exists(profilePath))
			{
				_info = ThriftHelper.DeserializeFromFile<PRIDEREN.Data.UserProfileInfo,Thrift.Protocol.TBinaryProtocol>(profilePath, _info);
				// Tester status is never trusted from disk. It stays false until server data sets
				// it.
				_info.Tester = false;
			} else {
				_info.DefaultAutoCastCreatures = true;
				_info.DefaultAutoCastSpells = true;
				_info.DefaultAutoCastSupports = true;
			}
			// Every launch starts logged out. IsLoggedIn stays false until a login path calls
			// PersistValidateCredentials.
			_info.Valid = false;

			if (_info.Currency == null) {
				_info.Currency = new CurrencyInfo ();
			}

			if (_info.Collection == null) {
				_info.Collection = new CollectionInfo ();
			}

			if (_info.Progression == null) {
				_info.Progression = new ProgressionInfo ();
			}

			if (_info.PurchaseHistory == null) {
				_info.PurchaseHistory = new PurchaseHistory ();
				_info.PurchaseHistory.Purchases = new List<PurchaseHistoryInfo> ();
			}

			if (_info.Tutorials == null) {
				_info.Tutorials = new TutorialInfo();
				_info.Tutorials.CompletedNissaTrials = false;
				_info.Tutorials.CompletedMenuTutorialFTUE = false;
				_info.Tutorials.CompletedDeckBuildingFTUE = false;
				_info.Tutorials.ClaimedFirstBoosterPack = false;
				_info.Tutorials.CompletedDuplicateCardsFTUE = false;
				_info.Tutorials.UnlockedBFZ = false;
				_info.Tutorials.CompletedBFZStoryModeTutorial = false;
				_info.Tutorials.AlreadyStartedTutorials = new List<string>();
				_info.Tutorials.CompletedContextualTutorials = new List<string>();
			}

			// Runs only when neither auto-login flag is set. A stored Facebook token switches on
			// Facebook auto-login and the token is blanked. Otherwise a stored session token
			// switches on guest auto-login. With neither, both flags stay off.
			if (!_info.GuestAutoLogin && !_info.FacebookAutoLogin) {
				if (_info.Facebook != null && !string.IsNullOrEmpty(_info.Facebook.Token)) {
					_info.FacebookAutoLogin = true;
					_info.Facebook.Token = string.Empty;
					_info.GuestAutoLogin = false;
				} else if (!string.IsNullOrEmpty(_info.Token)) {
					_info.FacebookAutoLogin = false;
					_info.GuestAutoLogin = true;
				}
			}

			// Event decks load before the models are built. RebuildModels comes before
			// UpdateMetadata so the purchase history and CreatedAt it reads are in place.
			LoadEventDecks();
			RebuildModels(false);
			UpdateMetadata ();

			Initialized = true;
		}

		/// <summary>
		/// Rebuilds Metadata from the app name, system language, MixpanelManager spend totals, the
		/// recency of the last paid purchase and the account age. It also drops the segment-tag
		/// cache.
		/// </summary>
		void UpdateMetadata ()
		{
			string appName = Lorrorio.Unity.BuildTools.BuildInfo.AppName;
			string language = UNKNOWN_LANGUAGE;

			if (InitializeLocalizationService.IsValidSystemLanguage(Application.systemLanguage))
			{
				language = Application.systemLanguage.ToString();
			}

			Metadata = new PRIDEREN.Model.UserProfileMetadata(appName, language);

			Metadata.HasSpentMoney = MixpanelManager.PlayerMonetized;

			Metadata.TotalMoneySpent = MixpanelManager.TotalSpent;

			Metadata.HasSpentMoneyLastMonth = false;
			Metadata.NewUser = false;
		
			DateTime now = NetworkTime.UtcTime ();
			IProductDatabase staticDB = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();
			// Without a product database or an application context, HasSpentMoneyLastMonth stays
			// false.
			if (staticDB != null && ApplicationContextProxy.Exists)
			{
				// Reads the purchase list through ApplicationContextProxy.UserProfile, not through
				// this instance.
				List<PurchaseHistoryInfo> purchasedProductIDList = ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases;
				long lastBuyDate = 0L;
				foreach (PurchaseHistoryInfo phData in purchasedProductIDList)
				{
					if (phData != null)
					{
						Entity productEntity = staticDB.GetProduct (phData.Id);
						if (productEntity != null)
						{
							ProductIAPCostData iapCostData = productEntity.GetComponent<ProductIAPCostData>();
							if (iapCostData != null && iapCostData.Revenue > 0)
							{
								// Keeps the newest LastPurchaseTime among products with positive
								// Revenue. The value is in milliseconds since the Unix epoch, and
								// 0 means no paid purchase was found.
								lastBuyDate = (phData.LastPurchaseTime > lastBuyDate ? phData.LastPurchaseTime : lastBuyDate);
							}
						}
					}
				}

				if (lastBuyDate > 0L)
				{
					DateTime buyDate = new DateTime (1970, 1, 1).AddMilliseconds ((double)lastBuyDate);
					TimeSpan timespan = now.Subtract (buyDate);
					// "Last month" means within the day count of the current calendar month. In a
					// 30-day month, a paid purchase 29.5 days ago counts and one 31 days ago does
					// not.
					if (timespan.TotalDays <= DateTime.DaysInMonth (now.Year, now.Month)) {
						Metadata.HasSpentMoneyLastMonth = true;
					}
				}
			}

			double personalLaunch = now.Subtract (MixpanelManager.LAUNCH_DATE).TotalMilliseconds;
			double createAt = CreatedAt;

			// The span is (now minus LAUNCH_DATE in milliseconds) minus CreatedAt. NewUser is set
			// when its whole days do not exceed the current month's day count.
			TimeSpan joinedAt = TimeSpan.FromMilliseconds (personalLaunch - createAt);

			if (joinedAt.Days <= DateTime.DaysInMonth (now.Year, now.Month)) {
				Metadata.NewUser = true;
			}

			m_lPlayerSegmentTag = null;
		}

		/// <summary>
		/// Never returns null. With no raw tags it caches an empty list, and the list is rebuilt
		/// only after the cache field is cleared.
		/// </summary>
		public List<PlayerSegmentTag> GetPlayerSegmentTags()
		{
			if (m_lPlayerSegmentTag == null)
			{
				if (_info.PlayerSegmentTags != null)
				{
					m_lPlayerSegmentTag = new List<PlayerSegmentTag>(_info.PlayerSegmentTags.Count);
					foreach (PlayerSegmentTagData data in _info.PlayerSegmentTags)
					{
						m_lPlayerSegmentTag.Add (new PlayerSegmentTag (data));
					}
				} else {
					m_lPlayerSegmentTag = new List<PlayerSegmentTag> (0);
				}
			}
			return m_lPlayerSegmentTag;
		}

		public string GetPlayerSegmentTagsString()
		{
			List<string> segmentNameList = new List<string>();
			DateTime dtUTCNow = NetworkTime.UtcTime();

			List<PlayerSegmentTag> playerSegment = GetPlayerSegmentTags();
			foreach (PlayerSegmentTag psTag in playerSegment)
			{
				// A tag counts only strictly after its start and strictly before its expiry.
				// GetExpireAt is compared even for tags without an expiry date.
				if (dtUTCNow < psTag.GetExpireAt() && dtUTCNow > psTag.GetStartAt()) 
				{
					segmentNameList.Add (psTag.GetSegment());
				}
			}

			return string.Join (",", segmentNameList.ToArray());
		}

		public void ResetPlayerSegmentTagsStringCached()
		{
			m_sCachedSegmentTags = null;
		}

		/// <summary>
		/// Computes the string once and reuses it until ResetPlayerSegmentTagsStringCached is
		/// called.
		/// </summary>
		public string GetPlayerSegmentTagsStringCached()
		{
			if (m_sCachedSegmentTags == null) {
				m_sCachedSegmentTags = GetPlayerSegmentTagsString ();
			}
			return m_sCachedSegmentTags;
		}

		/// <summary>
		/// Wraps the name in a SegmentData and delegates to the single-tag overload, so only an
		/// active tag with that exact name matches.
		/// </summary>
		public bool HasTag(string sSegmentData)
		{
			SegmentData sData = new SegmentData ();
			sData.Name = sSegmentData;
			return HasTag (sData);
		}

		/// <summary>
		/// Evaluates the list strictly left to right, with no precedence. Each non-separator's
		/// Operator joins its result to the next entry, forming a group. Each separator's Operator
		/// joins the group before it to the group after it. A null or empty list yields true.
		/// Example: A(And)=true, B=false, Sep(Or), C=true. The first group is true And false, which
		/// is false. At the separator bHasTag becomes false. C starts a new group, which is true.
		/// At the end, Or gives true.
		/// </summary>
		public bool HasTag(List<SegmentData> lSegmentData)
		{
			bool bHasTag = false;

			if (lSegmentData != null && lSegmentData.Count > 0)
			{
				bHasTag = true;

				SegmentData pOperator = null;
				bool bInCondition = true;

				SegmentData pSeparatorOperator = null;
				foreach (SegmentData pSegmentData in lSegmentData)
				{
					if (pSegmentData.IsSeparator)
					{
						if (pSeparatorOperator != null)
						{
							// A later separator folds the group just closed into the running
							// result using the previous separator's operator. The first separator
							// simply takes the group's value.
							bHasTag = this.ProcessOperatorResult (pSeparatorOperator.Operator, bHasTag, bInCondition);
						}
						else
						{
							bHasTag = bInCondition;
						}

						pSeparatorOperator = pSegmentData;
						// Clearing pOperator makes the next tag start its group's value fresh
						// instead of combining with the previous group.
						pOperator = null;
					}
					else
					{
						bool bResult = this.HasTag (pSegmentData);
					
						if (pOperator != null)
						{
							bInCondition = this.ProcessOperatorResult (pOperator.Operator, bInCondition, bResult);
						} 
						else
						{
							bInCondition = bResult;
						}

						pOperator = pSegmentData;
					}
				}

				// The final group is folded in after the loop, because no separator follows it.
				if (pSeparatorOperator != null)
				{
					bHasTag = this.ProcessOperatorResult (pSeparatorOperator.Operator, bHasTag, bInCondition);
				} 
				else
				{
					bHasTag = bInCondition;
				}
			}
			else
			{
				bHasTag = true;
			}

			return bHasTag;
		}

		/// <summary>
		/// Any operator other than And or Or logs a warning and returns the left value unchanged.
		/// </summary>
		protected bool ProcessOperatorResult(BooleanOperator eOperator, bool bLeftValue, bool bRightValue)
		{
			if (eOperator == BooleanOperator.And) 
			{
				bLeftValue &= bRightValue;
			} else if (eOperator == BooleanOperator.Or) 
			{
				bLeftValue |= bRightValue;
			} else {
				Debug.LogWarning("Not supported operator type: " + eOperator);
			}
			return bLeftValue;
		}

		public bool HasTag_Old(List<SegmentData> lSegmentData)
		{
			bool bHasTag = false;
			if (lSegmentData != null && lSegmentData.Count > 0)
			{
				bool? bOrResult = null;
				bool? bAndResult = null;
				foreach (SegmentData pSegmentData in lSegmentData)
				{
					bool bResult = this.HasTag (pSegmentData);

					if (pSegmentData.Operator == BooleanOperator.Or)
					{
						if (!bOrResult.HasValue) 
						{
							bOrResult = false;
						}
					
						bool? tmp = bOrResult;
						bOrResult = bResult || tmp == true;

					} else if (pSegmentData.Operator == BooleanOperator.And) 
					{
						if (!bOrResult.HasValue) 
						{
							bOrResult = true;
						}
					
						bool? tmp = bAndResult;
						bAndResult = bResult && tmp == true;
					} else if (pSegmentData.Operator == BooleanOperator.Non) 
					{

					} 
					else 
					{
						continue;
					}
				}

				if (bOrResult == true && bAndResult == true) 
				{
					bHasTag = true;
				}
			}
			else 
			{
				bHasTag = true;
			}

			return bHasTag;
		}

		public bool HasTag(SegmentData pSegmentData)
		{
			return (this.GetSegmentTag (pSegmentData.Name) != null);
		}

		/// <summary>
		/// Returns the first active tag whose segment name equals sTagName, or null. Expiry is
		/// checked only for tags that have an expiry date. The start and expiry instants themselves
		/// still count as active, unlike GetPlayerSegmentTagsString.
		/// </summary>
		public PlayerSegmentTag GetSegmentTag(string sTagName)
		{
			PlayerSegmentTag pFoundTag = null;
			DateTime dtUTCNow = NetworkTime.UtcTime ();
			if (GetPlayerSegmentTags () != null)
			{
				// GetPlayerSegmentTags returns the cached list here, so calling it repeatedly in
				// the loop does not rebuild it.
				for (int i = 0; i < this.GetPlayerSegmentTags ().Count; i++)
				{
					PlayerSegmentTag pTag = this.GetPlayerSegmentTags () [i];
					if (pTag.HasExpireDate() && dtUTCNow > pTag.GetExpireAt())
					{
						continue;
					}

					if (dtUTCNow < pTag.GetStartAt())
					{
						continue;
					}

					if (pTag.GetSegment () == sTagName)
					{
						pFoundTag = pTag;
						break;
					}
				}
			}
			return pFoundTag;
		}

		public PlayerCustomData GetCustomData()
		{
			return _info.PlayerCustomData;
		}

		public int GetExpPoints()
		{
			return _info.Xp_points;
		}

		public int GetLevel()
		{
			return _info.Level;
		}

		public bool IsLevelMigrationNeeded()
		{
			// A start level of 0 is treated as not yet set by the server.
			return _info.Start_level == 0;
		}

		public int GetStartLevel()
		{
			return _info.Start_level;
		}

		/// <summary>
		/// The file holds three nested string-keyed dictionaries with string lists at the leaves. A
		/// missing file leaves the dictionary empty. Any read, base64, UTF-8 or JSON failure is
		/// logged and the empty dictionary is kept.
		/// </summary>
		private void LoadEventDecks()
		{
			string decksPath = Path.Combine (Application.persistentDataPath, DecksPath);
			var serializedDecks = new Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>> ();

			if (File.Exists (decksPath))
			{
				try
				{
					var str = File.ReadAllText (decksPath);
					var dec = Convert.FromBase64String (str);
					str = Encoding.UTF8.GetString (dec);
					serializedDecks = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>>> (str);
				}
				catch (Exception e)
				{
					Debug.LogError (e.Message);
				}
			}

			EventDecks = new UserEventDecks (serializedDecks);
		}

		/// <summary>
		/// Clears the session and Facebook tokens and both auto-login flags, then saves, so the
		/// next Initialize picks no auto-login mode.
		/// </summary>
		public void InvalidateLoginInfo()
		{
			_info.Token = string.Empty;
			if (_info.Facebook != null) 
			{
				_info.Facebook.Token = string.Empty;	
			}
			_info.FacebookAutoLogin = false;
			_info.GuestAutoLogin = false;
			_info.Valid = false;

			this.Save ();
		}

		/// <summary>
		/// Copies only the fields the Thrift __isset flags mark as present, so omitted fields keep
		/// their local values. The Vip model is created or updated in place. Applying properties
		/// also recomputes Metadata and raises OnInfoUpdated.
		/// </summary>
		public void UpdateInfo(ServerProfile serverProfile)
		{
			if(serverProfile.__isset.display_name)
				_info.Username = serverProfile.Display_name;

			if(serverProfile.__isset.xp_points)
				_info.Xp_points = serverProfile.Xp_points;

			if(serverProfile.__isset.level)
				_info.Level = serverProfile.Level;

			if(serverProfile.__isset.start_level)
			{	
				_info.Start_level = serverProfile.Start_level;
			}

			if (serverProfile.__isset.playerVipInfo) {
				_info.PlayerVipInfo = serverProfile.PlayerVipInfo;
				if (Vip == null) {
					Vip = new Vip (_info.PlayerVipInfo);
				} else {
					Vip.SetInfo (_info.PlayerVipInfo);
				}
			}

			if (serverProfile.__isset.properties) {
				NetworkSerializationUtilities.DeserializeProperties (serverProfile.Properties, _info);
				this.UpdateMetadata ();

				if (OnInfoUpdated != null)
				{
					OnInfoUpdated ();
				}
			}
		}

		/// <summary>
		/// Creates any missing lists, then replaces each one's contents with the server's. These
		/// lists only change the record; the Collection model sees them on the next RebuildModels.
		/// Guild token ids, by contrast, go straight into the live Collection, which must already
		/// exist.
		/// </summary>
		public void UpdateInfoCollection(InfoItems infoItems)
		{
			if (_info.Collection == null) {
				_info.Collection = new CollectionInfo ();
			}
			if (_info.Collection.Cards == null) {
				_info.Collection.Cards = new List<CardInfo> ();
			}
			if (_info.Collection.Planeswalkers == null) {
				_info.Collection.Planeswalkers = new List<PlaneswalkerInfo> ();
			}
			if (_info.Collection.ClaimableRewards == null) {
				_info.Collection.ClaimableRewards = new List<ClaimableRewardInfo> ();
			}
			if (_info.Collection.Decks == null) {
				_info.Collection.Decks = new List<DeckInfo> ();
			}
			if (_info.Collection.FavoriteDecks == null) {
				_info.Collection.FavoriteDecks = new List<FavoriteDeckInfo> ();
			}

			_info.Collection.Cards.Clear();
			_info.Collection.Cards.AddRange (infoItems.Cards);

			_info.Collection.Planeswalkers.Clear ();
			_info.Collection.Planeswalkers.AddRange (infoItems.Planeswalkers);

			_info.Collection.ClaimableRewards.Clear ();
			_info.Collection.ClaimableRewards.AddRange (infoItems.ClaimableRewards);

			_info.Collection.Decks.Clear ();
			_info.Collection.Decks.AddRange (infoItems.Decks);

			_info.Collection.FavoriteDecks.Clear ();
			_info.Collection.FavoriteDecks.AddRange (infoItems.FavoriteDecks);

			for (int i = 0; i < infoItems.EditGuildTokenIds.Count; i++) {
				Collection.AddOrUpdateEditGuildTokenInfo (infoItems.EditGuildTokenIds [i]);
			}
		}

		public void UpdateInfoTutorial(TutorialInfo newInfo)
		{
			// A null argument becomes an empty record. The two lists are then ensured non-null,
			// matching what the Tutorials getter guarantees.
			_info.Tutorials = newInfo ?? new TutorialInfo();

			if (_info.Tutorials.AlreadyStartedTutorials == null)
			{
				_info.Tutorials.AlreadyStartedTutorials = new List<string>();
			}

			if (_info.Tutorials.CompletedContextualTutorials == null)
			{
				_info.Tutorials.CompletedContextualTutorials = new List<string>();
			}
		}

		public string SerializeInfo()
		{
			return NetworkSerializationUtilities.SerializeProperties (_info);
		}

		/// <summary>
		/// The first call constructs each model and later calls update it in place, so references
		/// held elsewhere stay valid. The three flags only reach Collection.UpdateInfo on the
		/// update path. Vip is refreshed only when the record flags playerVipInfo as set.
		/// CustomizationItems is created and filled once, but its unlocked state is refreshed on
		/// every call.
		/// </summary>
		public void RebuildModels(bool clearPlaneswalker = false, bool skipCardCollection = false,
			bool bSkipNewCards = false)
		{
			if (this.Currency == null) {
				Currency = new Currency (_info.Currency);
			} else {
				Currency.UpdateInfo (_info.Currency);
			}

			if (this.Progression == null) {
				Progression = new Progression (_info.Progression);
			} else {
				Progression.UpdateInfo (_info.Progression);
			}

			if (this.Collection == null) {
				Collection = new Collection (_info.Collection, true);
			} else {
				Collection.UpdateInfo (_info.Collection, true, clearPlaneswalker, false, skipCardCollection, bSkipNewCards);
			}

			if (Vip == null) {
				Vip = new Vip (_info.PlayerVipInfo);
			} else if (_info.__isset.playerVipInfo) {
				Vip.SetInfo (_info.PlayerVipInfo);
			}

			if (CustomizationItems == null) {
				CustomizationItems = new CustomizationItems ();
				ProfileCustomizationService.UpdateAvailableCustomItems(this, CustomizationItems);
			}
			CustomizationItems.UpdateUnlockedState (this);
			ApplicationContextProxy.UserProfileEventDispatcher.TriggerEvent(UserProfileEvents.RebuildModels);
			if (OnModelsRebuilt != null)
			{
				OnModelsRebuilt();
			}
		}

		public int HighestPlaneswalkerLevel()
		{
			var planeswalkers = Collection.GetPlaneswalkers(false, false, false, true);
			// Starts at 1, so the result is at least 1 even when no planeswalker qualifies.
			var planeswalkerLV = 1;
			foreach (var planeswalker in planeswalkers)
			{
				if (planeswalker.Level > planeswalkerLV)
				{
					planeswalkerLV = planeswalker.Level;
				}
			}
			return planeswalkerLV;
		}

		public bool HasRewardedInviteLeft()
		{
			IGameConfigurationDatabase gameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
			int invitationMaxCount = gameConfigurationDatabase.GetConfigurationValue<int> ("rewarded_invite_max_count");
			return _info.RewardedInviteCount < invitationMaxCount;
		}

		/// <summary>
		/// Returns true at most once per session. Across sessions it is capped by a persisted
		/// counter checked against rewarded_invite_max_count. It requires a win this session and no
		/// Facebook auto-login. Returning true increments and saves the counter.
		/// </summary>
		public bool ShoudShowFacebookPopup()
		{
			if (HasFacebook) 
			{
				return false;
			}

			IGameConfigurationDatabase gameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
			int invitationMaxCount = gameConfigurationDatabase.GetConfigurationValue<int> ("rewarded_invite_max_count");

			if (PlayerPrefs.GetInt("FacebookPopupReminderCount", 0) >= invitationMaxCount) 
			{
				return false;
			}

			if (HasShownFacebookReminder) 
			{
				return false;
			}

			if (!HasWinAFightThisSession) 
			{
				return false;
			}

			PlayerPrefs.SetInt ("FacebookPopupReminderCount", PlayerPrefs.GetInt("FacebookPopupReminderCount", 0) + 1);
			PlayerPrefs.Save ();

			HasShownFacebookReminder = true;
			return true;
		}

		/// <summary>
		/// Returns true at most once per session. Outside loot screens, the session win streak must
		/// reach rate_me_win_streak. The player must not have rated the configured rate_me_version.
		/// The persisted session count must reach rate_me_session_interval, and it defaults to
		/// interval+1 when absent, so a fresh install passes that check. Example: interval 3 with
		/// stored count 2 returns false.
		/// </summary>
		public bool ShouldShowRateMe(bool isLoot = false)
		{
			if (HasShownRateMe) 
			{
				return false;
			}

			IGameConfigurationDatabase gameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase> ();

			if (!isLoot)
			{
				int winStreakRateMe = gameConfigurationDatabase.GetConfigurationValue<int> ("rate_me_win_streak");
				if (ApplicationContextProxy.UserProfile.WinStreakThisSession < winStreakRateMe) 
				{
					return false;
				}
			}

			int lastRatedVersion = PlayerPrefs.GetInt ("LastRatedVersion", 0);
			int launchedVersion = gameConfigurationDatabase.GetConfigurationValue<int>("rate_me_version");

			if (lastRatedVersion == launchedVersion) 
			{
				return false;
			}

			int sessionCount = gameConfigurationDatabase.GetConfigurationValue<int>("rate_me_session_interval");
			int rateMeSessionCount = PlayerPrefs.GetInt ("RateMeSessionCount", sessionCount + 1);

			if (rateMeSessionCount < sessionCount) 
			{
				return false;
			}

			HasShownRateMe = true;
			return true;
		}

		/// <summary>
		/// Only increments and saves the persisted session counter; ShouldShowRateMe does the
		/// evaluation.
		/// </summary>
		public void IncreaseRateMeSessionCountAndEvaluate()
		{
			int sessionCount = PlayerPrefs.GetInt ("RateMeSessionCount", 0);
			sessionCount++;

			PlayerPrefs.SetInt ("RateMeSessionCount", sessionCount);
			PlayerPrefs.Save ();

		}

		/// <summary>
		/// Stores the configured version as rated, which suppresses ShouldShowRateMe until
		/// rate_me_version changes.
		/// </summary>
		public void HasRatedThisVersion()
		{
			IGameConfigurationDatabase gameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase> ();
			int launchedVersion = gameConfigurationDatabase.GetConfigurationValue<int>("rate_me_version");

			PlayerPrefs.SetInt ("LastRatedVersion", launchedVersion);
			PlayerPrefs.Save ();
		}

		/// <summary>
		/// A different profile id wipes local progress via Reset first. The Facebook record is
		/// always dropped. The record is then marked valid and saved.
		/// </summary>
		public void InitAsGuestUser(string profileId, string token)
		{
			if (_info.Id != profileId)
			{
				Reset ();
			}
			ResetFbInfo ();

			_info.Id = profileId;
			_info.Token = token;
			_info.DefaultAutoCastCreatures = true;
			_info.DefaultAutoCastSpells = true;
			_info.DefaultAutoCastSupports = true;
			_info.FacebookAutoLogin = false;
			_info.GuestAutoLogin = true;

			PersistValidateCredentials ();
		}

		/// <summary>
		/// Sets the id only; nothing is validated or saved.
		/// </summary>
		public void SetAsLocalData(string profileId)
		{
			_info.Id = profileId;
		}

		/// <summary>
		/// Leaves the record invalid and unsaved. CompleteFacebookUserInformation later supplies
		/// the server id and token, validates and saves.
		/// </summary>
		public void InitAsFacebookUser(string fbToken, DateTime fbTokenExpireAt, string fbId)
		{
			ResetFbInfo ();

			_info.Facebook = new FacebookInfo();
			_info.Facebook.Token = fbToken;
			_info.Facebook.TokenExpireAt = fbTokenExpireAt.ToString(CultureInfo.InvariantCulture);
			_info.Facebook.Id = fbId;
			_info.Valid = false;
			_info.DefaultAutoCastCreatures = true;
			_info.DefaultAutoCastSpells = true;
			_info.DefaultAutoCastSupports = true;
			_info.FacebookAutoLogin = true;
			_info.GuestAutoLogin = false;
		}

		/// <summary>
		/// Fills in any missing tutorial record or list and sets ModifiedTutorial, so callers can
		/// tell that defaults were created.
		/// </summary>
		public void InitTutorials()
		{
			if (_info.Tutorials == null)
			{
				_info.Tutorials = new TutorialInfo();
				_info.Tutorials.CompletedNissaTrials = false;
				_info.Tutorials.CompletedMenuTutorialFTUE = false;
				_info.Tutorials.CompletedDeckBuildingFTUE = false;
				_info.Tutorials.ClaimedFirstBoosterPack = false;
				_info.Tutorials.CompletedDuplicateCardsFTUE = false;
				_info.Tutorials.UnlockedBFZ = false;
				_info.Tutorials.CompletedBFZStoryModeTutorial = false;

				ModifiedTutorial = true;
			}

			if (_info.Tutorials.AlreadyStartedTutorials == null)
			{
				_info.Tutorials.AlreadyStartedTutorials = new List<string>();

				ModifiedTutorial = true;
			}

			if (_info.Tutorials.CompletedContextualTutorials == null)
			{
				_info.Tutorials.CompletedContextualTutorials = new List<string>();

				ModifiedTutorial = true;
			}
		}

		/// <summary>
		/// As with guest login, a changed profile id resets local progress before the new
		/// credentials are stored and saved.
		/// </summary>
		public void CompleteFacebookUserInformation(string profileId, string token)
		{
			if (_info.Id != profileId)
			{
				Reset ();
			}

			_info.Id = profileId;
			_info.Token = token;

			this.PersistValidateCredentials ();
		}

		public void SetCollection(Collection collection)
		{
			Collection = collection;
		}

		/// <summary>
		/// Null is ignored. PersistValidateCredentials marks the record valid and saves before Save
		/// runs again.
		/// </summary>
		public void SetCurrentPlaneswalker (Planeswalker planeswalker)
		{
			if (planeswalker != null) {
				_info.CurrentPlaneswalker = planeswalker.Id;
				PersistValidateCredentials ();
				this.Save ();
			}
		}

		/// <summary>
		/// Accepts only a deck that belongs to the current planeswalker. The change is not saved
		/// here.
		/// </summary>
		public void SetCurrentDeck (Deck deck)
		{
			if (CurrentPlaneswalker != null && deck != null) {
				if (CurrentPlaneswalker.GetDeck (deck.Id) != null){
					_info.CurrentDeck = deck.Id;
				}
			}
		}

		public bool IsLoggedIn()
		{
			return _info.Valid;
		}

		public bool PurchasedStarterPack()
		{
			return _info.PurchasedStarterPack;
		}

		public void SetPurchasedStarterPack(bool purchased)
		{
			_info.PurchasedStarterPack = purchased;
			PersistValidateCredentials ();
		}

		/// <summary>
		/// An unknown product id returns true. Otherwise these checks run in order: date windows
		/// (skipped when Nicol.Bolas is set), Enabled, purchase groups (skipped when Nicol.Bolas is
		/// set), MaxPurchase, then the per-product cooldown.
		/// </summary>
		public bool IsAuthorizedToPurchase(string productId)
		{
			IProductDatabase staticDB = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();
			Entity product = staticDB.GetProduct(productId);

			if (product != null)
			{
				ProductStoreData productDB = product.GetComponent<ProductStoreData>();
				if (!ApplicationContextProxy.Nicol.Bolas)
				{
					if (productDB.Dates != null && productDB.Dates.Count > 0 && !NetworkTime.IsInDateRangeList(productDB.Dates))
					{
						return false;
					}
				}

				if (!productDB.Enabled)
				{
					return false;
				}

				if (!ApplicationContextProxy.Nicol.Bolas)
				{
					bool groupIsPurchased = false;
					if (GameUtility.HasPlayerPurchasedGroup(productDB.PurchaseGroup) || GameUtility.HasPlayerPurchasedGroup(productDB.PurchaseGroups))
					{
						groupIsPurchased = true;
					}
						
					if (groupIsPurchased)
					{
						return false;
					}
				}

				PurchaseHistoryInfo purchaseInfo = this.PurchaseHistory.Purchases.Find(ph => ph.Id == productId);

				if (productDB.MaxPurchase > 0 && purchaseInfo != null && purchaseInfo.QuantityPurchased >= productDB.MaxPurchase)
				{
					return false;
				}

				if (productDB.Timer > 0L && purchaseInfo != null)
				{
					long lastTime = purchaseInfo.LastPurchaseTime;
					// Everything is compared in ticks. Example: lastTime 1,000,000 ms and Timer 60
					// s give a cooldown end of 10,000,000,000 + 600,000,000 ticks after the epoch.
					long current = NetworkTime.UtcTime().Subtract(new DateTime(1970, 1, 1)).Ticks;
					long coolDownEnds = (lastTime * TimeSpan.TicksPerMillisecond) + (productDB.Timer * TimeSpan.TicksPerSecond);
					if (lastTime > 0L && coolDownEnds > current)
					{
						return false;
					}
				}
			}

			return true;
		}

		public void ReInitToken(string token)
		{
			_info.Token = token;
			PersistValidateCredentials ();
		}

		public void SetPlayerGuild(Guild guild)
		{
			PlayerGuild = guild;
		}

		/// <summary>
		/// Clears identity, collection, VIP info, tutorial progress and guild, and restores default
		/// auto-cast settings. The Facebook record and other fields are left as they are, and
		/// nothing is saved here.
		/// </summary>
		private void Reset()
		{
			_info.Id = null;
			_info.Token = null;
			_info.Collection = null;
			_info.Valid = false;
			_info.DefaultAutoCastCreatures = true;
			_info.DefaultAutoCastSpells = true;
			_info.DefaultAutoCastSupports = true;
			_info.FacebookAutoLogin = false;
			_info.GuestAutoLogin = false;
			_info.PlayerVipInfo = null;
			if (_info.Tutorials == null) {
				_info.Tutorials = new TutorialInfo ();
			}
			_info.Tutorials.CompletedNissaTrials = false;
			_info.Tutorials.CompletedMenuTutorialFTUE = false;
			_info.Tutorials.CompletedDeckBuildingFTUE = false;
			_info.Tutorials.CompletedDuplicateCardsFTUE = false;
			_info.Tutorials.ClaimedFirstBoosterPack = false;
			_info.Tutorials.UnlockedBFZ = false;
			_info.Tutorials.CompletedBFZStoryModeTutorial = false;
			_info.Tutorials.AlreadyStartedTutorials = new List<string>();
			_info.Tutorials.CompletedContextualTutorials = new List<string>();

			PlayerGuild = null;
		}

		public void ResetFbInfo()
		{
			_info.Facebook = null;
		}

		/// <summary>
		/// File.Delete does not throw for a missing file. The final Save writes both files again
		/// from the reset state.
		/// </summary>
		public void PersistReset()
		{
			File.Delete(Path.Combine(Application.persistentDataPath, ProfilePath));
			File.Delete(Path.Combine(Application.persistentDataPath, DecksPath));

			EventDecks.Clear();

			Reset();
			Save();
		}

		public void PersistResetToken()
		{
			_info.Token = null;
			Save ();
		}

		/// <summary>
		/// The only place that marks the record valid, and it always persists immediately.
		/// </summary>
		private void PersistValidateCredentials()
		{
			_info.Valid = true;
			
			Save ();
		}

		/// <summary>
		/// The Facebook token is blanked for the write so it never reaches disk, then restored in
		/// memory. Every Save also rewrites the event-decks file.
		/// </summary>
		public void Save()
		{
			string fbToken = null;
			if (_info.Facebook != null) 
			{
				fbToken = _info.Facebook.Token;
				_info.Facebook.Token = string.Empty;
			}
			
			string profilePath = Path.Combine (Application.persistentDataPath, ProfilePath);
			ThriftHelper.SaveTo<Thrift.Protocol.TBinaryProtocol> (profilePath, _info, false);

			if (fbToken != null)
			{
				_info.Facebook.Token = fbToken;
			}
			this.PersistEventDecks ();
		}

		/// <summary>
		/// Inverse of LoadEventDecks: JSON, then UTF-8 bytes, then base64 text, overwriting the
		/// file. It does nothing before EventDecks exists.
		/// </summary>
		public void PersistEventDecks()
		{
			if (EventDecks == null) 
			{
				return;
			}
			
			string profilePath = Path.Combine (Application.persistentDataPath, DecksPath);
			var str = JsonConvert.SerializeObject (EventDecks.ToSerializedFormat ());

			var enc = Encoding.UTF8.GetBytes(str);
			str = Convert.ToBase64String (enc);
			File.WriteAllText (profilePath, str);
		}

		/// <summary>
		/// Returns the index of the last tier whose Min is at or below the color's mastery value.
		/// It is 0 when none match or when the color is not one of the five. Example: Mins
		/// [0,100,300] and value 150 give 1.
		/// </summary>
		public int GetColorMasteryTierIndex(ManaColor color)
		{
			int result = 0;
			ITiersDatabase staticDB = ApplicationContextProxy.StaticDatabaseLocator.Get<ITiersDatabase>();
			Entity tiersEntity = staticDB.GetCurrentTiers();
			TiersData tiersData = tiersEntity.GetComponent<TiersData> ();

			List<TierData> lTierData = tiersData.Tiers;
			int val = 0;
			switch (color) 
			{
			case ManaColor.White:
				val = _info.ColorMasteryWhite;
				break;
			case ManaColor.Blue:
				val = _info.ColorMasteryBlue;
				break;
			case ManaColor.Black:
				val = _info.ColorMasteryBlack;
				break;
			case ManaColor.Red:
				val = _info.ColorMasteryRed;
				break;
			case ManaColor.Green:
				val = _info.ColorMasteryGreen;
				break;
			}

			for(int i = 0 ; i < lTierData.Count ; ++i)
			{
				if (val >= lTierData [i].Min) {
				result = i;
				}
			}

			return result;
		}

		/// <summary>
		/// Progress within the highest matching tier is (value-Min)/(Max-Min). The last tier always
		/// yields 1. Example: a tier of 100–300 with value 150 gives 50/200 = 0.25. The result is 0
		/// if no tier matches.
		/// </summary>
		public float GetColorMasteryValueTierRatio(ManaColor color)
		{
			float result = 0f;
			ITiersDatabase staticDB = ApplicationContextProxy.StaticDatabaseLocator.Get<ITiersDatabase>();
			Entity tiersEntity = staticDB.GetCurrentTiers();
			TiersData tiersData = tiersEntity.GetComponent<TiersData> ();

			List<TierData> lTierData = tiersData.Tiers;
			int val = 0;
			switch (color) 
			{
			case ManaColor.White:
				val = _info.ColorMasteryWhite;
				break;
			case ManaColor.Blue:
				val = _info.ColorMasteryBlue;
				break;
			case ManaColor.Black:
				val = _info.ColorMasteryBlack;
				break;
			case ManaColor.Red:
				val = _info.ColorMasteryRed;
				break;
			case ManaColor.Green:
				val = _info.ColorMasteryGreen;
				break;
			}

			int count = lTierData.Count;
			for(int i = 0 ; i < count ; ++i)
			{
				TierData tier = lTierData [i];
				if (val >= tier.Min) {
					//If it values more max tier it will display 1 (full)
					if (i == count - 1) {
						return 1f;
					}

					//get the distance on a tier range
					int baseExp = val - tier.Min;
					int maxTier = tier.Max - tier.Min;
					result = (float)baseExp / (float)maxTier;
				}
			}

			return result;
		}

		/// <summary>
		/// Same tier walk as the ratio, but formatted as "50/200". The last tier is not
		/// special-cased, and the result is empty if no tier matches.
		/// </summary>
		public string GetColorMasteryValueTierRatioText(ManaColor color)
		{
			string result = string.Empty;
			ITiersDatabase staticDB = ApplicationContextProxy.StaticDatabaseLocator.Get<ITiersDatabase>();
			Entity tiersEntity = staticDB.GetCurrentTiers();
			TiersData tiersData = tiersEntity.GetComponent<TiersData> ();

			List<TierData> lTierData = tiersData.Tiers;
			int val = 0;
			switch (color) 
			{
			case ManaColor.White:
				val = _info.ColorMasteryWhite;
				break;
			case ManaColor.Blue:
				val = _info.ColorMasteryBlue;
				break;
			case ManaColor.Black:
				val = _info.ColorMasteryBlack;
				break;
			case ManaColor.Red:
				val = _info.ColorMasteryRed;
				break;
			case ManaColor.Green:
				val = _info.ColorMasteryGreen;
				break;
			}

			int count = lTierData.Count;
			for(int i = 0 ; i < count ; ++i)
			{
				TierData tier = lTierData [i];
				if (val >= tier.Min) {
					//get the distance on a tier range
					int baseExp = val - tier.Min;
					int maxTier = tier.Max - tier.Min;
					result = baseExp + "/" + maxTier;
				}
			}

			return result;
		}

		/// <summary>
		/// A null list leaves the existing tags untouched and raises nothing. Otherwise the tags
		/// are cleared and refilled through UpdateAddSegmentTag, which raises the events.
		/// </summary>
		public void UpdateSetSegmentTag(List<PlayerSegmentTagData> lSegments)
		{
			if (_info.PlayerSegmentTags == null) {
				_info.PlayerSegmentTags = new List<PlayerSegmentTagData>();
			}
			if (lSegments != null)
			{
				_info.PlayerSegmentTags.Clear ();
				UpdateAddSegmentTag (lSegments);
				m_lPlayerSegmentTag = null;
			}
		}

		/// <summary>
		/// Appends without removing duplicates and drops the wrapped-tag cache. It raises
		/// OnInfoUpdated and refreshes customization unlocks, which can depend on tags, even when
		/// lSegments is null.
		/// </summary>
		public void UpdateAddSegmentTag(List<PlayerSegmentTagData> lSegments)
		{
			if (_info.PlayerSegmentTags == null) {
				_info.PlayerSegmentTags = new List<PlayerSegmentTagData>();
			}
			if (lSegments != null)
			{
				_info.PlayerSegmentTags.AddRange (lSegments);
			}

			m_lPlayerSegmentTag = null;
          
			if (OnInfoUpdated != null)
			{
				OnInfoUpdated ();
			}

			if (CustomizationItems != null) {
				CustomizationItems.UpdateUnlockedState(this);
			}
		}
		/// <summary>
		/// Replaces the message list wholesale. HasMessageType only ever sees the latest set.
		/// </summary>
		public void UpdateSetMessages(List<Service.Message> lMessage)
		{
			m_lPlayerMessages.Clear();
			m_lPlayerMessages.AddRange(lMessage);
		}

		public bool HasMessageType(Service.MessageType eMessageType)
		{
			// True if any unclaimed message of the given type exists.
			return m_lPlayerMessages.Exists(pMessage => pMessage.Type == eMessageType && !pMessage.Claimed);
		}

		/// <summary>
		/// Timestamps are milliseconds since the Unix epoch. Example: an interval of 600,000 and
		/// elapsed time of 1,500,000 give 2 regenerations. The last one happened at
		/// UsedPotionsTimestamp+1,200,000, so 300,000 ms remain. Negative results clamp to 0.
		/// </summary>
		public void CalculateTimeUntilNextPotionRegeneration()
		{
			TimeSpan unixEpoch = NetworkTime.UtcTime() - new DateTime(1970, 1, 1);
			long serverTimestamp = (long)unixEpoch.TotalMilliseconds;

			long elapsedTime = serverTimestamp - _info.UsedPotionsTimestamp;

			int potionRegenIntervalMs = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>()
					.GetConfigurationValue<int>("potion_regenerate_interval");
				
			int potionsRegenerated = Mathf.Max(Mathf.FloorToInt(elapsedTime / (float)potionRegenIntervalMs), 0);
			long prevPotionsRegeneratedTimestamp = _info.UsedPotionsTimestamp + ((long)potionsRegenerated * potionRegenIntervalMs);

			MillisecondsUntilNextPotionRegeneration = potionRegenIntervalMs - (serverTimestamp - prevPotionsRegeneratedTimestamp);
			if(MillisecondsUntilNextPotionRegeneration < 0L)
			{
				MillisecondsUntilNextPotionRegeneration = 0L;
			}
		}


		/// <summary>
		/// Uses the same floor division as the countdown, clamped at 0 for a timestamp in the
		/// future. It stores the result for UsedPotions, so it must be called before reading
		/// PotionsRemaining to get a current value.
		/// </summary>
		public void CalculatePotionsRegenerated()
		{
			TimeSpan unixEpoch = NetworkTime.UtcTime() - new DateTime(1970, 1, 1);
			long serverTimestamp = (long)unixEpoch.TotalMilliseconds;

			long elapsedTime = serverTimestamp - _info.UsedPotionsTimestamp;

			int potionRegenIntervalMs = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>()
					.GetConfigurationValue<int>("potion_regenerate_interval");
				
			int potionsRegenerated = Mathf.Max(Mathf.FloorToInt(elapsedTime / (float)potionRegenIntervalMs), 0);

			this._potionsRegenerated = potionsRegenerated;
		}
	}
}
