/*
 * Holds game-wide tuning numbers, feature switches, lookup lists, texture reference sizes and
 * string keys in one static class. Most fields are plain public static, not readonly or const, so
 * code can reassign them at run time, as the manastyle command does with kAutoCast and
 * kUseManaPool, and every later reader sees the change. The static readonly lists are single
 * shared instances whose contents can still be modified, while DefaultRarities, DefaultSeries and
 * kSimulationColors build a new object on every read. Static field initializers run once, in
 * textual order, and derived values such as kGridSize depend on that order.
 */
using System.Collections.Generic;
using UnityEngine;

using PRIDEREN.Data;
using PRIDEREN.Model;
using Newtonsoft.Json;

namespace PRIDEREN
{
    public static class Constants
    {
        /// <summary>
        /// The match thresholds rise from 3 to 4 to 5. With a grid 7 cells wide, one row holds at
        /// most 7 cells, so every threshold fits within a single row.
        /// </summary>
        public static int kMinMatchCount = 3;
        public static int kDestroyRowMatchCount = 4;
        public static int kBonusMatchCount = 5;
        public static int kGridWidth = 7;
        public static int kGridHeight = 7;
        /// <summary>
        /// Computed once when the class initializes: 7 * 7 = 49. Reassigning kGridWidth or
        /// kGridHeight later leaves this at 49, and moving this line above them would make it read
        /// both as 0.
        /// </summary>
        public static int kGridSize = kGridWidth * kGridHeight;
        public static int kMinHandSize = 2;
        public static int kMaxHandSize = 6;
        public static int kMaxCreatures = 3;
        public static int kMaxSupports = 3;
        public static int kMaxCardsInDeck = 10;
        public static int kMaxCardCopiesInDeck = 1;
        public static int kSwapsPerTurn = 1;
        public static int kLandsPerTurn = 1;
        public static int kBonusSwapsGain = 1;
        public static int kBonusLandsGain = 0;
        public static int kBonusDrawGain = 0;
        public static int kUncontrolledAbilityActivationCooldown = 1;
        public static int kStartingHealth = 30;
        public static int kCardCopies = 4;
        public static int kPlaneswalkerAbilityPoolMax = 30;
        public static int kPlaneswalkerManaGainedPerPlaneswalkerGem = 1;
        public static int kPlaneswalkerManaGainedPerNonPlaneswalkerMatch = 1;
        public static int kPlaneswalkerMaxAbilities = 3;

        public static bool kUseManaColorlessOnly = true;
        /// <summary>
        /// These defaults match the 'fill' style of the manastyle command (auto-cast on, pool off);
        /// the 'pool' style flips both kAutoCast and kUseManaPool.
        /// </summary>
        public static bool kUseManaPool = false;

        public static bool kAutoCast = true;

        public static bool kCreatureStacking = true;
        public static bool kSupportStacking = true;

        public static bool kDisableAnimation = false;

        public static bool kManualCastingEnabled = false;

        public static bool kPerformActionsInParallel = true;

        public static float kUserWaitForInputDraw = 1.0f;
        public static float kUserWaitForInputEnemyCast = 1.5f;
        public static float kUserWaitForInputPlayerCast = 1.0f;


        public static bool kAlwaysShowPotionButton = true;

        public static bool kProgressEncounterBlocking = false;

        public static bool kLimitBlockerRetaliation = false;

        public static int kEnragedMultiplier = 2;
        public static int kSuperchargedMultiplier = 2;

        public static int kArtItemMax = 0;
        public static int kArtItemReap = 0;

        public static int kMaxSagaChapter = 3;

        public static string kHelpshiftEnabledKey = "helpshift_enabled";
        public static string kHelpshiftSiteKey = "helpshift_site";

        public static bool kSimulation = false;
        public static int kSimulationIterations = 200000;
        public static bool kSimulationShowStats = true;
        public static int kSimulationSwapsPerFrame = 20;

        /// <summary>
        /// Builds a fresh ManaData with 1 in each of the five colors on every read, so a caller
        /// that changes the returned object does not alter what the next caller gets.
        /// </summary>
        public static Data.ManaData kSimulationColors
        {
            get
            {
                return new Data.ManaData()
                {
                    Black = 1,
                    Red = 1,
                    Green = 1,
                    Blue = 1,
                    White = 1
                };
            }
        }

        /// <summary>
        /// Returns a new list on each access, in the order Common, Uncommon, Rare, Mythic,
        /// Masterpiece, so a caller can sort or remove entries without affecting anyone else.
        /// </summary>
        public static List<Rarity> DefaultRarities
        {
            get
            {
                return new List<Rarity>()
                {
                    Rarity.Common,
                    Rarity.Uncommon,
                    Rarity.Rare,
                    Rarity.Mythic,
                    Rarity.Masterpiece
                };
            }
        }

