// Part of the game server's stand-in (stubs/GameServer), not the real server: the asset bundles that the client's
// AssetBundleManager downloads, in the engine stand-in's plain bundle format (a zip of assets, stubs/UnityEngine/AssetBundle.cs):
// the manifest "bundle" (each bundle's name and hash), "staticdata/db" (asset "DB": the static data DB in Thrift binary, as
// RemoteDatabase reads it) and "staticdata/localization" (asset "Localization": the strings by locale, written by the client's
// own transcoder), built from the data set with the client's own classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Lorrorio.Unity.Serialization;
using PRIDEREN.Data;
using Thrift.Protocol;

namespace GameServer
{
	public class Bundles
	{
		/// <summary>
		/// The story's first plane (an encounter's plane unless the data set names another).
		/// </summary>
		public const string Plane = "PLANE_1";

		/// <summary>
		/// An event's one fight (its node).
		/// </summary>
		public static string Node(string eventStaticId)
		{
			return eventStaticId + "_1";
		}

		/// <summary>
		/// An event's tier (a step of its progression), by its index.
		/// </summary>
		public static string Tier(string eventStaticId, int index)
		{
			return eventStaticId + "_TIER_" + index;
		}

		readonly Dictionary<string, byte[]> _bundles = new Dictionary<string, byte[]>();

		public Bundles(GameData data)
		{
			_bundles["staticdata/db"] = Zip("DB.bytes", ThriftHelper.Serialize<TBinaryProtocol>(StaticData(data)));
			string strings = Path.GetTempFileName();
			new Lorrorio.Localization.Transcoder.KeyValuePairsByLocaleTranscoder(data.Localization).Transcode(strings);
			_bundles["staticdata/localization"] = Zip("Localization.bytes", File.ReadAllBytes(strings));
			File.Delete(strings);
			StringBuilder manifest = new StringBuilder();
			foreach (KeyValuePair<string, byte[]> bundle in _bundles)
			{
				manifest.Append(bundle.Key).Append(' ').Append(string.Concat(System.Security.Cryptography.MD5.HashData(bundle.Value).Select(b => b.ToString("x2")))).Append('\n');
			}
			_bundles["bundle"] = Zip("AssetBundleManifest.manifest", Encoding.UTF8.GetBytes(manifest.ToString()));
		}

		/// <summary>
		/// The bundle at the route "bundle/APP/ENVIRONMENT/bundle/PLATFORM/NAME"; "bundle" names the manifest.
		/// </summary>
		public byte[] Get(string route)
		{
			Match match = Regex.Match(route, "^bundle/[^/]+/[^/]+/bundle/[^/]+/(.+)$");
			byte[] bytes;
			if (match.Success && _bundles.TryGetValue(match.Groups[1].Value, out bytes))
			{
				return bytes;
			}
			throw new ServerError(404, "No bundle " + route);
		}

