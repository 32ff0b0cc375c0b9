/*
 * Builds absolute file-system paths to static game data by joining Application.dataPath with
 * relative locations, once, when the class is first initialized. Most entries point to '.bytes'
 * files in GameData/StaticData, one folder above the data path. Cards,
 * GamePlaneswalkersResourcePath and GameStoryModeResourcePath point to folders instead, and
 * Localization is a bare name rather than a path. Because the fields are static readonly, they
 * keep the data path that was current at initialization.
 */
using System.IO;
using UnityEngine;

namespace PRIDEREN
{
    public static class ResourcePaths
    {
        /// <summary>
        /// Path.Combine only joins text and does not resolve '..'. With a data path of /Game/Assets
        /// on a '/'-separated system, this yields
        /// /Game/Assets/../GameData/StaticData/ActivityLogEntries.bytes, which the file system
        /// reads as /Game/GameData/StaticData/ActivityLogEntries.bytes.
        /// </summary>
        public static readonly string ActivityLogEntries = Path.Combine(Application.dataPath, "../GameData/StaticData/ActivityLogEntries.bytes");
        public static readonly string ActivityLogWidgets = Path.Combine(Application.dataPath, "../GameData/StaticData/ActivityLogWidgets.bytes");
        /// <summary>
        /// Every file entry repeats the same '../GameData/StaticData/' prefix, so moving that
        /// folder means editing each line.
        /// </summary>
        public static readonly string BoosterProducts = Path.Combine(Application.dataPath, "../GameData/StaticData/BoosterProducts.bytes");
        public static readonly string BotParameters = Path.Combine(Application.dataPath, "../GameData/StaticData/BotParameters.bytes");
        public static readonly string BoxProducts = Path.Combine(Application.dataPath, "../GameData/StaticData/BoxProducts.bytes");
        /// <summary>
        /// Unlike its neighbours, this path has no '..' and ends in a slash. It names the
        /// GameData/Cards folder inside the data path, and a file name can be appended to it
        /// without an extra separator.
        /// </summary>
        public static readonly string Cards = Path.Combine(Application.dataPath, "GameData/Cards/");
        public static readonly string CardConversions = Path.Combine(Application.dataPath, "../GameData/StaticData/CardConversions.bytes");
        public static readonly string CardSets = Path.Combine(Application.dataPath, "../GameData/StaticData/CardSets.bytes");
        public static readonly string CardSetGroups = Path.Combine(Application.dataPath, "../GameData/StaticData/CardSetGroups.bytes");
        public static readonly string DailyRewards = Path.Combine(Application.dataPath, "../GameData/StaticData/DailyRewards.bytes");
        public static readonly string Decks = Path.Combine(Application.dataPath, "../GameData/StaticData/Decks.bytes");
        public static readonly string Environments = Path.Combine(Application.dataPath, "../GameData/StaticData/Environments.bytes");
        public static readonly string FutureReleases = Path.Combine(Application.dataPath, "../GameData/StaticData/FutureReleases.bytes");
        public static readonly string GameConfigurations = Path.Combine(Application.dataPath, "../GameData/StaticData/GameConfigurations.bytes");
        public static readonly string GameEvents = Path.Combine(Application.dataPath, "../GameData/StaticData/GameEvents.bytes");
        public static readonly string GiftRewards = Path.Combine(Application.dataPath, "../GameData/StaticData/GiftRewards.bytes");
        public static readonly string GuildIcons = Path.Combine(Application.dataPath, "../GameData/StaticData/GuildIcons.bytes");
        public static readonly string LevelProgression = Path.Combine(Application.dataPath, "../GameData/StaticData/LevelProgression.bytes");
        public static readonly string Planes = Path.Combine(Application.dataPath, "../GameData/StaticData/Planes.bytes");
        public static readonly string Planeswalkers = Path.Combine(Application.dataPath, "../GameData/StaticData/Planeswalkers.bytes");
        public static readonly string ProductCategories = Path.Combine(Application.dataPath, "../GameData/StaticData/ProductCategories.bytes");
        public static readonly string Products = Path.Combine(Application.dataPath, "../GameData/StaticData/Products.bytes");
        public static readonly string Promotions = Path.Combine(Application.dataPath, "../GameData/StaticData/Promotions.bytes");
        public static readonly string Series = Path.Combine(Application.dataPath, "../GameData/StaticData/Series.bytes");
        public static readonly string Simulator = Path.Combine(Application.dataPath, "../GameData/StaticData/Simulator.bytes");
        public static readonly string SplashScreens = Path.Combine(Application.dataPath, "../GameData/StaticData/SplashScreens.bytes");
        public static readonly string Tiers = Path.Combine(Application.dataPath, "../GameData/StaticData/Tiers.bytes");
        public static readonly string StoryMode = Path.Combine(Application.dataPath, "../GameData/StaticData/StoryMode.bytes");
        public static readonly string SalvageEntities = Path.Combine(Application.dataPath, "../GameData/StaticData/SalvageEntities.bytes");
        public static readonly string ProfileCustomizationItem = Path.Combine(Application.dataPath, "../GameData/StaticData/ProfileCustomizationItem.bytes");
        public static readonly string ProfileProgressRewards = Path.Combine(Application.dataPath, "../GameData/StaticData/ProfileProgressRewards.bytes");
        public static readonly string VipPlans = Path.Combine(Application.dataPath, "../GameData/StaticData/VipPlans.bytes");
        public static readonly string VipTiers = Path.Combine(Application.dataPath, "../GameData/StaticData/VipTiers.bytes");
        /// <summary>
        /// A const that is not combined with any path, so it stays the literal name Localization
        /// wherever it is used.
        /// </summary>
        public const string Localization = "Localization";

        /// <summary>
        /// These are folders, not files, and have no trailing separator. File names must be added
        /// with Path.Combine or an explicit separator rather than by plain concatenation.
        /// </summary>
        public static readonly string GamePlaneswalkersResourcePath = Path.Combine(Application.dataPath, "../GameData/Planeswalkers");
        public static readonly string GameStoryModeResourcePath = Path.Combine(Application.dataPath, "../GameData/StoryMode");
    }
}