        /// <summary>
        /// Also rebuilt on each read. The same 15 series come back in the same fixed order every
        /// time, so code that depends on position sees a stable sequence.
        /// </summary>
        public static List<SeriesType> DefaultSeries
        {
            get
            {
                return new List<SeriesType>()
                {
                    SeriesType.Origins,
                    SeriesType.BFZ,
                    SeriesType.Gatewatch,
                    SeriesType.SOI,
                    SeriesType.EMN,
                    SeriesType.KLD,
                    SeriesType.AER,
                    SeriesType.AKH,
                    SeriesType.HOU,
                    SeriesType.XLN,
                    SeriesType.RIX,
                    SeriesType.DOM,
                    SeriesType.M19,
                    SeriesType.DuelDecks_NissaVsEldrazi,
                    SeriesType.GRN
                };
            }
        }

        /// <summary>
        /// These pool names are static readonly rather than const, so callers read them from this
        /// class at run time instead of having the text copied into them at compile time.
        /// </summary>
        public static readonly string kVFXPoolName = "VFX";
        public static readonly string kGameSceneViewPoolName = "GameSceneView";
        public static readonly string kMenuCardPoolName = "MenuCard";
        public static readonly string kIconsPoolName = "Icons";
        public static readonly string kVaultPoolName = "Vault";
        public static readonly string BoosterOpeningPoolName = "BoosterOpening";

        /// <summary>
        /// A single shared instance: readonly stops the field from being reassigned but not the
        /// list from being modified, so an Add or Remove here changes it for every user. The order
        /// is White, Blue, Black, Red, Green, Planeswalker.
        /// </summary>
        public static readonly List<GemType> kGemTypes = new List<GemType>()
        {
            GemType.White,
            GemType.Blue,
            GemType.Black,
            GemType.Red,
            GemType.Green,
            GemType.Planeswalker
        };

        /// <summary>
        /// Holds ten entries. AllFormatTypes repeats them and inserts Legacy before Origins, so
        /// Origins sits at index 9 here and at index 10 there.
        /// </summary>
        public static readonly List<FormatType> StandardFormatTypes = new List<FormatType>()
        {
            FormatType.Recent,
            FormatType.Standard,
            FormatType.Standard2,
            FormatType.Standard3,
            FormatType.Standard4,
            FormatType.Standard5,
            FormatType.Standard6,
            FormatType.Standard7,
            FormatType.Standard8,
            FormatType.Origins
        };

        public static readonly List<FormatType> AllFormatTypes = new List<FormatType>()
        {
            FormatType.Recent,
            FormatType.Standard,
            FormatType.Standard2,
            FormatType.Standard3,
            FormatType.Standard4,
            FormatType.Standard5,
            FormatType.Standard6,
            FormatType.Standard7,
            FormatType.Standard8,
            FormatType.Legacy,
            FormatType.Origins
        };

        public static readonly List<RewardType> InvisibleRewards = new List<RewardType>()
        {
            RewardType.CardXP,
            RewardType.JoinSegment,
            RewardType.LeaveSegment,
            RewardType.RemovePlaneswalker,
            RewardType.UnlockObjective,
            RewardType.UnlockEncounter
        };

        /// <summary>
        /// Vector2 holds width and then height. The tall variant is half as wide (512 x 1024), and
        /// the double variant doubles each side (2048 x 2048).
        /// </summary>
        public static readonly UnityEngine.Vector2 kTextureSizeReference = new UnityEngine.Vector2(1024, 1024);
        public static readonly UnityEngine.Vector2 kTextureSizeReferenceTall = new UnityEngine.Vector2(512, 1024);
        public static readonly UnityEngine.Vector2 kTextureDoubleSizeReference = new UnityEngine.Vector2(2048, 2048);

        public static readonly UnityEngine.Vector2 kCardInventoryReference = new UnityEngine.Vector2(280, 155);
        public static readonly UnityEngine.Vector2 kCardHandReference = new UnityEngine.Vector2(357, 198);
        public static readonly UnityEngine.Vector2 kCreatureReference = new UnityEngine.Vector2(225, 145);

        public static readonly UnityEngine.Vector2 kPreviewReference = new UnityEngine.Vector2(420, 420);
        /// <summary>
        /// Keeps the 420 height of kPreviewReference but narrows the width to 170.
        /// </summary>
        public static readonly UnityEngine.Vector2 kPreviewReferenceTall = new UnityEngine.Vector2(170, 420);

