/*
 * Loads the game's static data from a binary Thrift blob in an asset bundle and serves it through
 * many read-only lookup interfaces. Initialize is a coroutine: it yields Active while the asset
 * loads and while LoadMethod deserializes the DB, optionally on a thread-pool thread, and then
 * yields Success or an error. LoadMethod sorts each entity into whichever typed lists of one
 * shared Databases instance match its components or tags, while the DB object itself answers
 * lookups by id. Queries are id lookups through the DB, scans over the typed lists, or cached
 * picks such as the current card sets and a random splash screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lorrorio.Unity;
using Lorrorio.Unity.Serialization;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using UnityEngine;

namespace PRIDEREN.Data
{
    /// <summary>
    /// One component answers every static-data interface it implements from the same loaded DB and
    /// typed lists, so each interface sees the same data and the same loaded state.
    /// </summary>
    public class RemoteDatabase : MonoBehaviour,
        ICardDatabase,
        IBoosterDatabase,
        IBoxDatabase,
        IDailyRewardsDatabase,
        IEncounterDatabase,
        IEnvironmentDatabase,
        IRewardsDatabase,
        IGameConfigurationDatabase,
        IPlaneDatabase,
        IPlaneswalkerDatabase,
        IProductDatabase,
        IGameEventDatabase,
        IBotParameterDatabase,
        ILevelProgressionDatabase,
        IActivityLogDatabase,
        ISeriesDatabase,
        ICategoryDatabase,
        ICardConversionDatabase,
        ITiersDatabase,
        IGuildIconDatabase,
        IDeckDatabase,
        IFutureReleaseDatabase,
        ICardSetDatabase,
        IPromotionDatabase,
        ISalvageDatabase,
        ISplashScreenDatabase,
        IProfileCustomizationDatabase,
        IProfileProgressDatabase,
        IVipDatabase,
        IDatabase
    {
        /// <summary>
        /// A helper holding all the game related databases.
        /// </summary>
        private class Databases
        {
            /// <summary>
            /// Keyed by entity id and filled only from entities tagged "card"; a duplicate id makes
            /// Dictionary.Add throw, which fails the whole load.
            /// </summary>
            public readonly Dictionary<string, Entity> Cards = new Dictionary<string, Entity>();
            /// <summary>
            /// Each list below holds entities in the order they appear in the DB. One entity can
            /// sit in several lists, because LoadMethod checks every category separately.
            /// </summary>
            public readonly List<Entity> DailyRewards = new List<Entity>();
            /// <summary>
            /// Keyed by GameConfigurationData.Name rather than by entity id, so two entries with
            /// the same name make the load fail.
            /// </summary>
            public readonly Dictionary<string, Entity> Configurations = new Dictionary<string, Entity>();
            public readonly List<Entity> Planes = new List<Entity>();
            public readonly List<Entity> Planeswalkers = new List<Entity>();
            public readonly List<Entity> BoosterProducts = new List<Entity>();
            public readonly List<Entity> Categories = new List<Entity>();
            public readonly List<Entity> Products = new List<Entity>();
            public readonly List<Entity> GameEvents = new List<Entity>();
            public readonly List<Entity> BotParameters = new List<Entity>();
            public readonly List<Entity> Environments = new List<Entity>();
            public readonly List<Entity> Rewards = new List<Entity>();
            public readonly List<Entity> LevelProgression = new List<Entity>();
            public readonly List<Entity> ActivityLogEntries = new List<Entity>();
            public readonly List<Entity> ActivityLogWidgets = new List<Entity>();
            public readonly List<Entity> Series = new List<Entity>();
            public readonly List<Entity> CardConversions = new List<Entity>();
            public readonly List<Entity> Tiers = new List<Entity>();
            public readonly List<Entity> Guilds = new List<Entity>();
            public readonly List<Entity> Decks = new List<Entity>();
            public readonly List<Entity> FutureReleases = new List<Entity>();
            public readonly List<Entity> CardSets = new List<Entity>();
            public readonly List<Entity> CardSetGroups = new List<Entity>();
            public readonly List<Entity> Promotions = new List<Entity>();
            public readonly List<Entity> Salvage = new List<Entity>();
            public readonly List<Entity> SplashScreens = new List<Entity>();
            public readonly List<Entity> ProfileCustomizations = new List<Entity>();
            public readonly List<Entity> ProfileProgress = new List<Entity>();
            public readonly List<Entity> VipPlans = new List<Entity>();
            public readonly List<Entity> VipTiers = new List<Entity>();

            /// <summary>
            /// Empties every collection without replacing it, so references held to these lists
            /// stay valid but see no entries. Called before a load, after a failed load and from
            /// Reset.
            /// </summary>
            public void ClearAll()
            {
                Cards.Clear();
                DailyRewards.Clear();
                Configurations.Clear();
                Planes.Clear();
                Planeswalkers.Clear();
                BoosterProducts.Clear();
                Categories.Clear();
                Products.Clear();
                GameEvents.Clear();
                BotParameters.Clear();
                Environments.Clear();
                Rewards.Clear();
                LevelProgression.Clear();
                ActivityLogEntries.Clear();
                ActivityLogWidgets.Clear();
                Series.Clear();
                CardConversions.Clear();
                Tiers.Clear();
                Guilds.Clear();
                Decks.Clear();
                FutureReleases.Clear();
                CardSets.Clear();
                CardSetGroups.Clear();
                Promotions.Clear();
                Salvage.Clear();
                SplashScreens.Clear();
                ProfileCustomizations.Clear();
                ProfileProgress.Clear();
                VipPlans.Clear();
                VipTiers.Clear();
            }
        }

        /// <summary>
        /// Created once and reused across loads; on a threaded load the worker thread fills it
        /// while the coroutine polls.
        /// </summary>
        private readonly Databases _dbs = new Databases();

        private bool _initialized = false;

        public bool Initialized
        {
            // Loaded state means the DB object has been assigned, which happens only after the load
            // has filled the typed lists.
            get { return _db != null; }
        }

        /// <summary>
        /// Set only after LoadMethod reports success, so a non-null value means the typed lists in
        /// _dbs are complete.
        /// </summary>
        private DB _db;

        /// <summary>
        /// Records a path under Application.dataPath and then starts the threaded load.
        /// </summary>
        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            m_sTemSavePath = string.Format("{0}/loaded_static_data.json", Application.dataPath);

            return Initialize(true);
        }
        static string m_sTemSavePath;
        static bool m_bEnableLocalSerialize = false;
        public IEnumerator<IServiceRequestStatus> Initialize(bool threaded)
        {
            // A second call after a successful load yields a single Success and touches nothing.
            if (Initialized)
            {
                yield return ServiceRequestStatus.Success;
                yield break;
            }

            if (_db != null)
            {
                _db.Clear();
                _db = null;
            }
            // Starts from empty lists so a retry after a failed load doesn't keep entities from an
            // earlier attempt.
            _dbs.ClearAll();

            byte[] bytes = null;
            var assetBundleManager = ApplicationContextProxy.AssetBundleManager;
            // Asks the asset bundle manager for the "DB" TextAsset in the "staticdata/db" bundle;
            // the returned promise is polled below.
            var loadTextAssetPromise = assetBundleManager.LoadAsset<TextAsset>("staticdata/db", "DB");

            // Yields Active once per step until the promise finishes, so the caller can keep
            // driving other work.
            while (!loadTextAssetPromise.IsDone)
            {
                yield return ServiceRequestStatus.Active;
            }

            TextAsset asset = loadTextAssetPromise.Payload;

            // A missing asset ends the coroutine with a localized error, and _db stays null, so
            // Initialized stays false.
            if (asset == null)
            {
                yield return ServiceRequestStatus.CreateError(Lorrorio.Localization.Localization.GetString("remotedatabase_initialize_failedtoloadremotedb"));
                yield break;
            }

            // The bytes are read before the asset is unloaded, because after UnloadAsset the
            // TextAsset can't be read any more.
            bytes = asset.bytes;

            Resources.UnloadAsset(asset);

            // Stays null until LoadMethod finishes. It is the only signal the polling loop below
            // waits on.
            bool? succeeded = null;
            DB loadedDb = null;

            // Hands control back once before the heavy deserialization starts.
            yield return ServiceRequestStatus.Active;
            if (threaded)
            {
                // The worker thread fills _dbs and the loaded DB while this coroutine keeps polling
                // succeeded; callers should wait for Success before querying.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    // The lambda captures the coroutine's locals, so the out values written here
                    // are the ones the loop below reads.
                    LoadMethod(bytes, _dbs, out loadedDb, out succeeded);
                });
            }
            else
            {
                // On the synchronous path succeeded is already set on return, so the polling loop
                // below is skipped.
                LoadMethod(bytes, _dbs, out loadedDb, out succeeded);
            }

            // Polls once per step until LoadMethod has written succeeded, true or false.
            while (!succeeded.HasValue)
            {
                yield return ServiceRequestStatus.Active;
            }

            if (succeeded.Value)
            {
                // Publishing the DB is what makes Initialized and Loaded report true.
                _db = loadedDb;
                yield return ServiceRequestStatus.Success;
            }
            else
            {
                // Drops whatever LoadMethod added before it failed, so no query sees a half-filled
                // set of lists.
                _dbs.ClearAll();
                yield return ServiceRequestStatus.CreateError("Failed to load DBs");
            }
        }

        /// <summary>
        /// Deserializes the bytes into a DB and files each entity into the target lists. Any
        /// exception is logged and turned into succeeded = false instead of being thrown, which
        /// lets it run on a pool thread. db is reassigned once deserialization succeeds, so on
        /// failure it may hold a partly processed DB, and Initialize then ignores it.
        /// </summary>
        private static void LoadMethod(byte[] bytes, Databases targetDbs, out DB db, out bool? succeeded)
        {
            bool hasError = false;

            db = null;

            try
            {
                // Reads the bytes with the Thrift binary protocol into the DB object.
                db = bytes.DeserializeFromByteArray<DB, Thrift.Protocol.TBinaryProtocol>();
                db.Init(false, true);

                // The checks are separate ifs rather than an else-if chain, so an entity with both
                // PlaneData and RewardsData ends up in both Planes and Rewards.
                for (int i = 0; i < db.Entities.Count; ++i)
                {
                    var entity = db.Entities[i];
                    var tags = entity.Tags;

                    // Cards are picked by the "card" tag, not by a component; entities with null
                    // tags are skipped.
                    if (tags != null && tags.Contains("card")) targetDbs.Cards.Add(entity.Id, entity);

                    if (entity.GetComponent<DailyRewardsData>() != null) targetDbs.DailyRewards.Add(entity);

                    if (entity.GetComponent<PlaneData>() != null) targetDbs.Planes.Add(entity);

                    if (entity.GetComponent<PlaneswalkerData>() != null) targetDbs.Planeswalkers.Add(entity);

                    if (entity.GetComponent<BoosterProductData>() != null) targetDbs.BoosterProducts.Add(entity);

                    if (entity.GetComponent<ProductCategoryData>() != null) targetDbs.Categories.Add(entity);

                    if (entity.GetComponent<ProductStoreData>() != null) targetDbs.Products.Add(entity);

                    if (entity.GetComponent<GameEventData>() != null) targetDbs.GameEvents.Add(entity);

                    if (entity.GetComponent<BotParameterData>() != null) targetDbs.BotParameters.Add(entity);

                    if (entity.GetComponent<EnvironmentData>() != null) targetDbs.Environments.Add(entity);

                    if (entity.GetComponent<RewardsData>() != null) targetDbs.Rewards.Add(entity);

                    if (entity.GetComponent<LevelProgressionData>() != null) targetDbs.LevelProgression.Add(entity);

                    if (entity.GetComponent<ActivityLogEntryData>() != null) targetDbs.ActivityLogEntries.Add(entity);

                    if (entity.GetComponent<ActivityLogStaticWidgetsData>() != null) targetDbs.ActivityLogWidgets.Add(entity);

                    if (entity.GetComponent<SeriesData>() != null) targetDbs.Series.Add(entity);

                    if (entity.GetComponent<TiersData>() != null) targetDbs.Tiers.Add(entity);

                    if (entity.GetComponent<CardConversionData>() != null) targetDbs.CardConversions.Add(entity);

                    if (entity.GetComponent<DeckData>() != null) targetDbs.Decks.Add(entity);

                    var gameConfigurationData = entity.GetComponent<GameConfigurationData>();

                    // The configuration name becomes the dictionary key that GetConfigurationValue
                    // looks up.
                    if (gameConfigurationData != null) targetDbs.Configurations.Add(gameConfigurationData.Name, entity);

                    if (entity.GetComponent<GuildIconData>() != null) targetDbs.Guilds.Add(entity);

                    if (entity.GetComponent<FutureReleaseData>() != null) targetDbs.FutureReleases.Add(entity);

                    if (entity.GetComponent<CardSetData>() != null) targetDbs.CardSets.Add(entity);

                    if (entity.GetComponent<CardSetGroupData>() != null) targetDbs.CardSetGroups.Add(entity);

                    if (entity.GetComponent<PromotionData>() != null) targetDbs.Promotions.Add(entity);

                    // Salvage, like cards, is chosen by tag; GetFrontendSalvageData later picks
                    // the component out of these entities.
                    if (tags != null && tags.Contains("SalvageData")) targetDbs.Salvage.Add(entity);

                    if (entity.GetComponent<SplashScreenData>() != null) targetDbs.SplashScreens.Add(entity);

                    if (entity.GetComponent<ProfileCustomizationItemData>() != null) targetDbs.ProfileCustomizations.Add(entity);

                    if (entity.GetComponent<ProfileProgresssionRewardData>() != null) targetDbs.ProfileProgress.Add(entity);

                    if (entity.GetComponent<VipPlanData>() != null) targetDbs.VipPlans.Add(entity);

                    if (entity.GetComponent<VipTierData>() != null) targetDbs.VipTiers.Add(entity);
                }
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("[DB] Load Error: {0}\n{1}", ex.Message, ex.StackTrace);

                hasError = true;
            }

            // Written last, so the polling coroutine only sees a value once the lists are fully
            // built or the load has failed.
            succeeded = !hasError;
        }

        /// <summary>
        /// Looks up any entity in the whole DB by id, not just one category, and returns null while
        /// nothing is loaded.
        /// </summary>
        private Entity GetEntity(string id)
        {
            if (_db == null)
            {
                return null;
            }

            return _db.GetEntity(id);
        }

        /// <summary>
        /// Scans products in list order and returns the first whose ProductIAPCostData.Sku equals
        /// sku, or null if none matches.
        /// </summary>
        private Entity GetEntityBySku(string sku)
        {
            foreach (var entity in _dbs.Products)
            {
                if (entity.GetComponent<ProductIAPCostData>() != null && entity.GetComponent<ProductIAPCostData>().Sku == sku)
                {
                    Debug.Log("ID: " + entity.Id);
                    return entity;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public Entity GetCard(string id)
        {
            Entity entity = null;
            if (_dbs.Cards.TryGetValue(id, out entity))
            {
                return entity;
            }

            return null;
        }

        /// <summary>
        /// Returns the dictionary's live Values collection, so it reflects later clears;
        /// enumerating it while a load runs isn't supported by Dictionary.
        /// </summary>
        public IEnumerable<Entity> GetCards()
        {
            return _dbs.Cards.Values;
        }

        public bool Loaded { get { return Initialized; } }

        public Entity GetBooster(string id)
        {
            return GetEntity(id);
        }

        /// <summary>
        /// Filters boosters lazily; the tag test runs each time the result is enumerated.
        /// </summary>
        public IEnumerable<Entity> GetBoostersByTag(string tag)
        {
            return _dbs.BoosterProducts.Where(x => x.Tags != null && x.Tags.Contains(tag));
        }

        public Entity GetBox(string id)
        {
            return GetEntity(id);
        }

        /// <summary>
        /// Builds a new list of the rewards whose data matches both year and month, for example
        /// year 2, month 5 keeps only entries with Year 2 and Month 5. It expects every entity in
        /// DailyRewards to have the component, which LoadMethod ensures.
        /// </summary>
        public List<Entity> GetDailyRewards(int year, int month)
        {
            List<Entity> rewards = new List<Entity>();

            foreach (Entity entity in _dbs.DailyRewards)
            {
                DailyRewardsData dailyRewardsData = entity.GetComponent<DailyRewardsData>();
                if (dailyRewardsData.Year == year && dailyRewardsData.Month == month)
                {
                    rewards.Add(entity);
                }
            }

            return rewards;
        }

        public Entity GetDailyRewards(string id)
        {
            return GetEntity(id);
        }

        /// <summary>
        /// Reads the loaded DB directly, so it needs a successful Initialize first.
        /// </summary>
        public ObjectiveData GetEncounterObjective(string objectiveRef)
        {
            return _db.GetEntityComponent<ObjectiveData>(objectiveRef);
        }

        /// <summary>
        /// Follows the objective's RewardRef to its RewardsData. A missing objective gives null.
        /// </summary>
        public RewardsData GetEncounterObjectiveReward(string objectiveRef)
        {
            ObjectiveData objective = GetEncounterObjective(objectiveRef);
            if (objective != null)
            {
                return GetEncounterReward(objective.RewardRef);
            }
            return null;
        }

        public RewardsData GetEncounterReward(string rewardRef)
        {
            return _db.GetEntityComponent<RewardsData>(rewardRef);
        }

        /// <summary>
        /// Skips null or empty ids, ids not in the DB and entities without EncounterData, so the
        /// result can be shorter than ids. It goes through GetEntity, so before loading it returns
        /// an empty list.
        /// </summary>
        public List<EncounterData> GetEncounters(List<string> ids)
        {
            List<EncounterData> encounters = new List<EncounterData>();

            for (int i = 0; i < ids.Count; ++i)
            {
                if (string.IsNullOrEmpty(ids[i]))
                {
                    continue;
                }

                Entity entity = GetEntity(ids[i]);
                if (entity == null)
                {
                    continue;
                }

                EncounterData data = entity.GetComponent<EncounterData>();
                if (data != null)
                {
                    encounters.Add(data);
                }
            }

            return encounters;
        }

        public EncounterSpecialRuleData GetEncounterSpecialRule(string specialRuleRef)
        {
            return _db.GetEntityComponent<EncounterSpecialRuleData>(specialRuleRef);
        }

        public EncounterTutorialEventData GetEncounterTutorialEvent(string tutorialEventRef)
        {
            return _db.GetEntityComponent<EncounterTutorialEventData>(tutorialEventRef);
        }

        /// <summary>
        /// Unlike GetEncounters, it keeps any entity found, whatever its components, and it reads
        /// _db directly, so a load must have completed.
        /// </summary>
        public List<Entity> GetEncounterEntities(List<string> ids)
        {
            List<Entity> encounters = new List<Entity>();

            for (int i = 0; i < ids.Count; ++i)
            {
                if (string.IsNullOrEmpty(ids[i]))
                {
                    continue;
                }

                Entity entity = _db.GetEntity(ids[i]);
                if (entity == null)
                {
                    continue;
                }

                encounters.Add(entity);
            }

            return encounters;
        }

        public Entity GetEnvironment(string id)
        {
            return GetEntity(id);
        }

        /// <summary>
        /// This getter and the other list getters below hand out the live list in _dbs rather than
        /// a copy, so changes made through the result change the store. Reset and Initialize clear
        /// it.
        /// </summary>
        public List<Entity> GetEnvironments()
        {
            return _dbs.Environments;
        }

        public Entity GetReward(string id)
        {
            return GetEntity(id);
        }

        public List<Entity> GetRewards()
        {
            return _dbs.Rewards;
        }

        /// <summary>
        /// A missing key or missing component gives string.Empty. A missing key also logs an error
        /// through GetConfiguration.
        /// </summary>
        public string GetConfigurationValue(string key)
        {
            Entity entity = GetConfiguration(key);

            if (entity == null)
            {
                return string.Empty;
            }

            GameConfigurationData data = entity.GetComponent<GameConfigurationData>();

            return data != null ? data.Value : string.Empty;
        }

        /// <summary>
        /// Converts the stored string with Convert.ChangeType, for example "30" with T = int gives
        /// 30. An empty value converts to an empty string but throws FormatException for numeric
        /// types.
        /// </summary>
        public T GetConfigurationValue<T>(string key)
        {
            return (T)Convert.ChangeType(GetConfigurationValue(key), typeof(T));
        }

        /// <summary>
        /// Logs an error and returns null when the key isn't present.
        /// </summary>
        public Entity GetConfiguration(string key)
        {
            Entity value = null;
            if (!_dbs.Configurations.TryGetValue(key, out value))
            {
                Debug.LogError(string.Format("[GameConfigurationDatabase] Could not find value for key '{0}'", key));
            }
            return value;
        }

        /// <summary>
        /// Copies the keys into a new array in the dictionary's enumeration order.
        /// </summary>
        public string[] GetConfigurationKeys()
        {
            string[] keys = new string[_dbs.Configurations.Count];
            int index = 0;
            foreach (KeyValuePair<string, Entity> pair in _dbs.Configurations)
            {
                keys[index++] = pair.Key;
            }
            return keys;
        }

        public List<Entity> GetGameLevelProgression()
        {
            return _dbs.LevelProgression;
        }

        /// <summary>
        /// Matches on entity id. An unknown name falls back to the first progression loaded, and
        /// null is returned only when there is none.
        /// </summary>
        public LevelProgressionData GetGameLevelProgressionByName(string levelProgressionName)
        {
            foreach (Entity entity in _dbs.LevelProgression)
            {
                if (entity.Id == levelProgressionName)
                {
                    LevelProgressionData data = entity.GetComponent<LevelProgressionData>();
                    return data;
                }
            }

            if (_dbs.LevelProgression.Count > 0)
            {
                return _dbs.LevelProgression[0].GetComponent<LevelProgressionData>();
            }

            return null;
        }

        /// <summary>
        /// Levels are 1-based: level 1 reads Levels[0]. A level above the count gives 0.
        /// </summary>
        public int GetTotalExperienceForLevel(string levelProgressionName, int level)
        {
            LevelProgressionData data = GetGameLevelProgressionByName(levelProgressionName);

            if (data != null && level <= data.Levels.Count)
            {
                return data.Levels[level - 1].TotalExp;
            }

            return 0;
        }

        public int GetAdditionalExperienceForLevel(string levelProgressionName, int level)
        {
            LevelProgressionData data = GetGameLevelProgressionByName(levelProgressionName);

            if (data != null && level <= data.Levels.Count)
            {
                return data.Levels[level - 1].AdditionalExp;
            }

            return 0;
        }

        /// <summary>
        /// Returns the index of the first level whose TotalExp exceeds experience, which is the
        /// 1-based number of the level reached. With TotalExp 0, 100 and 250 and experience 150,
        /// index 2 is the first over 150, so it returns level 2. Experience past the last threshold
        /// returns MaxLevel, and no progression returns 1.
        /// </summary>
        public int GetLevelByTotalExperience(string levelProgressionName, int experience)
        {
            LevelProgressionData levelProgressionData = GetGameLevelProgressionByName(levelProgressionName);

            if (levelProgressionData != null)
            {
                for (int i = 0; i < levelProgressionData.Levels.Count; i++)
                {
                    if (levelProgressionData.Levels[i].TotalExp > experience)
                    {
                        return i;
                    }
                }

                return levelProgressionData.MaxLevel;
            }

            return 1;
        }

        public Entity GetGameEvent(string id)
        {
            // Searches only the game-event list, not the whole DB, so an id of another category
            // gives null.
            return _dbs.GameEvents.Find(e => e.Id == id);
        }

        public List<Entity> GetGameEvents()
        {
            return _dbs.GameEvents;
        }

        /// <summary>
        /// Resolves each non-empty id through the DB in order, dropping ids it can't find;
        /// GetGameEventChapters below does the same lookup.
        /// </summary>
        public List<Entity> GetGameEventNodes(List<string> ids)
        {
            List<Entity> nodes = new List<Entity>();

            for (int i = 0; i < ids.Count; ++i)
            {
                if (string.IsNullOrEmpty(ids[i]))
                {
                    continue;
                }

                Entity entity = _db.GetEntity(ids[i]);
                if (entity == null)
                {
                    continue;
                }

                nodes.Add(entity);
            }

            return nodes;
        }

        public List<Entity> GetGameEventChapters(List<string> ids)
        {
            List<Entity> nodes = new List<Entity>();

            for (int i = 0; i < ids.Count; ++i)
            {
                if (string.IsNullOrEmpty(ids[i]))
                {
                    continue;
                }

                Entity entity = _db.GetEntity(ids[i]);
                if (entity == null)
                {
                    continue;
                }

                nodes.Add(entity);
            }

            return nodes;
        }

        /// <summary>
        /// Returns the first game event carrying the tag, in load order.
        /// </summary>
        public Entity GetGameEventByTag(string tag)
        {
            foreach (Entity entity in _dbs.GameEvents)
            {
                if (entity.Tags != null && entity.Tags.Contains(tag))
                {
                    return entity;
                }
            }
            return null;
        }

        public ObjectiveData GetGameEventObjective(string id)
        {
            return _db.GetEntityComponent<ObjectiveData>(id);
        }

        public RewardsData GetGameEventReward(string id)
        {
            return _db.GetEntityComponent<RewardsData>(id);
        }

        public TeamDisplayData GetGameEventTeam(string sTeamEntityId)
        {
            return _db.GetEntityComponent<TeamDisplayData>(sTeamEntityId);
        }

        public List<Entity> GetGameBotParameters()
        {
            return _dbs.BotParameters;
        }

        /// <summary>
        /// The range is min-inclusive and max-exclusive: with Min 1 and Max 10, level 10 doesn't
        /// match. When no range matches, the last bot parameter entry is returned.
        /// </summary>
        public BotParameterData GetGameBotParameterByPlayerLevel(int playerLevel)
        {
            foreach (Entity entity in _dbs.BotParameters)
            {
                BotParameterData data = entity.GetComponent<BotParameterData>();

                if (playerLevel >= data.PlayerMinLevel && playerLevel < data.PlayerMaxLevel)
                {
                    return data;
                }
            }

            return _dbs.BotParameters[_dbs.BotParameters.Count - 1].GetComponent<BotParameterData>();
        }

        public IEnumerable<Entity> GetPlanes()
        {
            return _dbs.Planes;
        }

        public Entity GetPlane(string id)
        {
            return GetEntity(id);
        }

        public IEnumerable<Entity> GetAllPlaneswalkers()
        {
            return _dbs.Planeswalkers;
        }

        public IEnumerable<Entity> GetPlayablePlaneswalkers()
        {
            // Expects every planeswalker entity to have PlaneswalkerData, which LoadMethod
            // ensures, and filters lazily on each enumeration.
            return _dbs.Planeswalkers.Where(e => e.GetComponent<PlaneswalkerData>().Playable);
        }

        public Entity GetPlaneswalker(string id)
        {
            return GetEntity(id);
        }

        public Entity GetTiers(string id)
        {
            return GetEntity(id);
        }

        public Entity GetCurrentTiers()
        {
            // Reads the tiers id from the "Current_TiersData" configuration value of whatever
            // IGameConfigurationDatabase the locator returns, then resolves that id through this
            // DB.
            string tiersID = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>().GetConfigurationValue<string>("Current_TiersData");

            return GetEntity(tiersID);
        }

        public Entity GetCategory(string id)
        {
            return GetEntity(id);
        }

        public List<Entity> GetCategories()
        {
            return _dbs.Categories;
        }

        public Entity GetProduct(string id)
        {
            return GetEntity(id);
        }

        public Entity GetProductBySku(string sku)
        {
            return GetEntityBySku(sku);
        }

        public List<Entity> GetProducts()
        {
            // Unlike the other list getters, this one returns a new copy of the product list.
            return _dbs.Products.ToList();
        }

        public List<string> GetProductIds()
        {
            return _dbs.Products.Select(x => x.Id).ToList();
        }

        public IEnumerable<Entity> GetProductsByTag(string tag)
        {
            return _dbs.Products.Where(x => x.Tags != null && x.Tags.Contains(tag));
        }

        public IEnumerable<ProductIAPCostData> GetAllProductIAPCostData()
        {
            // Returns the DB's table of every ProductIAPCostData component, not just those on
            // entities in Products.
            return _db.GetComponentTable<ProductIAPCostData>();
        }

        public Entity GetStaticActivityLog()
        {
            // Uses First, so it throws InvalidOperationException when no activity log widget
            // entity was loaded.
            return _dbs.ActivityLogWidgets.First();
        }

        public Entity GetActivityLogEntry(string id)
        {
            return GetEntity(id);
        }

        public List<Entity> GetActivityLogEntries()
        {
            return _dbs.ActivityLogEntries;
        }

        public List<Entity> GetSeries()
        {
            return _dbs.Series;
        }

        public Entity GetSerie(string id)
        {
            return GetEntity(id);
        }

        public List<Entity> GetCardConversions()
        {
            return _dbs.CardConversions;
        }

        public Entity GetCardConversionByRarity(Rarity rarity)
        {
            // Returns the first conversion whose rarity matches, or null.
            return _dbs.CardConversions.FirstOrDefault(cc => cc.GetComponent<CardConversionData>().Rarity == rarity);
        }

        public Entity GetIcon(string id)
        {
            return GetEntity(id);
        }

        public List<Entity> GetIcons()
        {
            return _dbs.Guilds;
        }

        public Entity GetDeck(string id)
        {
            return GetEntity(id);
        }

        public List<Entity> GetDecks()
        {
            return _dbs.Decks;
        }

        public List<Entity> GetFutureReleases()
        {
            return _dbs.FutureReleases;
        }

        /// <summary>
        /// Drops the DB and empties the lists; Initialized is false afterwards until the next
        /// successful Initialize.
        /// </summary>
        public void Reset()
        {
            _db = null;
            _dbs.ClearAll();
        }
        /// <summary>
        /// Cache for GetCurrentCardSets, valid for the schedule index stored alongside it.
        /// </summary>
        List<Entity> m_lCurrentCardSets;
        int? m_iLatestCardSetUpdateIndex = null;
        /// <summary>
        /// Builds the card sets for the current salvage schedule index from the CardSetGroup at
        /// that index and caches them until the index changes. An index outside the groups, such as
        /// 3 when only groups 0 to 2 exist, returns every card set and leaves the cache and its
        /// index untouched.
        /// </summary>
        private List<Entity> GetCurrentCardSets()
        {
            bool bMustUpdate = true;

            int iIndex = GameUtility.GetSalvageScheduleIndex();

            if (m_iLatestCardSetUpdateIndex != null && m_iLatestCardSetUpdateIndex.Value == iIndex)
            {
                bMustUpdate = false;
            }

            if (bMustUpdate)
            {
                if (iIndex < 0 || iIndex >= _dbs.CardSetGroups.Count)
                {
                    return _dbs.CardSets;
                }

                m_iLatestCardSetUpdateIndex = iIndex;

                var data = _dbs.CardSetGroups[iIndex].GetComponent<CardSetGroupData>();

                m_lCurrentCardSets = new List<Entity>(data.CardSetsRefs.Count); // we can't use CardSets.Count as the size because we want all the Sets but we only want to filter the relevant one from CardSetGroup
                foreach (string sEntityId in data.CardSetsRefs)
                {
                    // Refs are resolved in the group's order; a ref with no matching card set is
                    // skipped.
                    var entity = _dbs.CardSets.Find(obj => obj.Id == sEntityId);

                    if (entity != null)
                    {
                        m_lCurrentCardSets.Add(entity);
                    }
                }
            }

            return m_lCurrentCardSets;
        }


        /// <summary>
        /// Built on GetCurrentCardSets, so it covers only the sets for the current schedule unless
        /// the index falls outside the groups.
        /// </summary>
        public List<CardSetData> GetAllCardSets()
        {
            List<CardSetData> resultList = new List<CardSetData>();
            List<Entity> entityList = GetCurrentCardSets();
            for (int i = 0; i < entityList.Count; i++)
            {
                var data = entityList[i].GetComponent<CardSetData>();
                resultList.Add(data);
            }
            return resultList;
        }

        /// <summary>
        /// Returns the first current set of that series, or null.
        /// </summary>
        public CardSetData GetCardSetBySeries(SeriesType series)
        {
            List<Entity> entityList = GetCurrentCardSets();
            for (int i = 0; i < entityList.Count; i++)
            {
                var data = entityList[i].GetComponent<CardSetData>();
                if (data.Series == series)
                {
                    return data;
                }
            }
            return null;
        }

        public List<CardSetData> GetCardSetsByFormat(FormatType format)
        {
            List<CardSetData> resultList = new List<CardSetData>();
            List<Entity> entityList = GetCurrentCardSets();
            for (int i = 0; i < entityList.Count; i++)
            {
                var data = entityList[i].GetComponent<CardSetData>();
                if (data.Format == format)
                {
                    resultList.Add(data);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Null or empty ids return null without searching.
        /// </summary>
        public Entity GetPromotionWithId(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return _dbs.Promotions.Find(p => p.Id == id);
        }

        /// <summary>
        /// Expects every promotion entity to have PromotionData, since the comparison reads it
        /// without a null check.
        /// </summary>
        public List<Entity> GetPromotionsByType(PromotionType type)
        {
            List<Entity> list = new List<Entity>();
            for (int i = 0; i < _dbs.Promotions.Count; i++)
            {
                if (_dbs.Promotions[i].GetComponent<PromotionData>().PromotionType == type)
                {
                    list.Add(_dbs.Promotions[i]);
                }
            }
            return list;
        }

        /// <summary>
        /// Selects promotions by the presence of component T rather than by promotion type.
        /// </summary>
        public List<Entity> GetPromotionsForData<T>() where T : IComponent
        {
            List<Entity> list = new List<Entity>();
            for (int i = 0; i < _dbs.Promotions.Count; i++)
            {
                if (_dbs.Promotions[i].GetComponent<T>() != null)
                {
                    list.Add(_dbs.Promotions[i]);
                }
            }
            return list;
        }

        /// <summary>
        /// Find is used only for its predicate: result is overwritten for each entity, so it ends
        /// as the first FrontendSalvageData found, or null when no salvage entity has one.
        /// </summary>
        public FrontendSalvageData GetFrontendSalvageData()
        {
            FrontendSalvageData result = null;

            _dbs.Salvage.Find(obj =>
            {
                result = obj.GetComponent<FrontendSalvageData>();

                return result != null;
            });

            return result;
        }


        /// <summary>
        /// Entities without SplashScreenData are skipped, so the result can be shorter than the
        /// splash screen list.
        /// </summary>
        public List<SplashScreenData> GetSplashScreens()
        {
            List<SplashScreenData> lResult = new List<SplashScreenData>();

            if (_dbs != null && _dbs.SplashScreens != null)
            {
                foreach (var instance in _dbs.SplashScreens)
                {
                    SplashScreenData data = instance.GetComponent<SplashScreenData>();

                    if (data != null)
                    {
                        lResult.Add(data);
                    }
                }
            }

            return lResult;
        }
        SplashScreenData m_pRandomSplashScreenData;
        /// <summary>
        /// Picks once and keeps that choice for the life of this object. While no splash screens
        /// are loaded it stays null and the pick is retried on the next call.
        /// </summary>
        public SplashScreenData GetRandomSplashData()
        {
            if (m_pRandomSplashScreenData == null)
            {
                List<SplashScreenData> splashDatas = GetSplashScreens();
                if (splashDatas.Count > 0)
                {
                    int iIndex = UnityEngine.Random.Range(0, splashDatas.Count); // UnityEngine.Random.Range is End Exclusive
                    m_pRandomSplashScreenData = splashDatas[iIndex];
                }
            }

            return m_pRandomSplashScreenData;
        }
        public List<Entity> GetProfileCustomizations()
        {
            return _dbs.ProfileCustomizations;
        }

        public List<Entity> GetProfileProgress()
        {
            return _dbs.ProfileProgress;
        }

        public List<Entity> GetVipPlans()
        {
            return _dbs.VipPlans;
        }

        public List<Entity> GetVipTiers()
        {
            return _dbs.VipTiers;
        }
    }
}