		static byte[] Zip(string entryName, byte[] content)
		{
			using (MemoryStream memory = new MemoryStream())
			{
				using (ZipArchive zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
				using (Stream entry = zip.CreateEntry(entryName).Open())
				{
					entry.Write(content, 0, content.Length);
				}
				return memory.ToArray();
			}
		}

		/// <summary>
		/// One entity a card (tag "card", CardData, its mana cost, its art, its keyword abilities (none), a creature's stats and a spell's ability), a planeswalker (PlaneswalkerData) and its deck of its colour's cards (DeckData) and its theme decks (DeckData, RewardsData), an encounter
		/// (EncounterData) with its objective and reward (ObjectiveData, RewardsData), an event (GameEventData), its fight and its tiers (objectives and rewards), a store product (ProductStoreData and its costs and rewards, a booster's box and booster: BoxProductData, BoosterProductData), tiers (TiersData), the plane of the encounters (PlaneData), the fights' environment (EnvironmentData), the card set (CardSetData), the vault's categories (ProductCategoryData), guild icons (GuildIconData), profile avatars and titles (ProfileCustomizationItemData) a game setting (GameConfigurationData) and the salvage values (SalvageConversionData); each component's id is its entity's id and its kind.
		/// </summary>
		static DB StaticData(GameData data)
		{
			Components components = new Components() { CardDataTable = new List<CardData>(), ManaDataTable = new List<ManaData>(), CardArtDataTable = new List<CardArtData>(), EvergreenDataTable = new List<EvergreenData>(), StatsDataTable = new List<StatsData>(), AbilityDataTable = new List<AbilityData>(), PlaneswalkerDataTable = new List<PlaneswalkerData>(), EncounterDataTable = new List<EncounterData>(), GameConfigurationDataTable = new List<GameConfigurationData>(), DeckDataTable = new List<DeckData>() };
			DB db = new DB() { Entities = new List<Entity>(), Components = components };
			// The data set's one series, which the collection's and deck builder's filters take (they leave out SeriesType.None).
			SeriesType series = (SeriesType)Enum.Parse(typeof(SeriesType), data.Series);
			foreach (GameData.CardEntry card in data.Cards)
			{
				CardData cardData = new CardData() { Id = card.Id + ".card", Title = card.Id, StaticID = card.Id, Rarity = (Rarity)Enum.Parse(typeof(Rarity), card.Rarity), Series = series, Tags = new List<string>(), Types = new List<CardType>() { (CardType)Enum.Parse(typeof(CardType), card.Type) }, SubTypes = new List<CardSubType>() };
				ManaData cost = Mana(card.Id + ".mana", card.Color);
				// No art: a blank placeholder (an empty art id loads nothing), in the default (square) layout.
				CardArtData art = new CardArtData() { Id = card.Id + ".art", ArtId = string.Empty, TextureSizeRefType = TextureSizeType.Default };
				// No keyword abilities (an empty EvergreenData, which the card views read; a vanguard gets its keyword in Supports).
				EvergreenData evergreen = new EvergreenData() { Id = card.Id + ".evergreen", Types = new List<EvergreenType>() };
				components.CardDataTable.Add(cardData);
				components.ManaDataTable.Add(cost);
				components.CardArtDataTable.Add(art);
				components.EvergreenDataTable.Add(evergreen);
				Entity cardEntity = new Entity() { Id = card.Id, Name = card.Id, Tags = new List<string>() { "card" }, Components = new List<string>() { cardData.Id, cost.Id, art.Id, evergreen.Id } };
				db.Entities.Add(cardEntity);
				// Its power and toughness (StatsData; none for a spell), which every card has, as the game's own card asset makes them.
				StatsData stats = new StatsData() { Id = card.Id + ".stats", Power = card.Power, Toughness = card.Toughness };
				components.StatsDataTable.Add(stats);
				cardEntity.Components.Add(stats.Id);
				// A spell's ability (AbilityData), cast with it.
				if (card.Ability != null)
				{
					AbilityData ability = Ability(card.Id + ".ability", Action(card.Ability));
					components.AbilityDataTable.Add(ability);
					cardEntity.Components.Add(ability.Id);
				}
			}
			// The data set's one card set (CardSetData), which each card of its series belongs to: crafted with the crafting
			// currency, its duplicates salvaged for soft currency (as the salvage route pays).
			CardSetData cardSet = new CardSetData() { Id = data.Series + ".cardset", InternalName = data.Series, NameLocalizationKey = data.Series, Acronym = data.Series, Series = series, Format = FormatType.Standard,
				CraftingCurrency = (CurrencyType)Enum.Parse(typeof(CurrencyType), data.Craft.Currency, true), SalvagingCurrency = CurrencyType.Soft };
			components.CardSetDataTable = new List<CardSetData>() { cardSet };
			Add(db, data.Series, cardSet.Id);
			Supports(db, data);
			foreach (GameData.PlaneswalkerEntry planeswalker in data.Planeswalkers)
			{
				PlaneswalkerData planeswalkerData = new PlaneswalkerData()
				{
					Id = planeswalker.Id + ".planeswalker", Name = planeswalker.Id, Mana = Mana(planeswalker.Id + ".mana", planeswalker.Color), Playable = true,
					ManaModifier = Mana(planeswalker.Id + ".bonus", planeswalker.Color), BaseHp = planeswalker.Hp, BaseRegeneration = planeswalker.Regeneration, CreaturesMax = planeswalker.Creatures, SpellsMax = planeswalker.Spells, SupportsMax = planeswalker.Supports,
					DefaultDeck = data.Cards.Where(c => c.Color == planeswalker.Color).Select(c => c.Id).ToList(), ThemeDecks = data.ThemeDecks.Where(t => t.Planeswalker == planeswalker.Id).Select(t => t.Id).ToList(), CustomDecks = new List<string>(),
					DefaultCustomDecks = new List<string>() { planeswalker.Id + "_DECK" }, Series = series,
					// No art (a blank placeholder: an empty art id loads nothing; the menu's art id names a placeholder), and one plain ability, unlocked at the first level: when cast, it deals 2 damage to the opponent.
					Art = new CardArtData() { Id = planeswalker.Id + ".art", ArtId = string.Empty, TextureSizeRefType = TextureSizeType.Default }, ArtMenu = planeswalker.Id + "_MENU", ArtGameScene = string.Empty,
					// Its levels: the data set's one level progression (the total experience of each level).
					LevelExpProgression = data.Levels.Keys.First(), MaxLevel = data.Levels.Values.First().Count,
					Abilities = new List<PlaneswalkerAbilityData>() { new PlaneswalkerAbilityData() { AbilityID = 1, AbilityRank = 1, Cost = 5, TitleKey = planeswalker.Id + "_ABILITY", DescriptionKey = planeswalker.Id + "_ABILITY_DESC",
						Data = Ability(planeswalker.Id + ".ability", Action(ActionType.DealDamage, TargetType.Opponent, 2)) } },
					// Each level's bonus: the first level unlocks the ability, each next one adds health (the data set's "levelHp").
					Progression = new List<PlaneswalkerLevelData>() { new PlaneswalkerLevelData() { Type = PlaneswalkerLevelBonusType.UnlockAbility, Value = 1 } }
						.Concat(data.Levels.Values.First().Skip(1).Select(l => new PlaneswalkerLevelData() { Type = PlaneswalkerLevelBonusType.Hp, Value = planeswalker.LevelHp })).ToList()
				};
				components.PlaneswalkerDataTable.Add(planeswalkerData);
				DeckData deck = new DeckData() { Id = planeswalker.Id + "_DECK.deck", DefaultName = planeswalker.Id + "_DECK", PlaneswalkerId = planeswalker.Id, Cards = planeswalkerData.DefaultDeck };
				components.DeckDataTable.Add(deck);
				db.Entities.Add(new Entity() { Id = planeswalker.Id + "_DECK", Name = deck.DefaultName, Tags = new List<string>(), Components = new List<string>() { deck.Id } });
				Add(db, planeswalker.Id, planeswalkerData.Id);
			}
			// The fights' one environment, without background or particles (blank).
			components.EnvironmentDataTable = new List<EnvironmentData>() { new EnvironmentData() { Id = "ENVIRONMENT.environment", Name = "ENVIRONMENT", Background = string.Empty, Particles = string.Empty } };
			Add(db, "ENVIRONMENT", "ENVIRONMENT.environment");
			components.EncounterObjectiveDataTable = new List<ObjectiveData>();
			List<RewardsData> rewardsTable = new List<RewardsData>();
			for (int i = 0; i < data.Encounters.Count; i++)
			{
				GameData.EncounterEntry encounter = data.Encounters[i];
				// The opponent: the starting planeswalkers in turn, with their colour's deck.
				GameData.PlaneswalkerEntry opponent = data.Planeswalkers.Find(p => p.Id == data.Start.Planeswalkers[(i + 1) % data.Start.Planeswalkers.Count]);
				// Its one objective, won with life left (the condition XHpRemaining greater than 0, which every win meets), and its reward, the data set's coins and experience.
				ObjectiveData objective = new ObjectiveData() { Id = encounter.Id + "_WIN.objective", Title = "Objective_Win", Description = "Objective_Win_Desc", Image = string.Empty, RewardRef = encounter.Id + "_WIN_REWARD",
					Conditions = new List<ObjectiveCondition>() { new ObjectiveCondition() { Id = encounter.Id + "_WIN.condition", ObjectiveType = ObjectiveType.XHpRemaining, Value = new ComparisonValue() { ComparisonType = ComparisonType.Greater, Value = 0 } } } };
				RewardsData reward = new RewardsData() { Id = encounter.Id + "_WIN_REWARD.rewards", Rewards = new List<RewardData>() {
					new RewardData() { Id = encounter.Id + "_WIN_REWARD.soft", RewardType = RewardType.CurrencySoft, Amount = encounter.RewardSoft }, new RewardData() { Id = encounter.Id + "_WIN_REWARD.xp", RewardType = RewardType.Xp, Amount = encounter.Xp } } };
				components.EncounterObjectiveDataTable.Add(objective);
				rewardsTable.Add(reward);
				Add(db, encounter.Id + "_WIN", objective.Id);
				Add(db, encounter.Id + "_WIN_REWARD", reward.Id);
				EncounterData encounterData = new EncounterData() { Id = encounter.Id + ".encounter", Name = encounter.Id, Level = i + 1, DefaultUnlocked = i == 0, Environment = "ENVIRONMENT",
					ObjectivesRef = new List<string>() { encounter.Id + "_WIN" }, SpecialRulesRef = new List<string>(), TutorialEventsRef = new List<string>(),
					Planeswalker = new PlaneswalkerInfo() { Id = opponent.Id, StaticId = opponent.Id, ThemeDecks = new List<string>(), CustomDecks = new List<string>() },
					Deck = new DeckInfo() { Id = opponent.Id + "_DECK", StaticId = opponent.Id + "_DECK", Name = opponent.Id + "_DECK", PlaneswalkerId = opponent.Id, Cards = data.Cards.Where(c => c.Color == opponent.Color).Select(c => c.Id).ToList(), Wishlist = new List<string>() } };
				components.EncounterDataTable.Add(encounterData);
				// A trial (tutorial) encounter, and the tutorials its win completes; the planes its win unlocks.
				encounterData.IsTutorial = encounter.Tutorial;
				encounterData.TutorialCompletes = encounter.TutorialCompletes;
				encounterData.PlaneUnlocks = encounter.PlaneUnlocks;
				Add(db, encounter.Id, encounterData.Id);
			}
			// Each event (GameEventData) a quick battle (its tag) with one fight, against the first encounter's opponent: the fight a
			// node (FightingNodeData) of one fight point a day, that the quick battle's play button opens.
			components.GameEventDataTable = new List<GameEventData>();
			components.FightingNodeDataTable = new List<FightingNodeData>();
			components.ElligibilityDataTable = new List<ElligibilityData>();
			components.ChapterDataTable = new List<ChapterData>();
			components.OpponentDataTable = new List<OpponentData>();
			foreach (GameData.EventEntry entry in data.Events)
			{
				EncounterData first = components.EncounterDataTable[0];
				EncounterData fight = new EncounterData() { Id = entry.StaticId + "_1.encounter", Name = Node(entry.StaticId), Level = 1, DefaultUnlocked = true, Environment = "ENVIRONMENT", Planeswalker = first.Planeswalker, Deck = first.Deck,
					ObjectivesRef = new List<string>(), SpecialRulesRef = new List<string>(), TutorialEventsRef = new List<string>() };
				GameEventData gameEvent = new GameEventData() { Id = entry.StaticId + ".event", Type = GameEventType.PVE_PVP, Display = new GameEventDisplayData() { Background = string.Empty, BackgroundSmall = string.Empty, Rules = entry.Rules, EventEnd = EventEndType.Time }, ObjectiveRefs = new List<string>(), Nodes = new List<string>() { Node(entry.StaticId) },
					// Its leaderboard (one, without rank rewards), which the reward screen reads.
					Leaderboard = new List<LeaderboardData>() { new LeaderboardData() { Title = entry.StaticId, Background = string.Empty, LeaderboardRewards = new List<LeaderboardReward>(), Color = new ColorData() { Red = 1, Green = 1, Blue = 1, Alpha = 1 }, MixpanelTracker = entry.StaticId } }, Teams = new List<string>(), Showcase = new List<ShowcaseElementData>(),
					// No colour of its own (a player who has not joined it is at no colour's mastery tier).
					EventColor = new ManaData() };
				FightingNodeData node = new FightingNodeData() { Id = entry.StaticId + "_1.node", MaxFightingPoints = 1, RefillTime = 86400000, NeverShowTimer = true, AllowChangePlaneswalker = true };
				// The fight's opponent (OpponentData, which the client's Encounter reads for the deck slot): matchmade, team 0, its deck its own node's (no AssignDeckNodeId).
				OpponentData opponentData = new OpponentData() { Id = entry.StaticId + "_1.opponent", Type = OpponentType.Matchmaking, Team = 0 };
				// Who may fight it (ElligibilityData): every colour's planeswalkers and cards, which its node's colours show.
				ElligibilityData eligibility = new ElligibilityData() { Id = entry.StaticId + "_1.eligibility", Conditions = new List<ObjectiveCondition>(),
					Color = new ManaColorFilterData() { ManaColors = new List<ManaColor>() { ManaColor.White, ManaColor.Blue, ManaColor.Black, ManaColor.Red, ManaColor.Green }, Operator = BooleanOperator.Or } };
				components.EncounterDataTable.Add(fight);
				components.GameEventDataTable.Add(gameEvent);
				components.FightingNodeDataTable.Add(node);
				components.OpponentDataTable.Add(opponentData);
				components.ElligibilityDataTable.Add(eligibility);
				Add(db, fight.Name, fight.Id, node.Id, opponentData.Id, eligibility.Id);
				// Its one chapter, holding the fight (an event fight is started with its chapter).
				ChapterData chapter = new ChapterData() { Id = entry.StaticId + "_CHAPTER.chapter", Name = entry.StaticId, Background = string.Empty, Nodes = new List<string>() { fight.Name } };
				components.ChapterDataTable.Add(chapter);
				Add(db, entry.StaticId + "_CHAPTER", chapter.Id);
				gameEvent.ChapterList = new List<string>() { entry.StaticId + "_CHAPTER" };
				db.Entities.Add(new Entity() { Id = entry.StaticId, Name = entry.StaticId, Tags = new List<string>() { "QuickBattle" }, Components = new List<string>() { gameEvent.Id } });
				// Its progression: each tier an objective of the event (its points reached, in any tier of the player's, as before joining the player is in none) and its reward.
				for (int t = 0; t < entry.Progression.Count; t++)
				{
					string tier = Tier(entry.StaticId, t);
					GameData.EventTierEntry step = entry.Progression[t];
					ObjectiveData objective = new ObjectiveData() { Id = tier + ".objective", Title = tier, Description = tier, Image = string.Empty, RewardRef = tier + "_REWARD", Conditions = new List<ObjectiveCondition>() {
						new ObjectiveCondition() { Id = tier + ".points", ObjectiveType = ObjectiveType.EventScore, Value = new ComparisonValue() { ComparisonType = ComparisonType.GreaterEqual, Value = step.Points } },
						new ObjectiveCondition() { Id = tier + ".tier", ObjectiveType = ObjectiveType.Tier, Value = new ComparisonValue() { ComparisonType = ComparisonType.Any } } } };
					RewardsData rewards = new RewardsData() { Id = tier + "_REWARD.rewards", Rewards = Rewards(tier + "_REWARD", step.Reward) };
					components.EncounterObjectiveDataTable.Add(objective);
					rewardsTable.Add(rewards);
					Add(db, tier, objective.Id);
					Add(db, tier + "_REWARD", rewards.Id);
					gameEvent.ObjectiveRefs.Add(tier);
				}
			}
			// The story's planes, each with its encounters in their order (the first plane's are the trials a new player starts with); the first one open.
			components.PlaneDataTable = new List<PlaneData>();
			foreach (string name in data.Encounters.Select(e => e.Plane).Distinct())
			{
				PlaneData plane = new PlaneData() { Id = name + ".plane", Name = name, Lore = name + "_LORE", DefaultUnlocked = name == Plane, PlaneSeries = SeriesType.All, LocalizedParams = new List<string>(), Encounters = data.Encounters.Where(e => e.Plane == name).Select(e => e.Id).ToList() };
				components.PlaneDataTable.Add(plane);
				Add(db, name, plane.Id);
			}
			// The store's products: their store data, their price (in a currency, or a store SKU for real money) and what they give.
			components.ProductStoreDataTable = new List<ProductStoreData>();
			components.ProductIAPCostDataTable = new List<ProductIAPCostData>();
			components.ProductCurrencyCostDataTable = new List<ProductCurrencyCostData>();
			components.RewardsDataTable = rewardsTable;
			components.BoosterProductDataTable = new List<BoosterProductData>();
			components.BoxProductDataTable = new List<BoxProductData>();
			foreach (GameData.ProductEntry product in data.Products)
			{
				ProductStoreData store = new ProductStoreData() { Id = product.Id + ".store", Enabled = true, Consumable = true, Name = product.Id, NameLocKey = product.Id, Description = product.Description, Dates = new List<DateRange>(), LocalizedParams = new List<string>() };
				ProductIAPCostData iap = new ProductIAPCostData() { Id = product.Id + ".iap", Sku = product.RealMoney ? product.Id.ToLowerInvariant() : string.Empty, Revenue = product.Revenue, Reward = product.Gives == null ? 0 : product.Gives.Amount };
				RewardsData rewards = new RewardsData() { Id = product.Id + ".rewards", Rewards = new List<RewardData>() };
				if (product.Gives != null)
				{
					rewards.Rewards.Add(new RewardData() { Id = product.Id + ".reward", RewardType = product.Gives.Currency == "hard" ? RewardType.CurrencyHard : product.Gives.Currency == "xp" ? RewardType.Xp : product.Gives.Currency == "potion" ? RewardType.Potion : product.Gives.Currency == "editGuildToken" ? RewardType.EditGuildToken : RewardType.CurrencySoft, Amount = product.Gives.Amount });
				}
				if (product.Planeswalker != null)
				{
					rewards.Rewards.Add(new RewardData() { Id = product.Id + ".planeswalker", RewardType = RewardType.Planeswalker, ProductId = product.Planeswalker, Amount = 1 });
				}
				// A product that opens a booster gives its box (BoxProductData) of one booster (BoosterProductData): its number of cards
				// and the cards it can give, as the server's booster draws them (the guaranteed ones, and each draw one of its pool's).
				if (product.Cards > 0)
				{
					List<GameData.CardEntry> pool = data.Pool(product);
					BoosterProductData booster = new BoosterProductData() { Id = product.Id + "_BOOSTER.booster", NbCards = product.Cards,
						Weights = pool.Select(c => c.Id).Union(product.Guaranteed).Select(id => new CardWeightData() { CardId = id, Weight = product.Guaranteed.Contains(id) ? 1 : 1.0 / pool.Count }).ToList() };
					BoxProductData box = new BoxProductData() { Id = product.Id + "_BOX.box", Boosters = new List<string>() { product.Id + "_BOOSTER" } };
					components.BoosterProductDataTable.Add(booster);
					components.BoxProductDataTable.Add(box);
					Add(db, product.Id + "_BOOSTER", booster.Id);
					db.Entities.Add(new Entity() { Id = product.Id + "_BOX", Name = product.Id, Tags = new List<string>(), Components = new List<string>() { box.Id } });
					rewards.Rewards.Add(new RewardData() { Id = product.Id + ".box", RewardType = RewardType.BoxProduct, ProductId = product.Id + "_BOX", Amount = 1 });
				}
				// Every product has its currency cost (none for real money), which the vault's buy buttons read before buying.
				ProductCurrencyCostData cost = new ProductCurrencyCostData() { Id = product.Id + ".cost", SoftCurrency = product.Currency == "soft" ? product.Price : 0, HardCurrency = product.Currency == "hard" ? product.Price : 0, Rewards = new List<RewardData>() };
				components.ProductCurrencyCostDataTable.Add(cost);
				List<string> ids = new List<string>() { store.Id, iap.Id, rewards.Id, cost.Id };
				components.ProductStoreDataTable.Add(store);
				components.ProductIAPCostDataTable.Add(iap);
				components.RewardsDataTable.Add(rewards);
				db.Entities.Add(new Entity() { Id = product.Id, Name = product.Id, Tags = product.Tags, Components = ids });
			}
			// The vault's categories of products (ProductCategoryData).
			components.ProductCategoryDataTable = new List<ProductCategoryData>();
			foreach (GameData.CategoryEntry category in data.Categories)
			{
				ProductCategoryData categoryData = new ProductCategoryData() { Id = category.Id + ".category", LocalizedName = category.Id, Description = category.Id + "_DESC", LocalizedParams = new List<string>(), Dates = new List<DateRange>(), Productids = category.Products, Purchasable = true };
				components.ProductCategoryDataTable.Add(categoryData);
				Add(db, category.Id, categoryData.Id);
			}
			// The tiers (of colour mastery) that a setting names.
			components.TiersDataTable = new List<TiersData>();
			foreach (KeyValuePair<string, List<GameData.TierEntry>> tiers in data.Tiers)
			{
				TiersData tiersData = new TiersData() { Id = tiers.Key + ".tiers", Tiers = tiers.Value.Select((t, i) => new TierData() { Id = tiers.Key + "." + i, Min = t.Min, Max = t.Max }).ToList() };
				components.TiersDataTable.Add(tiersData);
				Add(db, tiers.Key, tiersData.Id);
			}
			// The planeswalkers' level progressions (LevelProgressionData): each level's total experience and the experience it adds.
			components.LevelProgressionDataTable = new List<LevelProgressionData>();
			foreach (KeyValuePair<string, List<int>> levels in data.Levels)
			{
				LevelProgressionData progression = new LevelProgressionData() { Id = levels.Key + ".levels", MaxLevel = levels.Value.Count,
					Levels = levels.Value.Select((xp, i) => new LevelInfo() { Level = i + 1, TotalExp = xp, AdditionalExp = i == 0 ? 0 : xp - levels.Value[i - 1] }).ToList() };
				components.LevelProgressionDataTable.Add(progression);
				Add(db, levels.Key, progression.Id);
			}
			// The activity log's static widgets (the data set's), which the main menu's feed reads beside the player's entries: the
			// daily reward, a message and an upcoming pack, each with its entry's priority; and the daily reward's calendar.
			components.ActivityLogStaticWidgetsDataTable = new List<ActivityLogStaticWidgetsData>() { new ActivityLogStaticWidgetsData() { Id = "ACTIVITY_LOG.widgets", Entries = data.ActivityLog.Select(w => w.Id).ToList() } };
			Add(db, "ACTIVITY_LOG", "ACTIVITY_LOG.widgets");
			ActivityLogWidgets(db, data);
			DailyRewardCalendar(db, data, DateTime.UtcNow);
			// The rewards of the players' messages (the gift a message's claim gives).
			foreach (GameData.MessageEntry message in data.Messages)
			{
				RewardsData reward = new RewardsData() { Id = message.Id + "_REWARD.rewards", Rewards = Rewards(message.Id + "_REWARD", message.Reward) };
				components.RewardsDataTable.Add(reward);
				Add(db, message.Id + "_REWARD", reward.Id);
			}
			// The planeswalkers' theme decks (DeckData), each with the reward its claim gives (RewardsData).
			foreach (GameData.ThemeDeckEntry theme in data.ThemeDecks)
			{
				DeckData deck = new DeckData() { Id = theme.Id + ".deck", DefaultName = theme.Id, PlaneswalkerId = theme.Planeswalker, Cards = theme.Cards };
				RewardsData reward = new RewardsData() { Id = theme.Id + ".rewards", Rewards = Rewards(theme.Id, theme.Reward) };
				components.DeckDataTable.Add(deck);
				components.RewardsDataTable.Add(reward);
				Add(db, theme.Id, deck.Id, reward.Id);
			}
			// The guild icons a guild is created with (no art: a blank placeholder).
			components.GuildIconDataTable = new List<GuildIconData>();
			foreach (string icon in data.GuildIcons)
			{
				GuildIconData iconData = new GuildIconData() { Id = icon + ".icon", IconPath = icon };
				components.GuildIconDataTable.Add(iconData);
				Add(db, icon, iconData.Id);
			}
			// The profile's avatars and titles, open to every player, which the profile's default settings name (no art: a blank placeholder).
			components.ProfileCustomizationItemData = new List<ProfileCustomizationItemData>();
			foreach (string avatar in data.ProfileCustomizations.Avatars)
			{
				ProfileCustomizationItemData avatarData = new ProfileCustomizationItemData() { Id = avatar + ".avatar", ItemType = ProfileCustomizationItemType.Avatar, DisplayAssetName = string.Empty, DisplayAssetSet = data.Series, Conditions = new List<ObjectiveCondition>() };
				components.ProfileCustomizationItemData.Add(avatarData);
				Add(db, avatar, avatarData.Id);
			}
			foreach (string title in data.ProfileCustomizations.Titles)
			{
				ProfileCustomizationItemData titleData = new ProfileCustomizationItemData() { Id = title + ".title", ItemType = ProfileCustomizationItemType.Title, DisplayTitleKeyName = title, Conditions = new List<ObjectiveCondition>() };
				components.ProfileCustomizationItemData.Add(titleData);
				Add(db, title, titleData.Id);
			}
			foreach (KeyValuePair<string, string> setting in data.GameConfiguration)
			{
				GameConfigurationData configuration = new GameConfigurationData() { Id = setting.Key + ".configuration", Name = setting.Key, Value = setting.Value };
				components.GameConfigurationDataTable.Add(configuration);
				Add(db, setting.Key, configuration.Id);
			}
			// The salvage values by rarity (SalvageConversionData), which the client reads on the setting "salvage_base_cost".
			SalvageConversionData salvage = new SalvageConversionData() { Id = "salvage_base_cost.salvage", Values = data.Salvage.ToDictionary(s => (Rarity)Enum.Parse(typeof(Rarity), s.Key), s => s.Value) };
			components.SalvageConversionDataTable = new List<SalvageConversionData>() { salvage };
			db.Entities.Find(e => e.Id == "salvage_base_cost").Components.Add(salvage.Id);
			// The reward of a rewarded invite (RewardsData), which the client reads on the setting "rewarded_invite_reward".
			RewardsData invite = new RewardsData() { Id = "rewarded_invite_reward.rewards", Rewards = Rewards("rewarded_invite_reward", data.InviteReward) };
			components.RewardsDataTable.Add(invite);
			db.Entities.Find(e => e.Id == "rewarded_invite_reward").Components.Add(invite.Id);
			// The card finder's order of its sources (EnumListData of CardFinderSourceType), which the client reads on the setting
			// "card_finder_priority": the setting's source names, comma separated.
			EnumListData priority = new EnumListData() { Id = "card_finder_priority.enumlist", EnumType = EnumType.CardFinderSourceType,
				Values = data.GameConfiguration["card_finder_priority"].Split(',').Select(s => (int)Enum.Parse(typeof(CardFinderSourceType), s.Trim())).ToList() };
			components.EnumListDataTable = new List<EnumListData>() { priority };
			db.Entities.Find(e => e.Id == "card_finder_priority").Components.Add(priority.Id);
			return db;
		}

		// Each static widget of the activity log, by its kind: the daily reward (its calendar's days are filled in by the client), a
		// message with its call to action, or an upcoming pack of a product, which its call to action buys.
		static void ActivityLogWidgets(DB db, GameData data)
		{
			Components components = db.Components;
			components.ActivityLogEntryDataTable = new List<ActivityLogEntryData>();
			components.ActivityLogDailyRewardDataTable = new List<ActivityLogDailyRewardData>();
			components.ActivityLogMessageDataTable = new List<ActivityLogMessageData>();
			components.ActivityLogCustomPackDataTable = new List<ActivityLogCustomPackData>();
			foreach (GameData.WidgetEntry widget in data.ActivityLog)
			{
				ActivityLogEntryData entry = new ActivityLogEntryData() { Id = widget.Id + ".entry", Priority = widget.Priority };
				components.ActivityLogEntryDataTable.Add(entry);
				string id = widget.Id + "." + widget.Kind;
				if (widget.Kind == "dailyReward")
				{
					components.ActivityLogDailyRewardDataTable.Add(new ActivityLogDailyRewardData() { Id = id, Entries = new List<string>() });
				}
				else if (widget.Kind == "message")
				{
					components.ActivityLogMessageDataTable.Add(new ActivityLogMessageData() { Id = id, Category = WidgetCategory.Message, Size = WidgetSize.medium, Title = widget.Title, Message = widget.Text,
						CallToAction1 = new CallToActionData() { Type = (CallToActionType)Enum.Parse(typeof(CallToActionType), widget.Action), Text = "Inbox_" + widget.Action } });
				}
				else
				{
					components.ActivityLogCustomPackDataTable.Add(new ActivityLogCustomPackData() { Id = id, Category = WidgetCategory.CustomPack, Size = WidgetSize.big, Title = widget.Title, Message = widget.Text,
						Caption = widget.Title, Picture = string.Empty, ProductId = widget.Product, CallToAction1 = new CallToActionData() { Type = CallToActionType.BuyProduct, Argument = widget.Product, Text = "Inbox_BuyProduct" } });
				}
				Add(db, widget.Id, entry.Id, id);
			}
		}

		// Each support's shield (its StatsData's; supports have no countdown) and its ability at each of its controller's upkeeps, and a
		// vanguard's keyword (its EvergreenData's Vanguard) and abilities: an ability charge when it is cast and at each of its
		// controller's upkeeps while it has none, and its activated abilities, the i-th used (OnCardAbilityActivated, the option i) while
		// it holds a charge: its action, the charge spent and its shield's change (GainSupportShield on itself, last: a shield brought to
		// 0 destroys it). The card's preprocessed data keeps each one's shield change ("VanguardShieldModify" and its index), which the
		// card's views and the AI read, as the game's card serializer writes it.
		static void Supports(DB db, GameData data)
		{
			Components components = db.Components;
			// An ability at each of its controller's upkeeps (on the support's controller's turn).
			Func<string, List<ConditionData>, ActionData, AbilityData> upkeep = (id, conditions, upkeepAction) => new AbilityData() { Id = id, SourceType = SourceType.Any, TriggerType = TriggerType.OnBeginUpkeep,
				TriggerTiming = TriggerTiming.After, Filter = new FilterData() { ControlType = ControlType.Control }, Conditions = conditions, Actions = new List<ActionData>() { upkeepAction } };
			// An ability charge gained or spent (on the card itself), and the condition on its charges.
			Func<bool, ActionData> charge = gain => new ActionData() { ActionType = ActionType.ConsumeAbilityCharge, TargetType = TargetType.AbilityCard, Count = 1, ExtraBoolValue = gain };
			Func<ComparisonType, List<ConditionData>> charges = comparison => new List<ConditionData>() { new ConditionData() { Type = ConditionType.AbilityCharge, SourceType = SourceType.This,
				Filter = new FilterData() { Count = new ComparisonValue() { ComparisonType = comparison, Value = 0 } } } };
			foreach (GameData.SupportEntry support in data.Supports)
			{
				components.StatsDataTable.Find(s => s.Id == support.Card + ".stats").Shield = support.Shield;
				CardData card = components.CardDataTable.Find(c => c.StaticID == support.Card);
				card.PreProcessedData = new Dictionary<string, string>();
				List<AbilityData> abilities = new List<AbilityData>();
				if (support.Upkeep != null)
				{
					abilities.Add(upkeep(support.Card + ".upkeep", new List<ConditionData>(), Action(support.Upkeep)));
				}
				if (support.Vanguard.Count > 0)
				{
					components.EvergreenDataTable.Find(e => e.Id == support.Card + ".evergreen").Types.Add(EvergreenType.Vanguard);
					abilities.Add(new AbilityData() { Id = support.Card + ".charge", SourceType = SourceType.This, TriggerType = TriggerType.OnCastCard, TriggerTiming = TriggerTiming.After, Conditions = new List<ConditionData>(), Actions = new List<ActionData>() { charge(true) } });
					abilities.Add(upkeep(support.Card + ".recharge", charges(ComparisonType.Equal), charge(true)));
				}
				for (int i = 0; i < support.Vanguard.Count; i++)
				{
					GameData.SupportAbilityEntry entry = support.Vanguard[i];
					abilities.Add(new AbilityData() { Id = support.Card + ".vanguard" + i, SourceType = SourceType.This, TriggerType = TriggerType.OnCardAbilityActivated, TriggerTiming = TriggerTiming.After,
						Filter = new FilterData() { ControlType = ControlType.Control, Count = new ComparisonValue() { ComparisonType = ComparisonType.Equal, Value = i } }, Conditions = charges(ComparisonType.Greater),
						Actions = new List<ActionData>() { Action(entry), charge(false), new ActionData() { ActionType = ActionType.GainSupportShield, TargetType = TargetType.AbilityCard, Count = entry.Shield } } });
					card.PreProcessedData["VanguardShieldModify" + i] = entry.Shield.ToString();
				}
				components.AbilityDataTable.AddRange(abilities);
				db.Entities.Find(e => e.Id == support.Card).Components.AddRange(abilities.Select(a => a.Id));
			}
		}

		// The daily reward's calendar of the month of the given day (its month counted from 0, as the client asks for it): a day each,
		// giving the data set's daily rewards in turn, as the claim route gives them.
		static void DailyRewardCalendar(DB db, GameData data, DateTime today)
		{
			db.Components.DailyRewardsDataTable = new List<DailyRewardsData>();
			for (int day = 0; day < DateTime.DaysInMonth(today.Year, today.Month); day++)
			{
				string id = "DAILY_REWARD_" + (day + 1);
				DailyRewardsData calendar = new DailyRewardsData() { Id = id + ".daily", Year = today.Year, Month = today.Month - 1, Index = day, Title = "DAILY_REWARD", Texture = string.Empty };
				RewardsData reward = new RewardsData() { Id = id + ".rewards", Rewards = Rewards(id, data.DailyRewards[day % data.DailyRewards.Count]) };
				db.Components.DailyRewardsDataTable.Add(calendar);
				db.Components.RewardsDataTable.Add(reward);
				Add(db, id, calendar.Id, reward.Id);
			}
		}

		// A grant of the data set (and its bonus) as the rewards the client shows.
		static List<RewardData> Rewards(string id, GameData.Grant grant)
		{
			List<RewardData> rewards = new List<RewardData>();
			for (int i = 0; grant != null; grant = grant.Bonus, i++)
			{
				rewards.Add(new RewardData() { Id = id + "." + i, RewardType = CurrencyReward(grant.Currency), Amount = grant.Amount });
			}
			return rewards;
		}

		/// <summary>
		/// The reward type of a currency of the data set ("soft", "hard", ...).
		/// </summary>
		public static RewardType CurrencyReward(string currency)
		{
			return (RewardType)Enum.Parse(typeof(RewardType), "Currency" + currency, true);
		}

		// An entity named by its id, with no tags, holding the given components.
		static void Add(DB db, string id, params string[] components)
		{
			db.Entities.Add(new Entity() { Id = id, Name = id, Tags = new List<string>(), Components = components.ToList() });
		}

		// An ability cast with its card or planeswalker: its one action.
		static AbilityData Ability(string id, ActionData action)
		{
			return new AbilityData() { Id = id, SourceType = SourceType.This, TriggerType = TriggerType.OnCastCard, TriggerTiming = TriggerTiming.After, Conditions = new List<ConditionData>(), Actions = new List<ActionData>() { action } };
		}

		// A data set's action (its ActionType's and TargetType's names).
		static ActionData Action(GameData.AbilityEntry entry)
		{
			return Action((ActionType)Enum.Parse(typeof(ActionType), entry.Action), (TargetType)Enum.Parse(typeof(TargetType), entry.Target), entry.Count);
		}

		// An action: the amount to its target. A target creature (TargetType.One) is one the opponent controls on the battlefield,
		// picked by the player or, for the AI, by the table's target reasoner.
		static ActionData Action(ActionType action, TargetType target, int count)
		{
			ActionData actionData = new ActionData() { ActionType = action, TargetType = target, Count = count };
			if (target == TargetType.One)
			{
				actionData.TargetFilter = new FilterData() { LocationType = LocationType.Battlefield, ControlType = ControlType.DontControl, Count = new ComparisonValue() { ComparisonType = ComparisonType.Equal, Value = 1 },
					CardTypeFilter = new CardTypeFilterData() { CardTypes = new List<CardType>() { CardType.Creature } } };
				actionData.TargetResolver = "Prefab_AI_TargetReasoner_Default_Neutral";
			}
			return actionData;
		}

		static ManaData Mana(string id, string color)
		{
			ManaData mana = new ManaData() { Id = id };
			typeof(ManaData).GetProperty(color).SetValue(mana, 1);
			return mana;
		}
	}
}