        public static readonly UnityEngine.Vector2 kPlaneswalkerStoryReference = new UnityEngine.Vector2(500, 400);
        public static readonly UnityEngine.Vector2 kPlaneswalkerDeckReference = new UnityEngine.Vector2(480, 600);
        public static readonly UnityEngine.Vector2 kPlaneswalkerFullscreenReference = new UnityEngine.Vector2(500, 182);

        public static readonly UnityEngine.Vector2 kSlimReference = new UnityEngine.Vector2(500, 60);
        public static readonly UnityEngine.Vector2 kSlimPlaneswalkerReference = new UnityEngine.Vector2(600, 150);

        public static readonly UnityEngine.Vector2 kProfileAvatarGrid = new UnityEngine.Vector2(216, 216);
        public static readonly UnityEngine.Vector2 kProfileAvatarTall = new UnityEngine.Vector2(216, 278);

        public static readonly string kToughnessBudgetId = "Toughness";
        public static readonly string kPowerBudgetId = "Power";

        /// <summary>
        /// The unload distance (400) is twice the load distance (200), which leaves a band between
        /// the two thresholds.
        /// </summary>
        public static readonly int kActivityLogUnloadDistance = 400;
        public static readonly int kActivityLogLoadDistance = 200;

        public static readonly int kDebugStringLength = 16380;

        public static string kLocGeneralLevelKey = "General_Level";
        public static string kLocGeneralHP = "General_HP";
        public static string kLocAbilityNameSuffix = "_name";

        /// <summary>
        /// Color is a struct, so each read copies the value; changing what later readers get
        /// requires reassigning the field itself.
        /// </summary>
        public static Color kNoTargetColor = Color.red;
        public static Color kTargetColor = Color.white;

        public static string kAcitvityLogStoryModeBackgroundTag = "STORY_MODE_BACKGROUND";

        /// <summary>
        /// The fully qualified Java class name of Unity's Android player. As a const, it is fixed
        /// at compile time.
        /// </summary>
        public const string AndroidUnityClass = "com.unity3d.player.UnityPlayer";

        public static readonly string kMusicMenus = "musicMenus";
        public static readonly string kMusicDeck = "musicDeck";
        public static readonly string kMusicGame = "musicGame";

        public static readonly string kBackgroundSubPath = "background/";
        public static readonly string kBoosterIngredientsSubPath = "boosters/";
        public static readonly string kIconsSubPath = "icons/";

        /// <summary>
        /// The same five colors as kGemTypes without Planeswalker, but ordered Black, Blue, Green,
        /// Red, White, so an index into one list does not give the same color in the other.
        /// </summary>
        public static readonly List<ManaColor> kManaColors = new List<ManaColor>()
        {
            ManaColor.Black,
            ManaColor.Blue,
            ManaColor.Green,
            ManaColor.Red,
            ManaColor.White
        };

        public static readonly string kQuickBattleTag = "QuickBattle";
        public static readonly string kTrainingSOIPlaneId = "0bc49c5f-6300-4595-8dfe-15ca1349a39d";

