/*
 * Collects the game's analytics and sends them to Mixpanel through MixpanelBridge, copying chosen
 * events to AppsFlyer, Facebook app events and Fabric Answers, and logging each tracked event to
 * Crashlytics. A single scene component sets itself up lazily on the first tracked event by
 * initializing the bridge, identifying the user and starting a session. Each public Track method
 * builds one MixpanelEvent and passes it to the private TrackEvent. The methods share per-battle
 * turn timings, the last battle result, session timers and per-session purchase counters, while
 * totals that must survive a restart are kept in PlayerPrefs. Battle reporting expects
 * TrackStartGame, then the turn-duration calls, then TrackEndGame, and then TrackBattleLog, which
 * reads the result stored by TrackEndGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Lorrorio.Core;
using Lorrorio.Mixpanel;
using PRIDEREN.Context;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using PRIDEREN.View;
using Solmevio.Utils;
using UnityEngine;
using Lorrorio.FabricCrashlytics;
using Fabric.Answers;
using Lorrorio.Unity.BuildTools;

namespace PRIDEREN.Service
{
  /// <summary>
  /// Other code reaches the one live instance through SingletonBehaviour's Instance. The static
  /// Initialized flag is true only when that instance exists, is active and enabled, and has run
  /// Initialize.
  /// </summary>
  public class MixpanelManager : SingletonBehaviour<MixpanelManager>
  {
    /// <summary>
    /// TrackEndGame stores this value in _lastBattleResult, and TrackBattleLog later sends its name
    /// as Battle_Result.
    /// </summary>
    public enum BattleResult
    {
      Won,
      Lost,
      Abandoned
    }

    /// <summary>
    /// The three battle events all pick the type the same way: PVP when the encounter is PvP, else
    /// Event when it belongs to a game event, else Story. None of those expressions produces PVE.
    /// </summary>
    public enum BattleType
    {
      Story,
      PVE,
      PVP,
      Event
    }

    /// <summary>
    /// Type of LastGameMode, which callers set. It is reported as Last_Game_Mode on IAP, product
    /// purchase and health pack events.
    /// </summary>
    public enum GameMode
    {
      Story,
      PVE,
      PVP
    }

    public enum RewardClaimedSource
    {
      Gift,
      Vault,
      Event,
      Daily,
      Encounter,
      Leaderboard
    }

    /// <summary>
    /// The ToString() of each member is the event name that is sent. Renaming a member renames the
    /// event in Mixpanel, and also on AppsFlyer and Facebook for events copied there.
    /// </summary>
    private enum MixpanelEvents
    {
      SuperProperties,
      App_Start,
      BattleStart,
      BattleEnd,
      ObjectiveComplete,
      PurchasePlaneswalker,
      PurchaseProduct,
      DailyReward,
      RateMe,
      LevelUp,
      SessionStart,
      SessionEnd,
      Login,
      FTUE,
      FTUE_Completed,
      UseHealthPack,
      PurchaseHealthPack,
      SpecialPack,
      PurchaseIAP,
      ShopIAP,
      EarnCurrency,
      FTUESteps,
      OpenBooster,
      LootCard,
      BoosterPackReceived,
      DeckEdit,
      ConvertDuplicates,
      ConvertDuplicate,
      NavigateMenu,
      SocialInvite,
      SocialAcceptInvite,
      SocialCompleteInvitation,
      BattleDeckEdit,
      ThemeDeckComplete,
      ThemeDeckCollect,
      BattleLog,
      InboxClick,
      TrackRanking,
      AccountRevert,
      PurchaseCraftedBooster,
      Error,
      RequestTime,
      ZendeskPushActivation,
      PlayerAgreement_Show,
      PlayerAgreement_Acceptance,
      ChangeVisualCardAid,
      PlayerTurnDuration,
      CpuTurnDuration,
      PlayerProfileVisited,
      FavoriteDeckUpdated,
      FavoriteDeckView,
      ProfileInfoClicked,
      AvatarSelected,
      TitleSelected,
      PlayerLevelUp,
    }

    private enum MixpanelPrefs
    {
      Mixpanel_FirstLaunch,
    }

    /// <summary>
    /// TrackRateMe sends the member name as Player_Action and leaves out Rating_Given when the
    /// player chose Later.
    /// </summary>
    public enum RateMeType
    {
      Rate_me,
      Later,
      Contact_us,
    }

    /// <summary>
    /// Sent by name as Deck_Edit_Action in TrackDeckEdit.
    /// </summary>
    public enum DeckEditAction
    {
      Canceled,
      Saved
    }

    /// <summary>
    /// Sent as Navigation_Method. TrackFavoriteDeckView always passes QuickLink.
    /// </summary>
    public enum NavigationMethod
    {
      MainMenu,
      Widget,
      QuickLink,
      TAB,
      TAB_NAV,
      BUTTON
    }

    /// <summary>
    /// Initialize sets OpenStoreMethod back to TopBar. Callers that open the store from an
    /// out-of-coins prompt must set OutOfCoins before calling TrackOpenStoreIAP.
    /// </summary>
    public enum StoreMethod
    {
      TopBar,
      OutOfCoins
    }

    public static readonly DateTime LAUNCH_DATE = new DateTime(2015, 10, 12);

    /// <summary>
    /// Initialize sets this flag before it calls TrackSessionStart. That call goes through
    /// TrackEvent, which checks the flag, so setting it later would make Initialize call itself
    /// without end.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// OnApplicationQuit sets this flag first. After that, a second quit or a later pause callback
    /// cannot end the session again.
    /// </summary>
    private bool _quitting;
    /// <summary>
    /// Only UpdateScreenLocation writes this field, and it keeps its old value for states or tabs
    /// it does not recognise. Methods that read it without refreshing it first report the last
    /// screen that was resolved.
    /// </summary>
    private string _currentScreenLocation = "Unlisted Screen";
    /// <summary>
    /// Holds Time.unscaledTime at battle start or at the last reported turn. TrackEndGame uses it
    /// to time the final turn, which is still open when the battle ends.
    /// </summary>
    private float m_fLastTurnTimer = 0.0f;
    /// <summary>
    /// Turn lengths in seconds, as given by TrackPlayerTurnDuration and TrackCpuTurnDuration. Both
    /// lists are cleared at battle start and battle end and summed into Duration_Time.
    /// </summary>
    private List<int> m_lPlayerTurnDurations = new List<int>();
    private List<int> m_lCpuTurnDurations = new List<int>();
    /// <summary>
    /// Per-session counters for item and IAP purchases. Only Initialize sets them to zero, so a
    /// session restarted by a pause and resume keeps counting from the earlier value.
    /// </summary>
    private int _purchasePerSession;
    private int _iapPerSession;

    /// <summary>
    /// Local DateTime.Now at the last session start. TrackSessionEnd measures the session length
    /// from it.
    /// </summary>
    private DateTime _sessionTimer;
    private DateTime _pauseTimer;
    /// <summary>
    /// Set by TrackSessionStart and cleared by TrackSessionEnd. OnApplicationPause does nothing
    /// while it is false.
    /// </summary>
    private bool _sessionStarted;
    /// <summary>
    /// Set by TrackLaunch or TrackFirstLaunch before the Facebook app-link request. AppLinkCallback
    /// reads it later for the 1st_launch property.
    /// </summary>
    private bool _firstLaunch;
    /// <summary>
    /// Created lazily by IsUpdateSuperPropertiesInCooldown and shared by every call to
    /// UpdateSuperProperties.
    /// </summary>
    private OktCooldownBase m_pUpdateSuperPropertiesCooldown;

    public MixpanelManager.GameMode LastGameMode { get; set; }

    /// <summary>
    /// Read by TrackEarnCurrency and TrackBoosterPackReceived. When it is null or empty they write
    /// "Unknown" back into it, so later calls also see "Unknown" until a caller sets a new value.
    /// </summary>
    public string RewardSource { get; set; }

    /// <summary>
    /// Added as Event_ID only when it is non-empty. This class never clears it.
    /// </summary>
    public string RewardSourceEvent { get; set; }
    
    public MixpanelManager.StoreMethod OpenStoreMethod { get; set; }

    /// <summary>
    /// Reported as a string in BattleDeckEdit and BattleEnd. TrackEndGame resets it to false after
    /// reporting it, so each battle starts from false.
    /// </summary>
    public bool AutoFilledBeforeBattle { get; set; }

    /// <summary>
    /// Null from TrackStartGame until TrackEndGame. While it is null, TrackBattleLog sends an empty
    /// Battle_Result.
    /// </summary>
    private BattleResult? _lastBattleResult;

    public static bool Initialized
    {
      // The null check comes first, so reading this property before the component exists returns
      // false instead of throwing.
      get { return Instance != null && Instance.isActiveAndEnabled && Instance._initialized; }
    }

    public static long LastSessionStart
    {
      get
      {
        // The value is stored as a string of DateTime ticks because PlayerPrefs has no long
        // setter. A missing or unparsable value gives 0.
        long result = 0;
        long.TryParse(PlayerPrefs.GetString("MixpanelManager.LastSessionStart", "0"), out result);
        return result;
      }
      set { PlayerPrefs.SetString("MixpanelManager.LastSessionStart", value.ToString()); }
    }

    public static string LatestSession
    {
      // When nothing is stored yet, the literal text "null" is returned, not a null reference.
      get { return PlayerPrefs.GetString("MixpanelManager.LatestSession", "null"); }
      set { PlayerPrefs.SetString("MixpanelManager.LatestSession", value); }
    }

    public static int TotalSpent
    {
      get { return PlayerPrefs.GetInt("TotalSpent", 0); }
      set { PlayerPrefs.SetInt("TotalSpent", value); }
    }

    public static bool PlayerMonetized
    {
      // Stored as bool.ToString(), so only the exact text "True" counts as monetized.
      get { return PlayerPrefs.GetString("PlayerMonetized", bool.FalseString) == bool.TrueString; }
      set { PlayerPrefs.SetString("PlayerMonetized", value.ToString()); }
    }

    public static string LastBattleID
    {
      get { return PlayerPrefs.GetString("LastBattleID", string.Empty); }
      set { PlayerPrefs.SetString("LastBattleID", value); }
    }

    public static string iOSPushNotificationsToken
    {
      get { return PlayerPrefs.GetString("iOSPushNotificationsToken", string.Empty); }
      set { PlayerPrefs.SetString("iOSPushNotificationsToken", value); }
    }

    /// <summary>
    /// Both counters are kept in PlayerPrefs and maintained only by UpdateLapsedDays.
    /// TrackLapsedDays copies them to Mixpanel.
    /// </summary>
    public static int ContinuousDayCounter { get { return PlayerPrefs.GetInt("MixpanelManager.ContinuousDayCounter", 0); } set { PlayerPrefs.SetInt("MixpanelManager.ContinuousDayCounter", value); } } 
    public static int LapsedDays { get { return PlayerPrefs.GetInt("MixpanelManager.LapsedDays", 0); } set { PlayerPrefs.SetInt("MixpanelManager.LapsedDays", value); } }

    /// <summary>
    /// Runs once per component lifetime. It initializes the bridge, identifies the user when a
    /// profile identifier exists, starts a session and then zeroes the per-session counters.
    /// </summary>
    private void Initialize()
    {
      if (_initialized)
        return;

      // The flag must be set before TrackSessionStart below, because that call reaches TrackEvent
      // and would otherwise enter Initialize again.
      _initialized = true;
      OpenStoreMethod = StoreMethod.TopBar;

      MixpanelBridge.Init();
      var identifier = ApplicationContextProxy.UserProfile.Identifier;

      if (!string.IsNullOrEmpty(identifier))
        MixpanelBridge.IdentifyUser(identifier);

      // The session start is tracked before the counters are zeroed. Both happen at first use, so
      // no purchase can be counted in between.
      TrackSessionStart();
      _purchasePerSession = 0;
      _iapPerSession = 0;
    }

    /// <summary>
    /// Launch path for a returning player. It refreshes all super properties and marks the launch
    /// as not first. The App_Start event itself is sent only from AppLinkCallback, after the
    /// Facebook SDK is ready.
    /// </summary>
    public void TrackLaunch()
    {
      if (!_initialized)
        Initialize();

      SetupSuperProperties();
      _firstLaunch = false;
      // When the SDK is not yet initialized, the app-link request waits in the init callback.
      // Otherwise it is made at once.
      if (!FB.IsInitialized)
        FB.Init(() =>
        {
          FB.GetAppLink(AppLinkCallback);
        });
      else
        FB.GetAppLink(AppLinkCallback);
    }

    /// <summary>
    /// Same flow as TrackLaunch, but it also seeds the default people properties and marks the
    /// launch as first, so App_Start reports 1st_launch as true.
    /// </summary>
    public void TrackFirstLaunch()
    {
      if (!_initialized)
        Initialize();

      SetupSuperProperties();
      // Seeds the people profile after SetupSuperProperties has written the current balances and
      // names, so the generic defaults, such as $name "User", overwrite those values.
      SetupDefaultPlayerValues();
      _firstLaunch = true;
      if (!FB.IsInitialized)
        FB.Init(() =>
        {
          FB.GetAppLink(AppLinkCallback);
        });
      else
        FB.GetAppLink(AppLinkCallback);
    }

    /// <summary>
    /// Builds and sends App_Start once the Facebook app link is known. The event goes to Mixpanel
    /// straight through the bridge rather than through TrackEvent, so it is not logged to
    /// Crashlytics. It is also copied to AppsFlyer and Facebook.
    /// </summary>
    private void AppLinkCallback(IAppLinkResult result)
    {
      var appLaunchEvent = new MixpanelEvent(MixpanelEvents.App_Start.ToString());
      // A target URL containing "referral=" marks the launch as coming from a Facebook invite. A
      // null, empty or other URL counts as a springboard launch.
      if (!string.IsNullOrEmpty(result.TargetUrl) && result.TargetUrl.Contains("referral="))
        appLaunchEvent.AddProperty("applaunch_from", "fb_invite");
      else
        appLaunchEvent.AddProperty("applaunch_from", "springboard");

      appLaunchEvent.AddProperty("1st_launch", _firstLaunch);

      MixpanelBridge.TrackEvent(appLaunchEvent);
      SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent(appLaunchEvent.Name, appLaunchEvent.PropertiesDict);
      TrackFBEvent(appLaunchEvent);
    }

    /// <summary>
    /// The single path for ordinary events. It initializes lazily, sends the event to Mixpanel and
    /// records it in the Crashlytics log.
    /// </summary>
    private void TrackEvent(MixpanelEvent mpEvent)
    {
      if (!_initialized)
        Initialize();

      MixpanelBridge.TrackEvent(mpEvent);
      CrashlyticsManager.Instance.LogTrackMixpanelEvent(mpEvent);
    }

    /// <summary>
    /// Sets the Mixpanel people $name. SetupSuperProperties later overwrites it with the profile's
    /// username.
    /// </summary>
    public void SetUserName(string name)
    {
      MixpanelBridge.SetValue("$name", name);
    }

    /// <summary>
    /// Records the discarded account both on the event and as a people property, so the profile
    /// keeps the id after the event.
    /// </summary>
    public void TrackAccountRevert(string discardedAccountId)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.AccountRevert.ToString());
      mpEvent.AddProperty("discardedAccountId", discardedAccountId);
      MixpanelBridge.SetValue("discardedAccountId", discardedAccountId);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Event encounters use their data name. Other encounters use the plane name plus a three-digit
    /// index, so the encounter at index 4 of plane "PlaneA" becomes "PlaneA_Encounter_004".
    /// </summary>
    private string CreateBattleId(Encounter encounter)
    {
      string battleID;
      if (encounter.IsPartOfAnEvent)
        battleID = encounter.Data.Name;
      else
      {
        // IndexOf returns -1 for an encounter missing from the plane list, and -1 formatted with
        // "000" gives "-001".
        var encounterIndex = encounter.Plane.GetEncounters().IndexOf(encounter);
        battleID = encounter.Plane.Name + "_Encounter_" + encounterIndex.ToString("000");
      }

      return battleID;
    }

    /// <summary>
    /// Opens battle tracking. It resets the per-turn timing and the last result, then reports the
    /// battle type, both deck powers, the quick-battle classification and the battle id. It also
    /// persists the id and sets it on the people profile.
    /// </summary>
    public void TrackStartGame(Encounter encounter, Planeswalker playerPlaneswalker, List<Card> playerCards, Planeswalker opponent, List<Card> opponentCards)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.BattleStart.ToString());

      // These resets must come first so that TrackEndGame sums only turns reported during this
      // battle, and TrackBattleLog cannot report a result from an earlier battle.
      m_lPlayerTurnDurations.Clear();
      m_lCpuTurnDurations.Clear();
      m_fLastTurnTimer = Time.unscaledTime;
      _lastBattleResult = null;
      var battleType = encounter.IsPvP ? BattleType.PVP : encounter.IsPartOfAnEvent ? BattleType.Event : BattleType.Story;
      // Power is computed by the planeswalker from the rarity counts of the deck. Each
      // GetCardCountByRarity call walks the whole list once, giving five passes per side.
      var playerPower = playerPlaneswalker.Power(GetCardCountByRarity(playerCards, Rarity.Common),
        GetCardCountByRarity(playerCards, Rarity.Uncommon),
        GetCardCountByRarity(playerCards, Rarity.Rare),
        GetCardCountByRarity(playerCards, Rarity.Mythic),
        GetCardCountByRarity(playerCards, Rarity.Masterpiece));
      var opponentPower = opponent.Power(GetCardCountByRarity(opponentCards, Rarity.Common),
        GetCardCountByRarity(opponentCards, Rarity.Uncommon),
        GetCardCountByRarity(opponentCards, Rarity.Rare),
        GetCardCountByRarity(opponentCards, Rarity.Mythic),
        GetCardCountByRarity(opponentCards, Rarity.Masterpiece));

      // The default stays "Not_PvP" for non-PvP battles and for PvP battles that have no game
      // event or leaderboard.
      string quickBattleType = "Not_PvP";

      // For PvP with a live room, the current leaderboard's tracker is used. For an expired room,
      // the next leaderboard's tracker is used. When the needed tracker is missing,
      // "PVP_NoColorFound" is sent.
      if (encounter.IsPvP && encounter.GameEvent != null && encounter.GameEvent.LeaderboardData != null)
      {
        if (!encounter.GameEvent.IsRoomExpired && encounter.GameEvent.LeaderboardData != null && encounter.GameEvent.LeaderboardData.MixpanelTracker != null)
        {
          quickBattleType = encounter.GameEvent.LeaderboardData.MixpanelTracker;
        }
        else if (encounter.GameEvent.IsRoomExpired && encounter.GameEvent.GetNextLeaderboard != null && encounter.GameEvent.GetNextLeaderboard.MixpanelTracker != null)
        {
          quickBattleType = encounter.GameEvent.GetNextLeaderboard.MixpanelTracker;
        }
        else
        {
          quickBattleType = "PVP_NoColorFound";
        }
      }

      string eventMixpanelTracker = string.Empty;

      // Event_ID stays empty unless the encounter belongs to a game event that has a tracker name.
      if (encounter.IsPartOfAnEvent && encounter.GameEvent != null && encounter.GameEvent.MixpanelTracker != null)
        eventMixpanelTracker = encounter.GameEvent.MixpanelTracker;

      var battleID = CreateBattleId(encounter);

      mpEvent.AddProperty("Event_ID", eventMixpanelTracker);
      mpEvent.AddProperty("Battle_Type", battleType);
      mpEvent.AddProperty("Planeswalker_ID", playerPlaneswalker.Name);
      mpEvent.AddProperty("Planeswalker_HP", playerPlaneswalker.PredictedCurrentHp);
      mpEvent.AddProperty("Deck_Power_Player", playerPower);
      mpEvent.AddProperty("Deck_Power_AI", opponentPower);
      mpEvent.AddProperty("Quick_Battle_Type", quickBattleType);
      mpEvent.AddProperty("Battle_ID", battleID);
      // The id is persisted so that super properties and the Crashlytics player data can report
      // the last battle even after a restart.
      LastBattleID = battleID;
      MixpanelBridge.SetValue("Battle_ID", battleID);

      TrackEvent(mpEvent);

      // Answers receives a level-start event keyed by the same battle id, with the raw property
      // dictionary.
      Answers.LogLevelStart(battleID, mpEvent.PropertiesDictRaw);
    }

    public void TrackBattleDeckEdit(Deck deck)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.BattleDeckEdit.ToString());

      mpEvent.AddProperty("Deck_Slot_ID", GetDeckID(deck));
      // Customized_Deck is true for a deck without a source that is not a theme deck. For a copy
      // of another deck, it is true when the source is not a theme deck or the copy was changed.
      // An unchanged copy of a theme deck, or a theme deck itself, reports false.
      mpEvent.AddProperty("Customized_Deck", (!deck.DeckHasSource && !deck.IsThemeDeck) || (deck.DeckHasSource && (!deck.SourceDeck.IsThemeDeck || deck.GetModifiedFromSource())));
      mpEvent.AddProperty("Autofill_Deck", AutoFilledBeforeBattle.ToString());
      mpEvent.AddProperty("Deck", GetPlayerDeck(deck.Cards));

      TrackEvent(mpEvent);
    }

    public void TrackEventRanking(GameEvent gameEvent)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.TrackRanking.ToString());
      mpEvent.AddProperty("Ranking", gameEvent.Rank);
      mpEvent.AddProperty("Ribons_Rewarded", gameEvent.Score);
      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Sends the battle log with the same type, event and id rules as BattleStart. Battle_Result
    /// comes from the last TrackEndGame call, so it is empty if the log is opened before the battle
    /// has ended.
    /// </summary>
    public void TrackBattleLog(Encounter encounter)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.BattleLog.ToString());

      var battleType = encounter.IsPvP ? BattleType.PVP : encounter.IsPartOfAnEvent ? BattleType.Event : BattleType.Story;

      string eventMixpanelTracker = string.Empty;

      if (encounter.IsPartOfAnEvent && encounter.GameEvent != null && encounter.GameEvent.MixpanelTracker != null)
        eventMixpanelTracker = encounter.GameEvent.MixpanelTracker;

      mpEvent.AddProperty("Event_ID", eventMixpanelTracker);
      mpEvent.AddProperty("Battle_Type", battleType);

      var battleID = CreateBattleId(encounter);

      mpEvent.AddProperty("Battle_ID", battleID);
      // Nullable enum: HasValue is false between TrackStartGame and TrackEndGame.
      mpEvent.AddProperty("Battle_Result", _lastBattleResult.HasValue ? _lastBattleResult.Value.ToString() : string.Empty);
      TrackEvent(mpEvent);
    }

    /// <summary>
    /// existingColors holds mana letters such as "BRG", where U stands for Blue. Each new color
    /// whose letter is absent sends one ObjectiveComplete for the current encounter. For example,
    /// existing "BR" with new [Black, Green] sends only Green. Colors outside these five are never
    /// tracked.
    /// </summary>
    public void TrackColorChallengeWithColor(string existingColors, List<ManaColor> newColors)
    {
      // A null string becomes empty so the Contains checks below do not throw. A null input then
      // makes every listed color count as new.
      if (string.IsNullOrEmpty(existingColors))
        existingColors = string.Empty;

      for (int i = 0; i < newColors.Count; i++)
      { 
        //Check if the new color exists in our existing string.
        //If it does not, track the event with the new color

        if ((newColors[i] == ManaColor.Black && !existingColors.Contains("B")) ||
          (newColors[i] == ManaColor.Red && !existingColors.Contains("R")) ||
          (newColors[i] == ManaColor.Green && !existingColors.Contains("G")) ||
          (newColors[i] == ManaColor.White && !existingColors.Contains("W")) ||
          (newColors[i] == ManaColor.Blue && !existingColors.Contains("U"))){

          // Passes a null objective so that TrackCompleteObjective builds the id
          // "objective_colorChallenge_<Color>".
          MixpanelManager.Instance.TrackCompleteObjective(ApplicationContextProxy.Encounter, null, newColors[i].ToString());
        }
      }
    }

    /// <summary>
    /// Sends ObjectiveComplete with an id made from the objective's position among the encounter's
    /// objectives, or from the color challenge name. It also refreshes the persisted and
    /// people-profile battle id.
    /// </summary>
    public void TrackCompleteObjective(Encounter encounter, EncounterObjective objective, string colorChallenge)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.ObjectiveComplete.ToString());

      // A regular objective at index 2 gives "objective_2". A null objective or a WinWithPWColors
      // objective gives "objective_colorChallenge_" followed by colorChallenge.
      if ((objective != null) && (objective.ObjectiveType != ObjectiveType.WinWithPWColors))
        mpEvent.AddProperty("Objective_ID", string.Format("objective_{0}", encounter.GetObjectives().IndexOf(objective)));
      else
        mpEvent.AddProperty("Objective_ID", string.Format("objective_colorChallenge_{0}", colorChallenge));

      string eventMixpanelTracker = string.Empty;

      if (encounter.IsPartOfAnEvent && encounter.GameEvent != null && encounter.GameEvent.MixpanelTracker != null)
        eventMixpanelTracker = encounter.GameEvent.MixpanelTracker;

      mpEvent.AddProperty("Event_ID", eventMixpanelTracker);
      var battleID = CreateBattleId(encounter);
      // The assignment sets the persisted LastBattleID and passes the same value on as the people
      // property.
      MixpanelBridge.SetValue("Battle_ID", LastBattleID = battleID);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Closes battle tracking. It stores the result for TrackBattleLog, reports powers, duration,
    /// rewards, and the player and opponent planeswalkers and decks, then resets the per-battle
    /// timing state and the autofill flag. The event goes to Mixpanel, AppsFlyer, Facebook and an
    /// Answers level-end.
    /// </summary>
    public void TrackEndGame(BattleResult battleResult, Planeswalker playerPlaneswalker, List<Card> playerCards, Planeswalker opponent, List<Card> opponentCards, int turnCount, EncounterResult result, int extraMatch, int manaGained, Encounter encounter, int fetchCount)
    {
      _lastBattleResult = battleResult;
      var mpEvent = new MixpanelEvent(MixpanelEvents.BattleEnd.ToString());

      BattleType battleType = encounter.IsPvP ? BattleType.PVP : encounter.IsPartOfAnEvent ? BattleType.Event : BattleType.Story;
      float playerPower = playerPlaneswalker.Power(GetCardCountByRarity(playerCards, Rarity.Common),
        GetCardCountByRarity(playerCards, Rarity.Uncommon),
        GetCardCountByRarity(playerCards, Rarity.Rare),
        GetCardCountByRarity(playerCards, Rarity.Mythic),
        GetCardCountByRarity(playerCards, Rarity.Masterpiece));
      float opponentPower = opponent.Power(GetCardCountByRarity(opponentCards, Rarity.Common),
        GetCardCountByRarity(opponentCards, Rarity.Uncommon),
        GetCardCountByRarity(opponentCards, Rarity.Rare),
        GetCardCountByRarity(opponentCards, Rarity.Mythic),
        GetCardCountByRarity(opponentCards, Rarity.Masterpiece));

      mpEvent.AddProperty("Deck_Power_Player", playerPower);
      mpEvent.AddProperty("Deck_Power_AI", opponentPower);
      mpEvent.AddProperty("Battle_Result", battleResult);
      mpEvent.AddProperty("Planeswalker_HP", playerPlaneswalker.CurrentHp);
      // Duration is the sum of all reported turn lengths plus the time since the last turn marker.
      // For example, player turns 20 and 30, a CPU turn of 10 and 5.4 seconds since the last turn
      // give 65.
      double duration = 0;

      for (int i = 0; i < m_lPlayerTurnDurations.Count; i++)
      {
        duration += m_lPlayerTurnDurations[i];
      }

      for (int i = 0; i < m_lCpuTurnDurations.Count; i++)
      {
        duration += m_lCpuTurnDurations[i];
      }

      // Convert.ToInt32 on a float rounds to the nearest integer, and exact halves go to the even
      // integer.
      int last_turn_time = Convert.ToInt32(Time.unscaledTime - m_fLastTurnTimer);
      duration += last_turn_time;

      m_lPlayerTurnDurations.Clear();
      m_lCpuTurnDurations.Clear();

      m_fLastTurnTimer = 0;

      mpEvent.AddProperty("Duration_Time", duration);
      mpEvent.AddProperty("Duration_Turns", turnCount);
      // A null EncounterResult reports zero for all four earned amounts instead of throwing.
      mpEvent.AddProperty("Earned_XP", result == null ? 0 : result.ExperienceEarned);
      mpEvent.AddProperty("Earned_Soft", result == null ? 0 : result.SoftCurrencyEarned);
      mpEvent.AddProperty("Earned_Hard", result == null ? 0 : result.HardCurrencyEarned);
      mpEvent.AddProperty("Earned_Jewel", result == null ? 0 : result.EliteCurrencyEarned);
      mpEvent.AddProperty("Extra_match_earned", extraMatch);
      mpEvent.AddProperty("Mana_Gain", manaGained);
      mpEvent.AddProperty("Battle_Type", battleType);

      string eventMixpanelTracker = string.Empty;

      if (encounter.IsPartOfAnEvent && encounter.GameEvent != null && encounter.GameEvent.MixpanelTracker != null)
        eventMixpanelTracker = encounter.GameEvent.MixpanelTracker;

      mpEvent.AddProperty("Event_ID", eventMixpanelTracker);
      var battleID = CreateBattleId(encounter);
      LastBattleID = battleID;
      MixpanelBridge.SetValue("Battle_ID", battleID);
      mpEvent.AddProperty("Planeswalker_ID", playerPlaneswalker.Name);
      mpEvent.AddProperty("Planeswalker_Level", playerPlaneswalker.Level);
      mpEvent.AddProperty("Planeswalker_Color", GetPlaneswalkerColor(playerPlaneswalker.Data.Mana));

      mpEvent.AddProperty("Deck", GetPlayerDeck(playerCards));

      string opponentPlaneswalkerName = opponent.Data.Name;

      // Outside PvP, the opponent name, level, color and deck come from the encounter's configured
      // opponent when one is set. In PvP they always come from the in-battle opponent.
      if (encounter.OpponentPlaneswalker != null && !encounter.IsPvP)
        opponentPlaneswalkerName = encounter.OpponentPlaneswalker.Name;

      mpEvent.AddProperty("Opponent_Planeswalker_ID", opponentPlaneswalkerName);

      int opponentLevel = opponent.Level;
      // Outside PvP, the reported opponent level is always the encounter level.
      if (!encounter.IsPvP)
        opponentLevel = encounter.Level;

      mpEvent.AddProperty("Opponent_Planeswalker_Level", opponentLevel);

      ManaData manaData = opponent.Data.Mana;

      // The color falls back to the in-battle opponent's mana when the configured opponent or its
      // data is missing.
      if (encounter.OpponentPlaneswalker != null  && encounter.OpponentPlaneswalker.Data != null && !encounter.IsPvP)
        manaData = encounter.OpponentPlaneswalker.Data.Mana;

      mpEvent.AddProperty("Opponent_Planeswalker_Color", GetPlaneswalkerColor(manaData));

      // The configured opponent deck reports every card in its static list, while the fallback
      // reports the cards passed in for the opponent.
      if (encounter.OpponentDeck != null && !encounter.IsPvP)
        mpEvent.AddProperty("Opponent_Deck", GetPlayerDeck(encounter.OpponentDeck.Cards.ToArray()));
      else
        mpEvent.AddProperty("Opponent_Deck", GetPlayerDeck(opponentCards));

      mpEvent.AddProperty("Fetched_Cards", fetchCount);

      string deckIDString = GetDeckID(encounter.SelectedDeck);

      mpEvent.AddProperty("Deck_Slot_ID", deckIDString);

      Deck deck = encounter.SelectedDeck;
      mpEvent.AddProperty("Customized_Deck", (!deck.DeckHasSource && !deck.IsThemeDeck) || (deck.DeckHasSource && (!deck.SourceDeck.IsThemeDeck || deck.GetModifiedFromSource())));
      mpEvent.AddProperty("Autofill_Deck", AutoFilledBeforeBattle.ToString());

      // Reset after both BattleDeckEdit and BattleEnd have reported the flag, so the next battle
      // starts from false.
      AutoFilledBeforeBattle = false;

      // Called before TrackEvent so that refreshed balances and ids, when the cooldown allows a
      // refresh, are registered by the time this event is sent.
      UpdateSuperProperties();

      TrackEvent(mpEvent);

      SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent(mpEvent.Name, mpEvent.PropertiesDict);
      TrackFBEvent(mpEvent);

      Answers.LogLevelEnd(battleID, null, null, mpEvent.PropertiesDictRaw);
    }

    /// <summary>
    /// Counts the cards with the given rarity in one pass. An empty list gives 0.
    /// </summary>
    private int GetCardCountByRarity(List<Card> cards, Rarity rarity)
    {
      int result = 0;

      foreach (Card currentCard in cards)
      {
        if (currentCard.Data.Rarity == rarity)
          result++;
      }

      return result;
    }

    /// <summary>
    /// Builds a space-separated list in the fixed order Black, Blue, Green, Red, White, including
    /// only flags that equal 1. For example, Blue=1 and Red=1 give "Blue Red", and no flags give
    /// "Colorless".
    /// </summary>
    private string GetPlaneswalkerColor(ManaData mana)
    {
      string result = string.Empty;

      if (mana.Black == 1)
        result += "Black";

      if (mana.Blue == 1)
        result += string.IsNullOrEmpty(result) ? "Blue" : " Blue";

      if (mana.Green == 1)
        result += string.IsNullOrEmpty(result) ? "Green" : " Green";

      if (mana.Red == 1)
        result += string.IsNullOrEmpty(result) ? "Red" : " Red";

      if (mana.White == 1)
        result += string.IsNullOrEmpty(result) ? "White" : " White";

      return string.IsNullOrEmpty(result) ? "Colorless" : result;
    }

    /// <summary>
    /// Looks up each static card id in the card database and appends the localization key of its
    /// title, separated by "|". Ids with no card are skipped.
    /// </summary>
    private string GetPlayerDeck(List<string> cards)
    {
      string cardList = string.Empty;

      for (int i = 0; i < cards.Count; i++)
      {
        var card = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(cards[i]);

        if (card != null)
        {
          CardData data = card.GetComponent<CardData>();

          cardList += DescriptionGenerator.GenerateLocKey(data.Title);

          if (i < cards.Count - 1)
            cardList += "|";
        }
      }

      return cardList;
    }

    /// <summary>
    /// Joins the localization keys of the cards' titles with "|". Three cards give "k1|k2|k3", and
    /// an empty list gives an empty string.
    /// </summary>
    private string GetPlayerDeck(List<Card> cards)
    {
      string cardList = string.Empty;

      for (int i = 0; i < cards.Count; i++)
      {
        cardList += DescriptionGenerator.GenerateLocKey(cards[i].Data.Title);

        if (i < cards.Count - 1)
          cardList += "|";
      }

      return cardList;
    }

    /// <summary>
    /// Same joining as above, except each entry is used directly as the title passed to
    /// GenerateLocKey.
    /// </summary>
    private string GetPlayerDeck(string[] cards)
    {
      string cardList = string.Empty;

      for (int i = 0; i < cards.Length; i++)
      {
        cardList += DescriptionGenerator.GenerateLocKey(cards[i]);

        if (i < cards.Length - 1)
          cardList += "|";
      }

      return cardList;
    }

    /// <summary>
    /// Labels a deck by its 1-based slot on its planeswalker: "Custom_DeckN" when its id is in the
    /// custom list, else "Theme_DeckN" from the theme list, else "Event_Deck". A deck without a
    /// planeswalker gives an empty string. For example, an id at theme index 1 gives "Theme_Deck2".
    /// </summary>
    private string GetDeckID(Deck deck)
    {
      // A copy is labelled by the deck it came from, because only source ids appear in the
      // planeswalker's slot lists.
      if (deck.DeckHasSource)
        deck = deck.SourceDeck;

      Planeswalker planeswalker = deck.GetPlaneswalker();
      if (planeswalker != null)
      {
        for (int i = 0; i < planeswalker.Data.CustomDecks.Count; i++)
        {
          if (planeswalker.Data.CustomDecks[i] == deck.Id)
            return string.Format("Custom_Deck{0}", i + 1);
        }

        for (int i = 0; i < planeswalker.Data.ThemeDecks.Count; i++)
        {
          if (planeswalker.Data.ThemeDecks[i] == deck.Id)
            return string.Format("Theme_Deck{0}", i + 1);
        }

        // Reached when the deck has a planeswalker but its id is in neither list. Custom slots are
        // checked before theme slots.
        return "Event_Deck";
      }
      return string.Empty;
    }

    /// <summary>
    /// Sends one OpenBooster event with rarity counts taken from cards, then one LootCard event for
    /// each entry in boosterCards. Each LootCard uses the same item name as its Gacha_Name.
    /// </summary>
    public void TrackOpenBooster(Product product, List<Card> cards, List<BoosterCard> boosterCards)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.OpenBooster.ToString());
      // An empty tracker name falls back to the product name, so Item_ID is never left blank
      // because of a missing tracker.
      string item = product.MixpanelTracker;
      if (string.IsNullOrEmpty(item))
      {
        item = product.Name;
      }
      mpEvent.AddProperty("Item_ID", item);
      mpEvent.AddProperty("Common_#", GetCardCountByRarity(cards, Rarity.Common));
      mpEvent.AddProperty("Uncommon_#", GetCardCountByRarity(cards, Rarity.Uncommon));
      mpEvent.AddProperty("Rare_#", GetCardCountByRarity(cards, Rarity.Rare));
      mpEvent.AddProperty("Mythic_#", GetCardCountByRarity(cards, Rarity.Mythic));
      mpEvent.AddProperty("Masterpiece_#", GetCardCountByRarity(cards, Rarity.Masterpiece));

      TrackEvent(mpEvent);

      // Loot events are sent after the booster event. The new-card flag comes from each
      // BoosterCard, not from the player's collection.
      foreach (var boosterCard in boosterCards)
      {
        TrackLootCardEvent(boosterCard.Card, item, boosterCard.IsNewCard);
      }
    }

    /// <summary>
    /// LootCard for a single collection card. Gacha_Name is fixed to "Unique Card", and Card_IsNew
    /// is the opposite of Owned at the moment of the call.
    /// </summary>
    public void TrackLootCardEvent(CollectionCard card)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.LootCard.ToString());

      mpEvent.AddProperty("Card_ID", card.Entity.Name);
      mpEvent.AddProperty("Card_Rarity", card.Data.Rarity.ToString());
      mpEvent.AddProperty("Gacha_Name", "Unique Card");
      mpEvent.AddProperty("Card_IsNew", !card.Owned);

      string deckSlotString = string.Empty;
      string themeDeckIdString = string.Empty;

      // Searches the player's own decks for the first theme deck that contains the card. Without a
      // collection, or with no match, both deck fields are sent empty.
      if (ApplicationContextProxy.UserProfile.HasCollection)
      {
        List<Deck> decks = ApplicationContextProxy.UserProfile.Collection.Decks;

        for (int i = 0; i < decks.Count; i++)
        {
          Deck deck = decks[i];

          if (deck.IsThemeDeck)
          {
            if (deck.Cards.Contains(card.Entity.Id))
            {
              deckSlotString = GetDeckID(deck);
              themeDeckIdString = deck.DefaultName;
              break;
            }
          }
        }
      }

      mpEvent.AddProperty("Deck_Slot_ID", deckSlotString);
      mpEvent.AddProperty("Theme_Deck_ID", themeDeckIdString);
      TrackEvent(mpEvent);
    }

    /// <summary>
    /// LootCard for a card from a source such as a booster. Deck fields are found by searching the
    /// theme decks of every playable planeswalker in static data, not the player's collection.
    /// </summary>
    public void TrackLootCardEvent(Card card, string source, bool bIsNew)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.LootCard.ToString());

      mpEvent.AddProperty("Card_ID", card.Data.Title);
      mpEvent.AddProperty("Card_Rarity", card.Data.Rarity.ToString());
      mpEvent.AddProperty("Gacha_Name", source);
      mpEvent.AddProperty("Card_IsNew", bIsNew);

      string deckSlotString = string.Empty;
      string themeDeckIdString = string.Empty;
      string deckPlanwalkerIdString = string.Empty;
      bool planeswalkerOwned = false;

      //Look for this shit into Planeswalker
      var planeswalkerDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>();
      var planeswalkerIds = planeswalkerDatabase.GetPlayablePlaneswalkers();

      // The break below leaves only the inner loop, so a later planeswalker with a matching theme
      // deck overwrites the values found for an earlier one.
      foreach (var planeswalkerId in planeswalkerIds)
      {
        var planeswalkerData = planeswalkerId.GetComponent<PlaneswalkerData>();

        for (int i = 0; i < planeswalkerData.ThemeDecks.Count; i++)
        {
          var entity = ApplicationContextProxy.StaticDatabaseLocator.Get<IDeckDatabase>().GetDeck(planeswalkerData.ThemeDecks[i]);

          DeckData deck = entity.GetComponent<DeckData>();

          if (deck.Cards.Contains(card.StaticID))
          {
            deckSlotString = string.Format("Theme_Deck{0}", i + 1);
            themeDeckIdString = deck.DefaultName;
            deckPlanwalkerIdString = planeswalkerData.Name;
            planeswalkerOwned = ApplicationContextProxy.UserProfile.Collection.HasPlaneswalkerWithStaticId(planeswalkerId.Id);
            break;
          }
        }
      }


      mpEvent.AddProperty("Deck_Slot_ID", deckSlotString);
      mpEvent.AddProperty("Theme_Deck_ID", themeDeckIdString);
      mpEvent.AddProperty("Planeswalker_ID", deckPlanwalkerIdString);
      // Planeswalker_Owned is a bool only when a matching planeswalker was found. Otherwise it is
      // an empty string.
      if (!string.IsNullOrEmpty(deckPlanwalkerIdString))
        mpEvent.AddProperty("Planeswalker_Owned", planeswalkerOwned);
      else
        mpEvent.AddProperty("Planeswalker_Owned", string.Empty);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Maps the current presentation state name to a readable screen name. States with tabs find
    /// their scene component through FindObjectOfType and read the selected tab. An unlisted state,
    /// a missing component or an unknown tab leaves the previous value in place.
    /// </summary>
    private void UpdateScreenLocation()
    {
      string currentStateName = ApplicationContextProxy.PresentationHostComponent.Presentation.GetCurrentStateName();

      switch (currentStateName)
      {
        case "PlaneswalkerDeckState":
          _currentScreenLocation = "Planeswalkers";
          break;
        case "ActivityLogState":
          _currentScreenLocation = "Activity Hub";
          break;
        case "EventState":
          // Tab 0 resolves to "Events" and tab 1 to "Event Nodes".
          EventTransitionController eventTransitionController = GameObject.FindObjectOfType<EventTransitionController>();
          if (eventTransitionController != null)
          {
            if (eventTransitionController.GetTab() == 0)
              _currentScreenLocation = "Events";
            else if (eventTransitionController.GetTab() == 1)
              _currentScreenLocation = "Event Nodes";
            else if (eventTransitionController.GetTab() == 0)
              _currentScreenLocation = "Event Pre-Fight";
          }
          break;
        case "UpgradeVaultState":
          UpgradeVaultContext upgradeContext = GameObject.FindObjectOfType<UpgradeVaultContext>();
          if (upgradeContext != null && upgradeContext.TabView.GetSelectedTab() == 0)
            _currentScreenLocation = "Vault Boosters";
          else if (upgradeContext != null && upgradeContext.TabView.GetSelectedTab() == 1)
            _currentScreenLocation = "Vault Planeswalkers";
          else if (upgradeContext != null && upgradeContext.TabView.GetSelectedTab() == 2)
            _currentScreenLocation = "Vault Promotions";
          break;
        case "StoryModeState":
          StoryModeContext storyMode = GameObject.FindObjectOfType<StoryModeContext>();
          if (storyMode != null && storyMode.TabView.GetSelectedTab() == 0)
            _currentScreenLocation = "Story";
          else if (storyMode != null && storyMode.TabView.GetSelectedTab() == 1)
            _currentScreenLocation = "Quick Battle";
          else if (storyMode != null && storyMode.TabView.GetSelectedTab() == 2)
            _currentScreenLocation = "Events";
          break;
        case "SettingsState":
          _currentScreenLocation = "Settings";
          break;
        case "InventoryState":
          _currentScreenLocation = "Inventory";
          break;
        case "GuildsState":
          _currentScreenLocation = "Coalitions";
          break;
        case "DeckEditState":
          _currentScreenLocation = "Cards";
          break;
        case "PlayerProfileState":
          _currentScreenLocation = "Profile";
          break;
      }
    }

    /// <summary>
    /// Refreshes the screen location so that Open_Store_Location names the screen the store was
    /// opened from, along with the current OpenStoreMethod.
    /// </summary>
    public void TrackOpenStoreIAP()
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.ShopIAP.ToString());
      // The refresh must come before the property is read. Otherwise a stale screen from an
      // earlier refresh would be reported.
      UpdateScreenLocation();
      mpEvent.AddProperty("Open_Store_Location", _currentScreenLocation);
      mpEvent.AddProperty("Open_Store_Method", OpenStoreMethod.ToString());

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Tracks an IAP attempt. The pack id is the last dot-separated part of the store id, so
    /// "a.b.pack_small" gives "pack_small". On success it also updates the people profile, the
    /// revenue and the persisted monetized flag.
    /// </summary>
    public void TrackPurchaseIAP(string id, int currencyAwarded, bool isPurchased, double revenue)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.PurchaseIAP.ToString());

      // An id without dots yields a one-element array, so the whole id becomes the pack id.
      var products = id.Split('.');
      float realPrice = (float)revenue;
      // Casting a double too large for float gives infinity, so infinities are clamped to float's
      // finite limits before being reported and rounded.
      if (float.IsPositiveInfinity(realPrice))
      {
        realPrice = float.MaxValue;
      }
      else if (float.IsNegativeInfinity(realPrice))
      {
        realPrice = float.MinValue;
      }

      UpdateScreenLocation();
      mpEvent.AddProperty("Purchase_Pack_ID", products[products.Length - 1]);
      mpEvent.AddProperty("IAP_Result", isPurchased);
      mpEvent.AddProperty("Last_Game_Mode", LastGameMode);
      mpEvent.AddProperty("Purchase_IAP_from", _currentScreenLocation);

      if (isPurchased)
      {
        // Read before PlayerMonetized is set to true below, so only the first successful purchase
        // on this device reports true.
        mpEvent.AddProperty("1st_time_Purchase", !PlayerMonetized);
        mpEvent.AddProperty("Currency_awarded", currencyAwarded);
        mpEvent.AddProperty("IAP_pack_Cost", realPrice);
        mpEvent.AddProperty("IAP_Count_Session", _iapPerSession += 1);
        MixpanelBridge.SetValue("Player_Monetized", bool.TrueString);
        MixpanelBridge.SetValue("Last_Purchase_Date", string.Format("{0} {1}", NetworkTime.UtcTime().ToLongDateString(), NetworkTime.UtcTime().ToLongTimeString()));
        MixpanelBridge.IncrementValue("IAP_Count_Lifetime", 1);
        MixpanelBridge.TrackRevenue(revenue);

        PlayerMonetized = true;
      }

      // Adds the rounded price on every call, so 4.99 adds 5. The purchased flag does not gate
      // this step.
      TotalSpent += Mathf.RoundToInt(realPrice);

      UpdateSuperProperties();
      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Same id parsing and price clamping as TrackPurchaseIAP. Award amounts and cost are added
    /// only for a completed purchase, and TotalSpent is not changed.
    /// </summary>
    public void TrackPurchaseCustomPack(string id, bool isPurchased, int softAwarded, int hardAwarded, int eliteAwarded, double revenue)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.SpecialPack.ToString());

      var products = id.Split('.');
      float realPrice = (float)revenue;
      if (float.IsPositiveInfinity(realPrice))
      {
        realPrice = float.MaxValue;
      }
      else if (float.IsNegativeInfinity(realPrice))
      {
        realPrice = float.MinValue;
      }

      mpEvent.AddProperty("Special_Pack_ID", products[products.Length - 1]);
      mpEvent.AddProperty("Special_Pack_Purchase_Result", isPurchased);

      if (isPurchased)
      {
        mpEvent.AddProperty("Soft_awarded", softAwarded);
        mpEvent.AddProperty("Hard_awarded", hardAwarded);
        mpEvent.AddProperty("Jewel_awarded", eliteAwarded);
        mpEvent.AddProperty("IAP_pack_Cost", realPrice);
      }

      UpdateSuperProperties();

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Tracks a planeswalker bought with in-game currency and copies the event to AppsFlyer and
    /// Facebook. It then counts the planeswalkers owned to send milestone events.
    /// </summary>
    public void TrackPurchasePlaneswalker(string ID, int cost)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.PurchasePlaneswalker.ToString());

      mpEvent.AddProperty("Planeswalker_ID", ID);
      mpEvent.AddProperty("Currency_Cost", cost);

      UpdateSuperProperties();

      TrackEvent(mpEvent);

      SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent(mpEvent.Name, mpEvent.PropertiesDict);
      TrackFBEvent(mpEvent);

      // The milestone events are sent again on every purchase while the owned count is at or above
      // a threshold. With six or more owned, both PW_Owned_3 and PW_Owned_6 are sent.
      var collectionPw = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(false, false, false, true);
      var iPwOwnCount = collectionPw.Count;

      if (iPwOwnCount >= 3)
      {
        SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent("PW_Owned_3", string.Empty);
        TrackFBEvent("PW_Owned_3");
      }
      if (iPwOwnCount >= 6){
        SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent("PW_Owned_6", string.Empty);
        TrackFBEvent("PW_Owned_6");
      }
    }

    /// <summary>
    /// Reports a claimed daily reward. #_Days is the 1-based index of the reward entity, and only
    /// the first reward in its list is examined.
    /// </summary>
    public void TrackDailyReward(Entity dailyRewardEntity)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.DailyReward.ToString());

      DailyRewardsData dailyReward = dailyRewardEntity.GetComponent<DailyRewardsData>();
      RewardsData rewards = dailyRewardEntity.GetComponent<RewardsData>();

      // An index of 0 gives #_Days 1.
      mpEvent.AddProperty("#_Days", dailyReward.Index + 1);
      RewardData reward = rewards.Rewards[0];

      string rewardID = string.Empty;
      int soft = 0;
      int hard = 0;
      int jewel = 0;
	    int basic = 0;
      // Card and planeswalker rewards set Reward_ID to the looked-up name. A currency reward fills
      // only its own amount field, leaving the others at 0. For example, CurrencyHard with amount
      // 50 gives Hard 50 and Soft, Jewel and Basic 0.
      switch (reward.RewardType)
      {
        case RewardType.UniqueCard:
          rewardID = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(reward.ProductId).Name;
          mpEvent.AddProperty("Reward_ID", rewardID);
          break;
        case RewardType.Planeswalker:
          rewardID = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(reward.ProductId).Name;
          mpEvent.AddProperty("Reward_ID", rewardID);
          break;
        case RewardType.CurrencySoft:
          soft = reward.Amount;
          break;
        case RewardType.CurrencyHard:
          hard = reward.Amount;
          break;
        case RewardType.CurrencyElite:
          jewel = reward.Amount;
          break;
		    case RewardType.CurrencyBasic:
          basic = reward.Amount;
		      break;
      }

      mpEvent.AddProperty("Soft_Currency_Reward", soft);
      mpEvent.AddProperty("Hard_Currency_Reward", hard);
      mpEvent.AddProperty("Jewel_Currency_Reward", jewel);
      mpEvent.AddProperty("Basic_Currency_Reward", basic);
      mpEvent.AddProperty("Reward_Type", reward.RewardType.ToString());

      UpdateSuperProperties();

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Tracks an item bought with in-game currency. It flags the first spend of each currency on
    /// this device, counts items per session and over the lifetime, and reports Vault as the source
    /// when none is given.
    /// </summary>
    public void TrackPurchaseProduct(string item, int softCost, int hardCost, int eliteCost, int basicCost, string source = null)
    {
      if (item == null)
        item = "No MixpanelTracker name";

      var mpEvent = new MixpanelEvent(MixpanelEvents.PurchaseProduct.ToString());

      // The PlayerPrefs key is written on the first positive cost, so the flag is true exactly
      // once per currency. A zero cost neither reports true nor uses up the first time.
      bool firstSoft = !PlayerPrefs.HasKey("firstTimeSoft") && softCost > 0;

      if (firstSoft)
        PlayerPrefs.SetInt("firstTimeSoft", 1);

      bool firstHard = !PlayerPrefs.HasKey("firstTimeHard") && hardCost > 0;

      if (firstHard)
        PlayerPrefs.SetInt("firstTimeHard", 1);

      bool firstJewel = !PlayerPrefs.HasKey("firstTimeJewel") && eliteCost > 0;

      if (firstJewel)
        PlayerPrefs.SetInt("firstTimeJewel", 1);
      
	    bool firstBasic = !PlayerPrefs.HasKey("firstTimeBasic") && basicCost > 0;
	    
      if (firstBasic)
        PlayerPrefs.SetInt("firstTimeBasic", 1);

      mpEvent.AddProperty("Item_ID", item);
      mpEvent.AddProperty("Soft_Currency_Cost", softCost);
      mpEvent.AddProperty("Hard_Currency_Cost", hardCost);
      mpEvent.AddProperty("Jewel_Currency_Cost", eliteCost);
      mpEvent.AddProperty("Basic_Currency_Cost", basicCost);
      mpEvent.AddProperty("Item_Count_Session", _purchasePerSession += 1);
      mpEvent.AddProperty("Last_Game_Mode", LastGameMode);
      mpEvent.AddProperty("1st_time_Spend_Soft", firstSoft);
      mpEvent.AddProperty("1st_time_Spend_Hard", firstHard);
      mpEvent.AddProperty("1st_time_Spend_Jewel", firstJewel);
      mpEvent.AddProperty("1st_time_Spend_Basic", firstBasic);
      // Null and empty sources both report "Vault".
      mpEvent.AddProperty("Source_ID", string.IsNullOrEmpty(source) ? "Vault" : source);

      UpdateSuperProperties();

      TrackEvent(mpEvent);

      MixpanelBridge.IncrementValue("Item_Count_Lifetime", 1);
    }

    /// <summary>
    /// Reports earned currency, tagged with the caller-set reward source and optional event id.
    /// </summary>
    public void TrackEarnCurrency(int softCurrency, int hardCurrency, int eliteCurrency, int basicCurrency)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.EarnCurrency.ToString());

      // The "Unknown" default is written back into the property, so it stays until a caller sets a
      // new source.
      if (string.IsNullOrEmpty(RewardSource))
        RewardSource = "Unknown";

      mpEvent.AddProperty("Source_ID", RewardSource);
      mpEvent.AddProperty("Soft_Currency_Reward", softCurrency);
      mpEvent.AddProperty("Hard_Currency_Reward", hardCurrency);
      mpEvent.AddProperty("Jewel_Currency_Reward", eliteCurrency);
      mpEvent.AddProperty("Basic_Currency_Reward", basicCurrency);

      if (!string.IsNullOrEmpty(RewardSourceEvent))
        mpEvent.AddProperty("Event_ID", RewardSourceEvent);

      UpdateSuperProperties();

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Same source and event tagging as TrackEarnCurrency, without refreshing super properties.
    /// </summary>
    public void TrackBoosterPackReceived(string item)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.BoosterPackReceived.ToString());

      mpEvent.AddProperty("Item_ID", item);

      if (string.IsNullOrEmpty(RewardSource))
        RewardSource = "Unknown";

      mpEvent.AddProperty("Source_ID", RewardSource);

      if (!string.IsNullOrEmpty(RewardSourceEvent))
        mpEvent.AddProperty("Event_ID", RewardSourceEvent);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Reports a deck edit with the planeswalker given by the caller and the deck's slot label from
    /// GetDeckID.
    /// </summary>
    public void TrackDeckEdit(DeckEditAction deckEditAction, string planeswalkerId, int planeswalkerLevel, Deck deck)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.DeckEdit.ToString());

      mpEvent.AddProperty("Deck_Edit_Action", deckEditAction.ToString());
      mpEvent.AddProperty("Planeswalker_ID", planeswalkerId);
      mpEvent.AddProperty("Planeswalker_Level", planeswalkerLevel);
      mpEvent.AddProperty("Deck_Slot_ID", GetDeckID(deck));
      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Reports the count of duplicates removed at each rarity, refreshes super properties, and
    /// copies the event to AppsFlyer and Facebook.
    /// </summary>
    public void TrackConvertDuplicates(int commonRemoved, int uncommonRemoved, int rareRemoved, int mythicRemoved, int masterpieceRemoved, List<CardData> vRemoveCardList)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.ConvertDuplicates.ToString());

      mpEvent.AddProperty("Common_#", commonRemoved);
      mpEvent.AddProperty("Uncommon_#", uncommonRemoved);
      mpEvent.AddProperty("Rare_#", rareRemoved);
      mpEvent.AddProperty("Mythic_#", mythicRemoved);
      mpEvent.AddProperty("Masterpiece_#", masterpieceRemoved);

      UpdateSuperProperties();

      TrackEvent(mpEvent);

      SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent(mpEvent.Name, mpEvent.PropertiesDict);
      TrackFBEvent(mpEvent);
    }

    /// <summary>
    /// Both screen names pass through CleanMenuItemNames, so each must contain "State".
    /// </summary>
    public void TrackNavigateMenu(string navigateTo, string currentScreen, NavigationMethod method)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.NavigateMenu.ToString());

      string navigateCleanName = CleanMenuItemNames(navigateTo);

      string currentScreenCleanName = CleanMenuItemNames(currentScreen);

      mpEvent.AddProperty("Navigate_To", navigateCleanName);
      mpEvent.AddProperty("Current_Screen", currentScreenCleanName);
      mpEvent.AddProperty("Navigation_Method", method);
      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Removes the first "State" and then renames a few screens. For example, "UpgradeVaultState"
    /// becomes "UpgradeVault" and then "Vault", while "SettingsState" becomes "Settings".
    /// </summary>
    private string CleanMenuItemNames(string menuItemName)
    {
      // When "State" is absent, IndexOf returns -1 and Remove throws ArgumentOutOfRangeException,
      // so callers must pass state names.
      int stateCleanUpValue = menuItemName.IndexOf("State");
      string menuItemCleanName = menuItemName.Remove(stateCleanUpValue, 5);

      if (menuItemCleanName == "DeckBuilding")
        menuItemCleanName = "Planeswalker";
      else if (menuItemCleanName == "UpgradeVault")
        menuItemCleanName = "Vault";
      else if (menuItemCleanName == "ActivityLog")
        menuItemCleanName = "ActivityHub";
      else if (menuItemCleanName == "Guilds")
        menuItemCleanName = "Coalitions";

      return menuItemCleanName;
    }

    /// <summary>
    /// Sends FTUE at most once per step id for a profile. The id is added to the profile's
    /// started-tutorial list, which is then saved, so the step is not sent again after a restart.
    /// The debug log runs on every call.
    /// </summary>
    public void TrackTutorialStart(string stepID)
    {
      string tutorialStepId = stepID;
      // Start ids and sub-step ids share this one list.
      bool alreadyTracked = ApplicationContextProxy.UserProfile.Tutorials.AlreadyStartedTutorials.Contains(tutorialStepId);

      Debug.Log(string.Format("[Tutorial Start] {0}", tutorialStepId));

      if (!alreadyTracked)
      {
        var mpEvent = new MixpanelEvent(MixpanelEvents.FTUE.ToString());
        mpEvent.AddProperty("Tutorial_Step_ID", tutorialStepId);
        mpEvent.AddProperty("Failure_#", ApplicationContextProxy.UserProfile.Tutorials.TutorialFailureCount);
        TrackEvent(mpEvent);

        ApplicationContextProxy.UserProfile.Tutorials.AlreadyStartedTutorials.Add(tutorialStepId);
        ApplicationContextProxy.UserProfile.Save();
      }
    }

    /// <summary>
    /// Same once-only rule as TrackTutorialStart, with the combined id "step_substep". For example,
    /// "Intro" and "2" give "Intro_2".
    /// </summary>
    public void TrackTutorialSubStep(string stepID, string subStepID)
    {
      // The combined id is both the dedup key and the value sent to Mixpanel.
      string tutorialStepId = stepID + "_" + subStepID;
      bool alreadyTracked = ApplicationContextProxy.UserProfile.Tutorials.AlreadyStartedTutorials.Contains(tutorialStepId);

      Debug.Log(string.Format("[Tutorial Step] {0}", tutorialStepId));

      if (!alreadyTracked)
      {
        var mpEvent = new MixpanelEvent(MixpanelEvents.FTUESteps.ToString());
        mpEvent.AddProperty("Tutorial_Step_ID_Substep_ID", tutorialStepId);
        TrackEvent(mpEvent);

        ApplicationContextProxy.UserProfile.Tutorials.AlreadyStartedTutorials.Add(tutorialStepId);
        ApplicationContextProxy.UserProfile.Save();
      }
    }

    /// <summary>
    /// Sent on every call with no dedup, to Mixpanel, AppsFlyer and Facebook.
    /// </summary>
    public void TrackFTUEComplete()
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.FTUE_Completed.ToString());
      TrackEvent(mpEvent);
      SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent(mpEvent.Name, string.Empty);
      TrackFBEvent(mpEvent);
    }

    /// <summary>
    /// Refreshes super properties, reports the login type and outcome, updates the Crashlytics key
    /// values, and logs the login to Answers.
    /// </summary>
    public void TrackLogin(string loginType, bool success)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.Login.ToString());

      mpEvent.AddProperty("Login_Type", loginType);
      mpEvent.AddProperty("Login_Complete", success);

      UpdateSuperProperties();

      TrackEvent(mpEvent);

      // GetPlayerData also writes all its values to the debug log on each login.
      CrashlyticsBridge.SetKeyValues(GetPlayerData());

      Answers.LogLogin(loginType, success);
    }

    /// <summary>
    /// Starts a session. It records the start time, updates the people properties for last session,
    /// session count and distinct play days, sends SessionStart, and then updates the lapsed-days
    /// tracking.
    /// </summary>
    public void TrackSessionStart()
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.SessionStart.ToString());

      // Local time is used here and in TrackSessionEnd, so the session length does not depend on
      // network time.
      _sessionTimer = DateTime.Now;
      _sessionStarted = true;

      MixpanelBridge.SetValue("Last_Session_Date", NetworkTime.UtcTime().ToLongDateString() + " " + NetworkTime.UtcTime().ToLongTimeString());
      MixpanelBridge.IncrementValue("Session_Total", 1);

      // The day key is a UTC date string such as "05-03-2024". Comparing the strings counts any
      // different day once per session start.
      string today = NetworkTime.UtcTime().ToString("dd-MM-yyyy");
     
      // On the very first run the default is today, so Player_Days is not increased.
      // SetupDefaultPlayerValues seeds it at 1 on a first launch.
      string lastDayPlayed = PlayerPrefs.GetString("LastDayPlayed", today);
      if (lastDayPlayed != today)
      {
        MixpanelBridge.IncrementValue("Player_Days", 1);
      }

      PlayerPrefs.SetString("LastDayPlayed", today);

      TrackEvent(mpEvent);

      TrackLapsedDays();
    }

    /// <summary>
    /// Updates the lapse counters from the stored last session day and today's UTC date, then sends
    /// them as people properties.
    /// </summary>
    public void TrackLapsedDays()
    {
      UpdateLapsedDays(new DateTime(LastSessionStart), NetworkTime.UtcTime().Date);

      MixpanelBridge.SetValue("Continuous_Days", ContinuousDayCounter);
      MixpanelBridge.SetValue("Lapsed_Days_Dyn", LapsedDays);

      // Lapsed_Days is bucketed to 30, 15, 7 or 0. For example, 10 lapsed days report 7, and 40
      // report 30.
      if (LapsedDays >= 30)
        MixpanelBridge.SetValue("Lapsed_Days", 30);
      else if (LapsedDays >= 15)
        MixpanelBridge.SetValue("Lapsed_Days", 15);
      else if(LapsedDays >= 7)
        MixpanelBridge.SetValue("Lapsed_Days", 7);
      else
        MixpanelBridge.SetValue("Lapsed_Days", 0);
    }

    /// <summary>
    /// A gap of 7 or more days starts a lapse: LapsedDays takes the gap and the streak counter
    /// resets. While a lapse is recorded, each later day closer than that adds one to the counter,
    /// and at 7 both values clear. The start day is stored every time.
    /// </summary>
    public static void UpdateLapsedDays(DateTime stLast, DateTime stToday)
    {
      // stToday is a midnight date and the stored value is an earlier midnight, so the gap is a
      // whole number of days. With no stored value, stLast is DateTime.MinValue and the gap is far
      // over 7.
      double days = (stToday - stLast).TotalDays;

      // For example, a 9-day gap gives LapsedDays 9. Sessions on seven later distinct days then
      // bring the counter to 7 and clear the lapse.
      if (days >= 7)
      {
        ContinuousDayCounter = 0;
        LapsedDays = (int)days;
        ContinuousDayCounter = 0;
      }
      else
      {
        // A same-day session has a gap of 0 and changes nothing.
        if (LapsedDays > 0 && days > 0)  //only LapseDays > 0 if the lapsed days tracker has already started.
        {
            ContinuousDayCounter++;
          if (ContinuousDayCounter >= 7)
          {
            LapsedDays = 0;
            ContinuousDayCounter = 0;
          }
        }
      }

      // Stored in ticks as a long, to be read back by LastSessionStart on the next start.
      LastSessionStart = stToday.Ticks;
    }

    /// <summary>
    /// Ends the session. It sends the length in whole minutes, clears the started flag so pause
    /// callbacks stop acting, and records the end time for crash reports.
    /// </summary>
    public void TrackSessionEnd()
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.SessionEnd.ToString());

      // Mathf.Round sends halves to the even integer: 1.5 minutes report 2, 2.5 report 2, and 3
      // minutes 20 seconds report 3.
      float sessionDuration = Mathf.Round((float)(DateTime.Now - _sessionTimer).TotalMinutes);
      mpEvent.AddProperty("Session_Length", sessionDuration);

      TrackEvent(mpEvent);

      // Cleared after the event is sent, so a later pause cannot send a second SessionEnd before a
      // new start.
      _sessionStarted = false;

      SetLatestSession();
    }

    /// <summary>
    /// Saves the current UTC long date and time as the latest session, which GetPlayerData reports
    /// as Last Session.
    /// </summary>
    private void SetLatestSession()
    {
      string session = NetworkTime.UtcTime().ToLongDateString() + " " + NetworkTime.UtcTime().ToLongTimeString();
      // Commas that the long date format may contain are removed, so the stored text has none.
      session = session.Replace(",", string.Empty);
      LatestSession = session;
    }

    /// <summary>
    /// Records the static data change date as a people property and writes it to the debug log.
    /// </summary>
    public void LoadStateFinish()
    {
      MixpanelBridge.SetValue("Static_Data", UGUIStaticDataVersion.GetStaticDataChangeDate());
      Debug.Log("Static_Data: " + UGUIStaticDataVersion.GetStaticDataChangeDate());
    }

    /// <summary>
    /// Reports a planeswalker level-up and copies the event to AppsFlyer and Facebook, along with a
    /// milestone when the configured maximum level is reached.
    /// </summary>
    public void TrackLevelUp(int level, int levelCost, string planeswalkerId, bool isHighestLevel)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.LevelUp.ToString());

      mpEvent.AddProperty("Planeswalker_Level", level);
      mpEvent.AddProperty("Level_Cost", levelCost);
      mpEvent.AddProperty("Planeswalker_ID", planeswalkerId);

      // Only the player's highest planeswalker overwrites the level and id on the people profile.
      if (isHighestLevel)
      {
        MixpanelBridge.SetValue("Planeswalker_Level", level);
        MixpanelBridge.SetValue("Planeswalker_ID", planeswalkerId);
      }

      // Compared with the "max_level" value from game configuration. The milestone is named
      // "Max_LevelPlaneswalker" on AppsFlyer and "Max_Level_Planeswalkers" on Facebook.
      if (level == ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>().GetConfigurationValue<int>("max_level"))
      {
        SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent("Max_LevelPlaneswalker", string.Empty);
        TrackFBEvent("Max_Level_Planeswalkers");
      }

      UpdateSuperProperties();
      TrackEvent(mpEvent);

      SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent(mpEvent.Name, mpEvent.PropertiesDict);
      TrackFBEvent(mpEvent);
    }

    /// <summary>
    /// Records the rate prompt choice. The rating is sent only for Rate_me and Contact_us.
    /// </summary>
    public void TrackRateMe(RateMeType type, int rating)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.RateMe.ToString());

      mpEvent.AddProperty("Player_Action", type.ToString());

      // A Later choice carries no rating, so its value is left out.
      if (type != RateMeType.Later)
        mpEvent.AddProperty("Rating_Given", rating);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Always sets Guild_ID on the people profile. Only when a join is reported does it increase
    /// Guilds_Joined and send name-only Guild_ID and Guilds_Joined events to AppsFlyer and
    /// Facebook.
    /// </summary>
    public void TrackGuildStatus(int guildId, bool incrementJoined = false)
    {
      MixpanelBridge.SetValue("Guild_ID", guildId);

      // Without this flag, a status refresh only updates the id and counts no join.
      if (incrementJoined)
      {
        MixpanelBridge.IncrementValue("Guilds_Joined", 1);
        SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent("Guild_ID", string.Empty);
        SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent("Guilds_Joined", string.Empty);
        TrackFBEvent("Guild_ID");
        TrackFBEvent("Guilds_Joined");
      }
    }

    public void TrackInboxClick(string messageId, string buttonId)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.InboxClick.ToString());

      mpEvent.AddProperty("Message_ID", messageId);
      mpEvent.AddProperty("Button_ID", buttonId);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Every null argument is sent as an empty string, so all five properties are always present.
    /// </summary>
    public void TrackError(string sErrorType, string sErrorTitle, string sErrorMessage, string sErrorCode, string sErrorAction)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.Error.ToString());

      mpEvent.AddProperty("Error_Type", sErrorType == null ? string.Empty : sErrorType);
      mpEvent.AddProperty("Error_Title", sErrorTitle == null ? string.Empty : sErrorTitle);
      mpEvent.AddProperty("Error_Message", sErrorMessage == null ? string.Empty : sErrorMessage);
      mpEvent.AddProperty("Error_Code", sErrorCode == null ? string.Empty : sErrorCode);
      mpEvent.AddProperty("Error_Action", sErrorAction == null ? string.Empty : sErrorAction);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Reports a health pack use with the remaining balance read from the profile at call time, and
    /// copies the event to AppsFlyer and Facebook.
    /// </summary>
    public void TrackRegeneratePlaneswalker(string planeswalkerId)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.UseHealthPack.ToString());

      mpEvent.AddProperty("Planeswalker_ID", planeswalkerId);
      mpEvent.AddProperty("Health_Pack_Balance", ApplicationContextProxy.UserProfile.PotionsRemaining);
      mpEvent.AddProperty("Last_Game_Mode", LastGameMode);

      TrackEvent(mpEvent);

      SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent(mpEvent.Name, mpEvent.PropertiesDict);
      TrackFBEvent(mpEvent);
    }

    /// <summary>
    /// Reports a health pack bought with hard currency, with the balance read at call time, after
    /// refreshing super properties.
    /// </summary>
    public void TrackBuyPotion(string planeswalkerId, int hardCurrencyCost)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.PurchaseHealthPack.ToString());

      mpEvent.AddProperty("Planeswalker_ID", planeswalkerId);
      mpEvent.AddProperty("Hard_Currency_Cost", hardCurrencyCost);
      mpEvent.AddProperty("Health_Pack_Balance", ApplicationContextProxy.UserProfile.PotionsRemaining);
      mpEvent.AddProperty("Last_Game_Mode", LastGameMode);
      UpdateSuperProperties();

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Reports an invite sent from the given source and copies the event to AppsFlyer and Facebook.
    /// </summary>
    public void TrackSocialInvite(string invitationSource)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.SocialInvite.ToString());

      mpEvent.AddProperty("Invitation_Source", invitationSource);

      TrackEvent(mpEvent);

      SingletonBehaviour<AppsFlyerManager>.Instance.TrackEvent(mpEvent.Name, mpEvent.PropertiesDict);
      TrackFBEvent(mpEvent);
    }

    /// <summary>
    /// The event carries no properties. The referrer ids go only onto the people profile.
    /// </summary>
    public void TrackSocialAcceptInvite(string referrerId, string primaryReferrerId)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.SocialAcceptInvite.ToString());

      // Null or empty ids are skipped, so values already on the profile are not cleared.
      if (!string.IsNullOrEmpty(referrerId))
        MixpanelBridge.SetValue("Ref_ID", referrerId);

      if (!string.IsNullOrEmpty(primaryReferrerId))
        MixpanelBridge.SetValue("Primary_Ref_ID", primaryReferrerId);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Reports a completed referral. Only the Referrer side increases Total_Referrals.
    /// </summary>
    public void TrackSocialCompleteInvitation(ReferralType referralType)
    {
      Debug.Log("SocialCompletion: " + referralType);
      var mpEvent = new MixpanelEvent(MixpanelEvents.SocialCompleteInvitation.ToString());
      mpEvent.AddProperty("Social_Source", referralType.ToString());

      if (referralType == ReferralType.Referrer)
        MixpanelBridge.IncrementValue("Total_Referrals", 1);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Sets the primary referrer on the people profile without sending an event. Empty ids are
    /// ignored.
    /// </summary>
    public void UpdatePrimaryReferrerId(string primaryReferrerId)
    {
      if (!string.IsNullOrEmpty(primaryReferrerId))
        MixpanelBridge.SetValue("Primary_Ref_ID", primaryReferrerId);
    }

    //ThemeDeckComplete
    public void TrackThemeDeckComplete(Deck deck)
    {
      // Reports a completed theme deck with its slot label, default name and owning planeswalker.
      // The deck must have a planeswalker, because its Name is read directly.
      var mpEvent = new MixpanelEvent(MixpanelEvents.ThemeDeckComplete.ToString());
      mpEvent.AddProperty("Deck_Slot_ID", GetDeckID(deck));
      mpEvent.AddProperty("Theme_Deck_ID", deck.DefaultName);
      mpEvent.AddProperty("Planeswalker_ID", deck.GetPlaneswalker().Name);

      TrackEvent(mpEvent);
    }

    //ThemeDeckCollect
    public void TrackThemeDeckCollect(Deck deck)
    {
      // Same properties as ThemeDeckComplete, but it also refreshes super properties before
      // sending.
      var mpEvent = new MixpanelEvent(MixpanelEvents.ThemeDeckCollect.ToString());
      mpEvent.AddProperty("Deck_Slot_ID", GetDeckID(deck));
      mpEvent.AddProperty("Theme_Deck_ID", deck.DefaultName);
      mpEvent.AddProperty("Planeswalker_ID", deck.GetPlaneswalker().Name);

      UpdateSuperProperties();

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Reports a profile visit, with the origin taken from the stored screen location.
    /// </summary>
    public void TrackPlayerProfileVisited()
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.PlayerProfileVisited.ToString());
      // The location is not refreshed here, so Origin is the screen from the most recent
      // UpdateScreenLocation call.
      mpEvent.AddProperty("Origin", _currentScreenLocation);
      Debug.Log("TRACK PLAYER PROFILE VISITED: " + _currentScreenLocation);
      TrackEvent(mpEvent);
    }

    public void TrackAvatarSelected(string sType, string sAvatarKey, string sAvatarID)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.AvatarSelected.ToString());

      mpEvent.AddProperty("type", sType); 
      mpEvent.AddProperty("avatar_key", sAvatarKey);
      mpEvent.AddProperty("static_id", sAvatarID); 
      Debug.Log("TRACK AVATAR SELECTED | TYPE: " + sType + " AVATAR_KEY: " + sAvatarKey+ " - STATIC_ID: " + sAvatarID);

      TrackEvent(mpEvent);
    }

    public void TrackTitleSelected(string sType, string sTitle, string sTitleID)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.TitleSelected.ToString());

      mpEvent.AddProperty("type", sType);
      mpEvent.AddProperty("title_key", sTitle);
      mpEvent.AddProperty("static_id", sTitleID);
      Debug.Log("TRACK TITLE SELECTED | TYPE: " + sType + " - TITLE: " + sTitle + " - STATIC_ID: " + sTitleID);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Reports a player level-up with the kind and id of the current encounter, the whole days
    /// since account creation and the mastery tier of each color.
    /// </summary>
    public void TrackPlayerLevelUp(UserProfile pUserProfile)
    {
      DateTime creationDate = GameUtility.ConvertMilisecondsToDate((long)pUserProfile.CreatedAt);
      
      Encounter encounter = ApplicationContextProxy.Encounter;
      // With no current encounter, the type stays "migration" and the id stays empty.
      string encounter_type = "migration";
      string encounter_id  = string.Empty;
      if (encounter != null){
        encounter_type = encounter.IsPartOfAnEvent ? "event" : "story";
        encounter_id = encounter.Id;
      }

      // The cast drops fractions, so 36 hours since creation give 1. CreatedAt is in milliseconds
      // and is converted by GameUtility.
      int elapsedTime = (int)NetworkTime.UtcTime().Subtract(creationDate).TotalDays;
      string blueTier = GameUtility.ConvertTierIdToString(pUserProfile.GetColorMasteryTierIndex(ManaColor.Blue));
      string redTier = GameUtility.ConvertTierIdToString(pUserProfile.GetColorMasteryTierIndex(ManaColor.Red));
      string greenTier = GameUtility.ConvertTierIdToString(pUserProfile.GetColorMasteryTierIndex(ManaColor.Green));
      string whiteTier = GameUtility.ConvertTierIdToString(pUserProfile.GetColorMasteryTierIndex(ManaColor.White));
      string blackTier = GameUtility.ConvertTierIdToString(pUserProfile.GetColorMasteryTierIndex(ManaColor.Black));

      MixpanelEvent mpEvent = new MixpanelEvent(MixpanelEvents.PlayerLevelUp.ToString());
      mpEvent.AddProperty("encounter_type", encounter_type);
      mpEvent.AddProperty("encounter_id", encounter_id);
      mpEvent.AddProperty("elapsedTime", elapsedTime);
      mpEvent.AddProperty("blue_master_tier", blueTier);
      mpEvent.AddProperty("red_master_tier", redTier);
      mpEvent.AddProperty("green_master_tier", greenTier);
      mpEvent.AddProperty("white_master_tier", whiteTier);
      mpEvent.AddProperty("black_master_tier", blackTier);
      Debug.Log("TRACK LEVEL UP PLAYER:\n Encounter type: " + encounter_type + "\n EncounterID:  " + encounter_id + "\n ElapsedTime:  " + elapsedTime + "\n BlueTier:  " + blueTier + "\n RedTier:  " + redTier + "\n GreenTier:  " + greenTier + "\n WhiteTier:  " + whiteTier + "\n BlackTier: " + blackTier);
      UpdateSuperProperties();
      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Reports a favorite toggle, with the origin taken from the stored screen location without a
    /// refresh.
    /// </summary>
    public void TrackFavoriteDeckUpdated(bool bIsFav)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.FavoriteDeckUpdated.ToString());
      mpEvent.AddProperty("Origin", _currentScreenLocation);
      mpEvent.AddProperty("Favorite", bIsFav);
      Debug.Log("TRACK FAVORITE DECK UPDATED: " + _currentScreenLocation + " - Favorite: " + bIsFav);
      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Refreshes the screen location and then reports navigation to the planeswalker deck screen as
    /// a QuickLink. The destination is cleaned to "PlaneswalkerDeck".
    /// </summary>
    public void TrackFavoriteDeckView()
    {
      
      UpdateScreenLocation();
      // The current state name is cleaned as well, so it must contain "State".
      TrackNavigateMenu("PlaneswalkerDeckState", ApplicationContextProxy.PresentationHostComponent.Presentation.GetCurrentStateName(), NavigationMethod.QuickLink);
    }

    /// <summary>
    /// Copies six filter and cost values from pExtraData into the event.
    /// </summary>
    public void TrackPurchaseCraftedBooster(PurchaseResult result, List<DeckInfo> deckSnaphots, Dictionary<string, object> pExtraData)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.PurchaseCraftedBooster.ToString());

      // The dictionary indexer throws KeyNotFoundException when any of the six keys is missing, so
      // callers must supply all of them.
      mpEvent.AddProperty("Possible_Cards", pExtraData["Possible_Cards"]);
      mpEvent.AddProperty("Curency_Cost", pExtraData["Curency_Cost"]);
      mpEvent.AddProperty("Curency_Type", pExtraData["Curency_Type"]);
      mpEvent.AddProperty("Rarity_Filter", pExtraData["Rarity_Filter"]);
      mpEvent.AddProperty("Color_Filter", pExtraData["Color_Filter"]);
      mpEvent.AddProperty("Format_Filter", pExtraData["Format_Filter"]);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Reports timing statistics for one request type and route: average, minimum and maximum
    /// seconds, and the request count.
    /// </summary>
    public void TrackRequest(string sRequestType, string sRoute, double dAvgSeconds, double dMinSeconds, double dMaxSeconds, int iCount)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.RequestTime.ToString());

      mpEvent.AddProperty("Request_Type", sRequestType);
      mpEvent.AddProperty("Request_Route", sRoute);
      mpEvent.AddProperty("Request_AverageSeconds", dAvgSeconds);
      mpEvent.AddProperty("Request_MinSeconds", dMinSeconds);
      mpEvent.AddProperty("Request_MaxSeconds", dMaxSeconds);
      mpEvent.AddProperty("Request_Count", iCount);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Sends the player's turn length and also keeps it for the battle total in TrackEndGame.
    /// </summary>
    public void TrackPlayerTurnDuration(int iDurationInSeconds)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.PlayerTurnDuration.ToString());

      mpEvent.AddProperty("duration", iDurationInSeconds);

      TrackEvent(mpEvent);

      Debug.Log("TRACK_PLAYER_TURN: " + iDurationInSeconds);

      // Appended so that TrackEndGame can add it to Duration_Time.
      m_lPlayerTurnDurations.Add(iDurationInSeconds);

      // Moves the turn marker, so TrackEndGame times only the turn still open after this report.
      m_fLastTurnTimer = Time.unscaledTime;
    }

    /// <summary>
    /// CPU version of TrackPlayerTurnDuration, with the same accumulation and marker reset.
    /// </summary>
    public void TrackCpuTurnDuration(int iDurationInSeconds)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.CpuTurnDuration.ToString());

      mpEvent.AddProperty("duration", iDurationInSeconds);

      TrackEvent(mpEvent);

      Debug.Log("TRACK_CPU_TURN: " + iDurationInSeconds);

      m_lCpuTurnDurations.Add(iDurationInSeconds);

      m_fLastTurnTimer = Time.unscaledTime;
    }

    /// <summary>
    /// Records the visual aid mode both as an event and as a people property, so the profile keeps
    /// the current mode.
    /// </summary>
    public void TrackVisualCardAidMode(string pMode)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.ChangeVisualCardAid.ToString());

      mpEvent.AddProperty("mode", pMode);
      MixpanelBridge.SetValue("VisualAidMode", pMode);
      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Reports whether push activation is on, along with its token.
    /// </summary>
    public void TrackZendeskPushActivation(bool bEnable, string sToken)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.ZendeskPushActivation.ToString());

      mpEvent.AddProperty("Zendesk_Push_Enable", bEnable);
      mpEvent.AddProperty("Zendesk_Push_Token", sToken);

      TrackEvent(mpEvent);
    }

    public void TrackPlayerAgreementShow()
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.PlayerAgreement_Show.ToString());

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Sets a people property without sending an event.
    /// </summary>
    public void UpdatePlayerAgreementRead()
    {
      MixpanelBridge.SetValue("Player_Agreement_Read", bool.TrueString);
    }

    public void TrackPlayerAgreementAcceptance(bool bAceppted)
    {
      var mpEvent = new MixpanelEvent(MixpanelEvents.PlayerAgreement_Acceptance.ToString());

      mpEvent.AddProperty("Accepted", bAceppted);

      TrackEvent(mpEvent);
    }

    /// <summary>
    /// Full super-property and people-profile setup run on launch. It registers the id,
    /// monetization, spend, balances, session date, last battle and guild. When the player has a
    /// collection, it adds collection statistics, mastery, owned planeswalkers and deck counts. The
    /// advertiser id is set in every case.
    /// </summary>
    private void SetupSuperProperties()
    {
      // Commas are removed from the long date text in the same way as in SetLatestSession.
      string session = NetworkTime.UtcTime().ToLongDateString() + " " + NetworkTime.UtcTime().ToLongTimeString();
      session = session.Replace(",", string.Empty);

      var mpEvent = new MixpanelEvent(MixpanelEvents.SuperProperties.ToString());

      mpEvent.AddProperty("User_Id", ApplicationContextProxy.UserProfile.ProfileId);
      mpEvent.AddProperty("Player_Monetized", PlayerMonetized);
      mpEvent.AddProperty("Total_Spent", TotalSpent);
      mpEvent.AddProperty("Soft_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Soft);
      mpEvent.AddProperty("Hard_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Hard);
      mpEvent.AddProperty("Jewel_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Elite);
      mpEvent.AddProperty("Basic_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Basic);

      MixpanelBridge.SetValue("Soft_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Soft);
      MixpanelBridge.SetValue("Hard_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Hard);
      MixpanelBridge.SetValue("Jewel_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Elite);
      MixpanelBridge.SetValue("Basic_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Basic);

      mpEvent.AddProperty("Last_Session_Date", session);
      mpEvent.AddProperty("Battle_ID", LastBattleID);

      // A player without a guild reports an empty Guild_ID.
      string guildId = ApplicationContextProxy.UserProfile.PlayerGuild != null ? ApplicationContextProxy.UserProfile.PlayerGuild.Id.ToString() : string.Empty;
      mpEvent.AddProperty("Guild_ID", guildId);

      MixpanelBridge.AddSuperProperties(mpEvent);

      string username = ApplicationContextProxy.UserProfile.Username;
      
      // A null or empty username becomes an empty string before it is written as $name.
      if (string.IsNullOrEmpty(username))
      {
        Debug.Log(string.Format("Username: {0}", username));
        username = string.Empty;
      }

      MixpanelBridge.SetValue("$name", username);
      MixpanelBridge.SetValue("User_ID", ApplicationContextProxy.UserProfile.ProfileId);
      MixpanelBridge.SetValue("Device_ID", SystemInfo.deviceUniqueIdentifier);
      MixpanelBridge.SetValue("Device_Language", ApplicationContextProxy.ServiceLocator.Get<InitializeLocalizationService>().GetLocalCode());

      // All the collection-derived values below are skipped when the profile has no collection
      // yet.
      if (ApplicationContextProxy.UserProfile.HasCollection)
      {
        int iMaxLevelPw = ApplicationContextProxy.UserProfile.Collection.GetMaxLevelPlaneswalkerCount();
        MixpanelBridge.SetValue("Max_Level_Planeswalkers_Owned", iMaxLevelPw);

        int mCommonUniqueCards = 0;
        int mUncommonUniqueCards = 0;
        int mRareUniqueCards = 0;
        int mMythicUniqueCards = 0;
        int mMasterpieceUniqueCards = 0;
        int mMasterpieceTotalCards = 0;

        // Fills the six counters by ref: unique cards per rarity, plus the total masterpiece
        // count.
        ApplicationContextProxy.UserProfile.Collection.GetCardsRarityCount(ref mCommonUniqueCards, ref mUncommonUniqueCards,
            ref mRareUniqueCards, ref mMythicUniqueCards, ref mMasterpieceUniqueCards, ref mMasterpieceTotalCards);

        MixpanelBridge.SetValue("Unique_Commons_Owned", mCommonUniqueCards);
        MixpanelBridge.SetValue("Unique_Uncommons_Owned", mUncommonUniqueCards);
        MixpanelBridge.SetValue("Unique_Rares_Owned", mRareUniqueCards);
        MixpanelBridge.SetValue("Unique_Mythics_Owned", mMythicUniqueCards);
        MixpanelBridge.SetValue("Unique_Masterpieces_Owned", mMasterpieceUniqueCards);
        MixpanelBridge.SetValue("Total_Masterpieces", mMasterpieceTotalCards);

        MixpanelBridge.SetValue("Color_Mastery_Red", ApplicationContextProxy.UserProfile.ColorMasteryRed);
        MixpanelBridge.SetValue("Color_Mastery_Green", ApplicationContextProxy.UserProfile.ColorMasteryGreen);
        MixpanelBridge.SetValue("Color_Mastery_Blue", ApplicationContextProxy.UserProfile.ColorMasteryBlue);
        MixpanelBridge.SetValue("Color_Mastery_Black", ApplicationContextProxy.UserProfile.ColorMasteryBlack);
        MixpanelBridge.SetValue("Color_Mastery_White", ApplicationContextProxy.UserProfile.ColorMasteryWhite);

        var collectionPw = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(false, false, false, true);
        var iPwOwnCount = collectionPw.Count;
        MixpanelBridge.SetValue("Total_PW_Owned", iPwOwnCount);
        string sPWOwned = string.Empty;
        // Each owned planeswalker gets a "<Name>_Owned" people property set to True and is added
        // to a "|"-terminated list. For example, A and B give "A|B|".
        for(int i = 0; i < collectionPw.Count; ++i)
        {
          string id = collectionPw[i].Name + "_Owned";
          sPWOwned += collectionPw[i].Name + "|";
          MixpanelBridge.SetValue(id, bool.TrueString);
        }

        MixpanelBridge.SetValue("planeswalkers_owned", sPWOwned);
        mpEvent.AddProperty("planeswalkers_owned", sPWOwned);

        MixpanelBridge.SetValue("IsProdPlayer", BuildInfo.AppBuildIsRelease.ToString());
        mpEvent.AddProperty("IsProdPlayer", BuildInfo.AppBuildIsRelease.ToString());


        List<Deck> decks = ApplicationContextProxy.UserProfile.Collection.Decks;

        int iThemeDeckCompleted = 0;
        int iCustomDeckOwned = 0;
        // Only owned decks are counted. Theme decks count only when completed, while every owned
        // non-theme deck counts as custom.
        for (int i = 0; i < decks.Count; ++i)
        {
          if (decks[i].Owned)
          {
            if (decks[i].IsThemeDeck)
            {
              if (decks[i].IsCompleted)
                ++iThemeDeckCompleted;
            }
            else
            {
              ++iCustomDeckOwned;
            }
          }
        }

        MixpanelBridge.SetValue("Total_Custom_Deck", iCustomDeckOwned);
        MixpanelBridge.SetValue("Total_Theme_Deck_Complete", iThemeDeckCompleted);

      }

      // Set outside the collection check, so it is written even before a collection exists.
      MixpanelBridge.SetValue("Android AAID", MixpanelBridge.GetAdvertiserID());
    }

    /// <summary>
    /// Throttles UpdateSuperProperties with a 10-second real-time cooldown that is created on first
    /// use. It returns true while the cooldown reports running. Otherwise it calls Reset and
    /// returns false.
    /// </summary>
    private bool IsUpdateSuperPropertiesInCooldown()
    {
      bool bIsInCooldown = false;

      if (m_pUpdateSuperPropertiesCooldown == null)
      {
        m_pUpdateSuperPropertiesCooldown = new RealTimeCooldown(10.0f);	// 10 seconds cooldown
      }

      // The check and the Reset happen in the same call, so the caller that receives false is the
      // one that proceeds.
      if (m_pUpdateSuperPropertiesCooldown.IsInCooldown())
      {
        // Cooldown running
        bIsInCooldown = true;
      }
      else
      {
        m_pUpdateSuperPropertiesCooldown.Reset();

        bIsInCooldown = false;
      }

      return bIsInCooldown;
    }

    /// <summary>
    /// Lighter refresh than SetupSuperProperties. It covers balances, level, segments, VIP state,
    /// last battle, spend, guild and owned planeswalkers. Calls before the profile is initialized,
    /// or during the cooldown, return at once and are dropped, not deferred.
    /// </summary>
    private void UpdateSuperProperties()
    {
      if (!ApplicationContextProxy.UserProfile.Initialized)
        return;

      // Do not update if in cooldown
      if (IsUpdateSuperPropertiesInCooldown())
      {
        return;
      }

      // Built only after both guards pass, so throttled calls do no work.
      var mpEvent = new MixpanelEvent(MixpanelEvents.SuperProperties.ToString());

      mpEvent.AddProperty("Player_Monetized", PlayerMonetized);
      mpEvent.AddProperty("Soft_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Soft);
      mpEvent.AddProperty("Hard_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Hard);
      mpEvent.AddProperty("Jewel_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Elite);
      mpEvent.AddProperty("Basic_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Basic);

      MixpanelBridge.SetValue("Soft_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Soft);
      MixpanelBridge.SetValue("Hard_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Hard);
      MixpanelBridge.SetValue("Jewel_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Elite);
      MixpanelBridge.SetValue("Basic_Currency_Balance", ApplicationContextProxy.UserProfile.Currency.Basic);

      MixpanelBridge.SetValue("PlayerLevel", ApplicationContextProxy.UserProfile.GetLevel());
      MixpanelBridge.SetValue("Segments", ApplicationContextProxy.UserProfile.GetPlayerSegmentTagsString());

      MixpanelBridge.SetValue("IsVip", ApplicationContextProxy.UserProfile.Vip.IsActive().ToString());
      VipPlan vipPlan = ApplicationContextProxy.UserProfile.Vip.GetVipPlan();
      int tier = ApplicationContextProxy.UserProfile.Vip.GetTier();
      // When there is no VIP plan, VipPlan is reported as "None".
      string plan = vipPlan != null ? vipPlan.GetVipType().ToString() : "None";
      MixpanelBridge.SetValue("VipPlan", plan);
      MixpanelBridge.SetValue("VipTier", tier);

      mpEvent.AddProperty("Battle_ID", LastBattleID);
      mpEvent.AddProperty("Total_Spent", TotalSpent);
      mpEvent.AddProperty("User_Id", ApplicationContextProxy.UserProfile.ProfileId);


      string guildId = ApplicationContextProxy.UserProfile.PlayerGuild != null ? ApplicationContextProxy.UserProfile.PlayerGuild.Id.ToString() : string.Empty;
      mpEvent.AddProperty("Guild_ID", guildId);

      // Uses the same planeswalker query flags and list format as SetupSuperProperties, so both
      // write matching values.
      var collectionPw = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(false, false, false, true);
      var iPwOwnCount = collectionPw.Count;
      MixpanelBridge.SetValue("Total_PW_Owned", iPwOwnCount);
      string sPWOwned = string.Empty;
      for (int i = 0; i < collectionPw.Count; ++i)
      {
        string id = collectionPw[i].Name + "_Owned";
        sPWOwned += collectionPw[i].Name + "|";
        MixpanelBridge.SetValue(id, bool.TrueString);
      }

      MixpanelBridge.SetValue("planeswalkers_owned", sPWOwned);
      mpEvent.AddProperty("planeswalkers_owned", sPWOwned);

      // Registers the refreshed super properties after the people properties above have been set.
      MixpanelBridge.AddSuperProperties(mpEvent);
    }

    /// <summary>
    /// Seeds the people profile on a first launch: zero lifetime counters, not monetized, a "Never"
    /// purchase date, the current UTC install and session time, one play day and a starting
    /// planeswalker.
    /// </summary>
    private void SetupDefaultPlayerValues()
    {
      MixpanelBridge.SetValue("$name", "User");
      MixpanelBridge.SetValue("Session_Total", 0);
      MixpanelBridge.SetValue("Item_Count_Lifetime", 0);
      MixpanelBridge.SetValue("IAP_Count_Lifetime", 0);
      MixpanelBridge.SetValue("Total_Spent", 0);
      MixpanelBridge.SetValue("Player_Monetized", bool.FalseString);
      MixpanelBridge.SetValue("Last_Purchase_Date", "Never");
      MixpanelBridge.SetValue("Battle_ID", string.Empty);
      MixpanelBridge.SetValue("Last_Session_Date", NetworkTime.UtcTime().ToLongDateString() + " " + NetworkTime.UtcTime().ToLongTimeString());
      MixpanelBridge.SetValue("Install_Date", NetworkTime.UtcTime().ToLongDateString() + " " + NetworkTime.UtcTime().ToLongTimeString());
      MixpanelBridge.SetValue("Player_Days", 1);
      //Planeswalker details
      MixpanelBridge.SetValue("Planeswalker_Level", 1);
      MixpanelBridge.SetValue("Planeswalker_ID", "Nissa_Sage_Animist_title");
    }

    /// <summary>
    /// Unity pause callback. A pause ends the session and flushes queued events before the app is
    /// suspended. A resume starts a new session, which also reruns the lapsed-days update. It does
    /// nothing after quit or when no session is running.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
      // _quitting keeps the pause that may follow a quit from sending a second SessionEnd.
      if (_sessionStarted && !_quitting)
      {
        // Flush follows TrackSessionEnd so that the SessionEnd event is in the queue when it is
        // sent.
        if (pause)
        {
          TrackSessionEnd();
          MixpanelBridge.Flush();
        }
        else
        {
          TrackSessionStart();
        }
      }
    }

    /// <summary>
    /// Ends the session and flushes only once, and only if tracking was initialized.
    /// </summary>
    public void OnApplicationQuit()
    {
      if (!_initialized || _quitting)
        return;

      // Set before the session ends so that pause callbacks arriving during or after quit are
      // ignored.
      _quitting = true;
      TrackSessionEnd();

      MixpanelBridge.Flush();
    }

    /// <summary>
    /// Sends an event to Facebook. When the SDK is not initialized, the send waits in the init
    /// callback.
    /// </summary>
    void TrackFBEvent(MixpanelEvent eventobject)
    {
      if (!FB.IsInitialized)
        FB.Init(() =>
        {
          SendFBEvent(eventobject);
        });
      else
        SendFBEvent(eventobject);
    }

    /// <summary>
    /// Copies the raw properties into a new dictionary, changing key names so that Facebook accepts
    /// them, and logs the event under its Mixpanel name with no value to sum.
    /// </summary>
    void SendFBEvent(MixpanelEvent eventobject)
    {
      var props = eventobject.PropertiesDictRaw;
      // A '#' in a key becomes "nb", so "Common_#" is sent as "Common_nb". Keys that collide after
      // replacement keep the later value.
      var facebookProps = new Dictionary<string, object>();
      foreach (var property in props)
      {
        //"#" is not supported by facebook analytics
        string key = property.Key.Replace("#", "nb");
        facebookProps[key] = property.Value;
      }

      FB.LogAppEvent(eventobject.Name, null, facebookProps);
    }

    /// <summary>
    /// Name-only form of TrackFBEvent, used for milestone events that have no properties.
    /// </summary>
    void TrackFBEvent(string eventName)
    {
      if (!FB.IsInitialized)
        FB.Init(() =>
        {
          SendFBEvent(eventName);
        });
      else
        SendFBEvent(eventName);
    }

    /// <summary>
    /// Logs the event name alone, with no value or parameters.
    /// </summary>
    void SendFBEvent(string eventName)
    {
      FB.LogAppEvent(eventName);
    }

    /// <summary>
    /// Builds a string map of build, version, account, VIP, spend and guild details, writes it to
    /// the debug log and returns it. TrackLogin passes it to Crashlytics as key values.
    /// </summary>
    public Dictionary<string, string> GetPlayerData()
    {
      var playerData = new Dictionary<string, string>();
      playerData.Add("Client Version", string.Format("{0}.{1}", BuildInfo.AppVersionId, BuildInfo.AppBuildId));
      playerData.Add("Env Id", string.Format("{0}", BuildInfo.AppEnvId));
      playerData.Add("Data Version", ApplicationContextProxy.VersionModel.LatestDataVersion);
      playerData.Add("Server Version", ApplicationContextProxy.VersionModel.LatestServerVersion);
      playerData.Add("User Type", ApplicationContextProxy.UserProfile.HasFacebook ? "Facebook" : "Guest");
      playerData.Add("Profile Id", ApplicationContextProxy.UserProfile.ProfileId);
      playerData.Add("Identifier", ApplicationContextProxy.UserProfile.Identifier);
      // Current Planeswalker is added only when one is set, so the key may be missing.
      if (ApplicationContextProxy.UserProfile.CurrentPlaneswalker != null)
        playerData.Add("Current Planeswalker", ApplicationContextProxy.UserProfile.CurrentPlaneswalker.Name);
      
      playerData.Add("Player Level", ApplicationContextProxy.UserProfile.GetLevel().ToString());

      playerData.Add("Segments", ApplicationContextProxy.UserProfile.GetPlayerSegmentTagsString());

      playerData.Add("Is Player VIP", ApplicationContextProxy.UserProfile.Vip.IsActive().ToString());
      VipPlan vipPlan = ApplicationContextProxy.UserProfile.Vip.GetVipPlan();
      int tier = ApplicationContextProxy.UserProfile.Vip.GetTier();
      string vipPlanType = vipPlan != null ? vipPlan.GetVipType().ToString() : string.Empty;

      playerData.Add("VIP Plan", vipPlanType);
      playerData.Add("VIP Tier", tier.ToString());
      playerData.Add("Last Battle ID", LastBattleID);
      playerData.Add("Last Session", LatestSession);
      playerData.Add("Total Spent", TotalSpent.ToString());
      playerData.Add("Player Monetized", PlayerMonetized.ToString());
      playerData.Add("Tester", ApplicationContextProxy.UserProfile.Tester.ToString());
      playerData.Add("Monetized", PlayerMonetized.ToString());
      playerData.Add("Cheater", ApplicationContextProxy.UserProfile.IsCheater.ToString());

      // The guild entry reads, for example, "Name" (id 12) with 5 members, with the name in
      // quotes. It is absent for players without a guild.
      if (ApplicationContextProxy.UserProfile.PlayerGuild != null)
        playerData.Add("Guild", string.Format("\"{0}\" (id {1}) with {2} members", ApplicationContextProxy.UserProfile.PlayerGuild.Name, ApplicationContextProxy.UserProfile.PlayerGuild.Id, ApplicationContextProxy.UserProfile.PlayerGuild.Members.Count));

      // Each entry is appended on its own line as " - Key: [Value]" for the debug log.
      var debugMessage = @"Meta Map values:";

      foreach (var t in playerData)
      {
        debugMessage = string.Format("{0}\n - {1}: [{2}]", debugMessage, t.Key, t.Value);
      }

      Debug.Log(debugMessage);


      return playerData;
    }



  }
}