        //config
        public const string kBaseXpKey = "base_xp";
        /// <summary>
        /// These keys are const, so their text is compiled into every caller; code in another
        /// assembly keeps the old string until it is rebuilt.
        /// </summary>
        public const string kBaseModifierKey = "base_modifier";
        public const string kBracketSizeKey = "bracket_size";
        public const string kBracketModifierKey = "bracket_modifier";
        public const string kDefaultCardVisualAidKey = "default_card_visual_aid_type";
        public const string kNewPlayersCardVisualAidKey = "default_card_visual_aid_type_new_players";
        public const string kMaxLevelKey = "max_level";
        public const string kHpRegenInterval = "config_regenerate_interval";
        public const string kPotionRegenInterval = "potion_regenerate_interval";
        public const string kMaxFavoriteDeckSlots = "max_favorite_deck_slots";
        public const string kEmptyDeckSlotId = "empty_deck_slot_id";
        public const string kXpToMasteryCommon = "xp_to_mastery_common";
        public const string kXpToMasteryUncommon = "xp_to_mastery_uncommon";
        public const string kXpToMasteryRare = "xp_to_mastery_rare";
        public const string kXpToMasteryMythic = "xp_to_mastery_mythic";
        public const string kXpToMasteryMasterpiece = "xp_to_mastery_masterpiece";
        public const string kCardMasteryRewardCommon = "card_mastery_reward_common";
        public const string kCardMasteryRewardUncommon = "card_mastery_reward_uncommon";
        public const string kCardMasteryRewardRare = "card_mastery_reward_rare";
        public const string kCardMasteryRewardMythic = "card_mastery_reward_mythic";
        public const string kCardMasteryRewardMasterpiece = "card_mastery_reward_masterpiece";
        public const string kColorMasteryMoreInfoURL = "color_mastery_more_info_url";
        public const string kColorMasteryPlatinumMoreInfoURL = "color_mastery_platinum_more_info_url";
        public const string kInactiveCardSeries = "inactive_card_series";
        public const string kPlaneswalkerVaultAvailableNextDays = "planeswalker_vault_available_next_days";
        public const string kRewardedInviteMaxCount = "rewarded_invite_max_count";
        public const string kRewardedInviteReward = "rewarded_invite_reward";
        public const string kRewardedFacebookReminderMax = "facebook_reminder_max";
        public const string kRateMeWinStreak = "rate_me_win_streak";
        public const string kRateMeVersion = "rate_me_version";
        public const string kRateMeSessionIntervalBetweenPrompt = "rate_me_session_interval";
        public const string kTutorialStoryPlaneId = "tutorial_story_plane_id";
        public const string kTutorialBoosterCategory = "tutorial_booster_category_id";
        public const string kStaticDataVersion = "__staticDataVersion";
        public const string kBattleAscendRequirement = "battle_ascend_requirement";
        public const string kUIGenericCardsInitialMax = "ui_generic_cards_initial_max";
        public const string kProductHiddenDuration = "product_hidden_duration";
        public const string kGuildLeaderInactiveNotifications = "guild_leader_inactive_push_notification";
        /// <summary>
        /// The only non-string entry in this block. It is static readonly, so it cannot be
        /// reassigned after the class initializes.
        /// </summary>
        public static readonly float kGuildChatCheckTimer = 120.0f;
        public const string kPlayerExpRequirement = "player_exp_requirement";
        public const string kUiShowMasteredCards = "ui_show_mastered_cards";
        public const string kPlayerProfileDefaultAvatarId = "player_profile_customization_default_avatar_id";
        public const string kPlayerProfileDefaultTitleId = "player_profile_customization_default_title_id";
        public const string kStaticDataOverrideUpdateInterval = "static_data_override_update_interval";
        public const string kShowFeaturePopup = "show_feature_popup";
        /// <summary>
        /// Composite format pattern: string.Format with one argument fills {0}, so an argument x
        /// gives subscription_cancel_url_x.
        /// </summary>
        public const string kSubscriptionCancelUrl = "subscription_cancel_url_{0}";
        public const string kStoryModeEncounterShortcuts = "story_mode_encounter_shortcuts";
        public const string kProliferateLoyaltyBonusKey = "proliferate_loyalty_bonus";
        public const string kProliferatePowerBonusKey = "proliferate_power_bonus";
        public const string kProliferateToughnessBonusKey = "proliferate_toughness_bonus";
        public const string kProliferateShieldBonusKey = "proliferate_shield_bonus";

        public const string kBeginnerThemeDeckName = "ThemeDeck_GenericEarlyGame_title";
        public const string kExpertThemeDeckName = "ThemeDeck_GenericMidGame_title";
        public const string kMasterThemeDeckName = "ThemeDeck_GenericEndGame_title";
        public const string kCustomDeckName = "Custom_Slot";
        public const string kVIPDeckName = "Subscription_VIPCustomSlot";
        public static readonly string kServerMessageLocMarker = "LOC";

        public const string kSalvageCraftProductId = "024c4e31-d16e-4504-8a56-5ee8a843aee1";

        public const string kVanguardAbilityNameKey = "VanguardAbilityContextKey";
        public const string kUseVanguardAbilityProbabilityKey = "use_vanguard_ability_probability";

        /// <summary>
        /// Custom pattern with a four-digit year, month, day, 24-hour hour and minutes. In .NET
        /// custom formats, '/' and ':' are replaced by the current culture's separators unless the
        /// invariant culture is used.
        /// </summary>
        public const string kVersionDateFormat = "yyyy/MM/dd HH:mm";

        /// <summary>
        /// Plain color names as strings. Nothing in this class links them to the ManaColor or
        /// GemType values above.
        /// </summary>
        public const string kBlack = "Black";
        public const string kBlue = "Blue";
        public const string kRed = "Red";
        public const string kWhite = "White";
        public const string kGreen = "Green";
        public const string kColorless = "Colorless";
        public const string kMulticolor = "Multicolor";

        public const string kCardSeparatorName = ":Separator";

        public const string kVIP = "VIP";

        /// <summary>
        /// Both patterns are identical, so formatting a type and a tier with the same argument
        /// produces the same string.
        /// </summary>
        public const string kVIPSegmentFormatType = "VIP_{0}";
        public const string kVIPSegmentFormatTier = "VIP_{0}";

        //top level card data
        public const string kCardDataVanguardShieldModify = "VanguardShieldModify";

        //card data
        public const string kCardDataColors = "Colors";
    }
}
