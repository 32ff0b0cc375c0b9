// Part of the game server's stand-in (stubs/GameServer), not the real server: see Program.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PRIDEREN.Data;
using PRIDEREN.Guilds;
using PRIDEREN.Service;

namespace GameServer
{
	/// <summary>
	/// One player as the stand-in keeps it for the run.
	/// </summary>
	public class Player
	{
		public int AccountId;
		public string Identifier;
		public string Password;
		public string Token;
		public string CreatedAt;
		public string Name;
		public int Xp;
		public int Level = 1;
		public CurrencyInfo Currency = new CurrencyInfo();
		public Dictionary<string, CardInfo> Cards = new Dictionary<string, CardInfo>();
		public Dictionary<string, PlaneswalkerInfo> Planeswalkers = new Dictionary<string, PlaneswalkerInfo>();
		public Dictionary<string, DeckInfo> Decks = new Dictionary<string, DeckInfo>();
		public Dictionary<string, FavoriteDeckInfo> FavoriteDecks = new Dictionary<string, FavoriteDeckInfo>();
		public Dictionary<string, ClaimableRewardInfo> Claimables = new Dictionary<string, ClaimableRewardInfo>();
		public TutorialInfo Tutorials = new TutorialInfo();
		public ProgressionInfo Progression = new ProgressionInfo() { Planes = new List<PlaneInfo>(), Encounters = new List<EncounterInfo>(), Objectives = new List<ObjectiveInfo>(), Chapters = new List<ChapterInfo>() };
		public PlayerCustomData CustomData;
		public bool AcceptedAgreement;
		public int DailyRewardIndex;
		public int MaxPotions;
		public int UsedPotions;
		public long UsedPotionsTimestamp;
		public long DailyRewardLastClaimed;
		public HashSet<string> ClaimedMessages = new HashSet<string>();
		public HashSet<string> DismissedMessages = new HashSet<string>();
		public int GuildId;
		public List<string> EditGuildTokens = new List<string>();
		public string ReferralCode;
		public int ReferrerId;
		public int PrimaryReferrerId;
		public int RewardedInviteCount;
		public int Purchases;
		public string Encounter;
		public string EncounterPlaneswalker;
		public int EventBattle;
		public Dictionary<int, ServerUserEventV2> Events = new Dictionary<int, ServerUserEventV2>();
		public Dictionary<string, DeckInfo> EventDecks = new Dictionary<string, DeckInfo>();
		public Dictionary<string, string> EventPlaneswalkers = new Dictionary<string, string>();
		public string EncounterDeck;
	}

	/// <summary>
	/// Everything the stand-in keeps: players (the data set's event players among them), guilds and the events of
	/// the data set, and the conversions of a player to the client's response classes.
	/// </summary>
	public class World
	{
		public readonly GameData Data;
		public readonly Dictionary<string, Player> ByIdentifier = new Dictionary<string, Player>();
		public readonly Dictionary<string, Player> ByToken = new Dictionary<string, Player>();
		public readonly Dictionary<int, Player> ById = new Dictionary<int, Player>();
		public readonly Dictionary<int, Guild> Guilds = new Dictionary<int, Guild>();
		public readonly List<ServerEvent> Events = new List<ServerEvent>();
		public readonly long Started = NowMs();
		readonly Random _random = new Random(1);
		readonly Random _codes = new Random(2);
		int _nextAccountId = 1000;
		int _nextGuildId = 1;
		int _nextItemId = 1;

		static readonly JsonSerializer _json = JsonSerializer.Create(new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });

		public World(GameData data)
		{
			Data = data;
			long now = NowMs();
			foreach (GameData.EventEntry entry in data.Events)
			{
				Events.Add(new ServerEvent() { Id = entry.Id, StaticId = entry.StaticId, StartDate = now - 3600000L, EndDate = now + entry.Days * 86400000L, OptInDate = 0, Cost = entry.Cost, Currency = entry.Currency, PayToJoin = entry.Cost > 0, NbUsers = 0, ShowInActivityHUB = true, VisibleSegments = new List<SegmentData>() });
				// The players of the data set who joined the event, as a live server's other players: each with the cards of its
				// planeswalker's colour, their deck and the planeswalker assigned to the event's fight, and the points its wins earned.
				string node = entry.Id + "/" + Bundles.Node(entry.StaticId);
				foreach (GameData.EventPlayerEntry other in entry.Players)
				{
					Player player = CreatePlayer("event" + entry.Id + "-" + other.Name, Secret());
					player.Name = other.Name;
					string color = data.Planeswalkers.Find(p => p.Id == other.Planeswalker).Color;
					List<string> cards = data.Cards.Where(c => c.Color == color).Select(c => c.Id).ToList();
					foreach (string card in cards.Where(c => player.Cards.ContainsKey(c) == false)) AddCard(player, card);
					player.EventDecks[node] = new DeckInfo() { Id = NextItemId(), StaticId = other.Planeswalker + "_DECK", Name = other.Planeswalker + "_DECK", PlaneswalkerId = other.Planeswalker, IsThemeDeck = false,
						Cards = cards, Wishlist = new List<string>(), Completed = cards.Count == PRIDEREN.Constants.kMaxCardsInDeck };
					player.EventPlaneswalkers[node] = other.Planeswalker;
					Join(player, Events[Events.Count - 1]);
					player.Events[entry.Id].Score = other.Points;
					player.Events[entry.Id].Wins = other.Points / entry.WinScore;
				}
			}
			// The data set's guilds, each member a player of its own (who cannot log in), with the referral code it names; their
			// account ids come before the guests'.
			int guests = _nextAccountId;
			_nextAccountId = 1;
			foreach (GameData.GuildEntry entry in data.Guilds)
			{
				Guild guild = new Guild() { Id = _nextGuildId++, Name = entry.Name, IsPrivate = entry.Private, IconId = entry.Icon, CreatedAt = DateTimeOffset.UtcNow.ToString("o"), Members = new List<GuildMember>() };
				foreach (GameData.MemberEntry m in entry.Members)
				{
					Player member = CreatePlayer("member:" + m.Name, Secret());
					member.Name = m.Name;
					member.ReferralCode = m.ReferralCode ?? member.ReferralCode;
					member.GuildId = guild.Id;
					guild.Members.Add(new GuildMember() { Id = member.AccountId, Name = m.Name, Score = m.Score, Role = guild.Members.Count == 0 ? GuildRole.leader : GuildRole.member });
				}
				Guilds[guild.Id] = guild;
			}
			_nextAccountId = guests;
		}

		/// <summary>
		/// A player joins an event: no wins, no losses, no points yet.
		/// </summary>
		public void Join(Player player, ServerEvent serverEvent)
		{
			player.Events[serverEvent.Id] = new ServerUserEventV2() { EventId = serverEvent.Id, IsRewardClaimed = false, Wins = 0, Loss = 0, WinStreak = 0, Score = 0, Tier = 0, Team = 0 };
			serverEvent.NbUsers = serverEvent.NbUsers + 1;
		}

		/// <summary>
		/// The players who joined an event, ranked by the points their fights earned (among equal points, the first to have an account first).
		/// </summary>
		public List<ServerLeaderboardItem> Ranking(ServerEvent serverEvent)
		{
			List<ServerLeaderboardItem> ranking = ById.Values.Where(p => p.Events.ContainsKey(serverEvent.Id)).OrderByDescending(p => p.Events[serverEvent.Id].Score).ThenBy(p => p.AccountId)
				.Select(p => new ServerLeaderboardItem() { AccountId = p.AccountId, Name = p.Name, Score = p.Events[serverEvent.Id].Score }).ToList();
			for (int i = 0; i < ranking.Count; i++) ranking[i].Rank = i + 1;
			return ranking;
		}

		/// <summary>
		/// An event's leaderboard as a player sees it: the top ten, the two ranks above and below the player's, and the player's entry.
		/// </summary>
		public ServerUserLeaderboard Leaderboard(Player player, ServerEvent serverEvent)
		{
			List<ServerLeaderboardItem> ranking = Ranking(serverEvent);
			int at = ranking.FindIndex(r => r.AccountId == player.AccountId);
			ServerUserLeaderboard leaderboard = new ServerUserLeaderboard() { Top = ranking.Take(10).ToList(), AroundUser = at < 0 ? new List<ServerLeaderboardItem>() : ranking.Skip(Math.Max(0, at - 2)).Take(5).ToList() };
			if (at >= 0) leaderboard.Entry = ranking[at];
			return leaderboard;
		}

		public static long NowMs()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		public string Secret()
		{
			byte[] bytes = new byte[16];
			System.Security.Cryptography.RandomNumberGenerator.Fill(bytes);
			return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
		}

		public string NextItemId()
		{
			return (_nextItemId++).ToString();
		}

		public Player CreatePlayer(string identifier, string password)
		{
			Player player = new Player() { AccountId = _nextAccountId++, Identifier = identifier, Password = password, CreatedAt = DateTimeOffset.UtcNow.ToString("o") };
			// A new guest has no name yet: the game asks for one (PlayerNameState) and sets it.
			player.Name = string.Empty;
			player.ReferralCode = NewReferralCode();
			player.Currency.Soft = Data.Start.Soft;
			player.Currency.Hard = Data.Start.Hard;
			player.Currency.Elite = Data.Start.Elite;
			player.Currency.Basic = Data.Start.Basic;
			player.MaxPotions = Data.Start.Potions;
			// The profile's avatar and title: the default ones that the settings name.
			player.CustomData = new PlayerCustomData() { Avatar = Data.GameConfiguration["player_profile_customization_default_avatar_id"], Title = Data.GameConfiguration["player_profile_customization_default_title_id"] };
			foreach (string card in Data.Start.Cards)
			{
				AddCard(player, card);
			}
			foreach (string pw in Data.Start.Planeswalkers)
			{
				AddPlaneswalker(player, pw);
			}
			// The products a new player claims for free (the first booster).
			foreach (string product in Data.Start.Claimables)
			{
				ClaimableRewardInfo claimable = new ClaimableRewardInfo() { Id = NextItemId(), StaticId = product };
				player.Claimables[claimable.Id] = claimable;
			}
			// The favourite deck slots (as many as the setting "max_favorite_deck_slots"), each empty (the setting "empty_deck_slot_id").
			for (int i = 1; i <= int.Parse(Data.GameConfiguration[PRIDEREN.Constants.kMaxFavoriteDeckSlots]); i++)
			{
				FavoriteDeckInfo slot = new FavoriteDeckInfo() { Id = NextItemId(), StaticId = "FAVORITE_DECK_" + i, DeckId = Data.GameConfiguration["empty_deck_slot_id"] };
				player.FavoriteDecks[slot.Id] = slot;
			}
			// The story's planes, the first one open with its first encounter.
			foreach (string plane in Data.Encounters.Select(e => e.Plane).Distinct())
			{
				player.Progression.Planes.Add(new PlaneInfo() { Id = plane + ".plane", Unlocked = plane == Bundles.Plane,
					Encounters = Data.Encounters.Where(e => e.Plane == plane).Select(e => new EncounterInfo() { Id = e.Id, Unlocked = e == Data.Encounters[0], Completed = 0, Objectives = new List<ObjectiveInfo>() }).ToList() });
			}
			ByIdentifier[identifier] = player;
			ById[player.AccountId] = player;
			return player;
		}

		/// <summary>
		/// A referral code no other player has: eight letters and digits.
		/// </summary>
		string NewReferralCode()
		{
			const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
			string code;
			do
			{
				code = new string(Enumerable.Range(0, 8).Select(i => chars[_codes.Next(chars.Length)]).ToArray());
			}
			while (ById.Values.Any(p => p.ReferralCode == code));
			return code;
		}

		public void NewToken(Player player)
		{
			if (player.Token != null)
			{
				ByToken.Remove(player.Token);
			}
			player.Token = Secret();
			ByToken[player.Token] = player;
		}

		/// <summary>
		/// Gives the player a planeswalker and its first custom deck (its DefaultCustomDecks[0], the static deck of its
		/// colour's cards), holding the cards the player owns and wishing for the rest, as the client builds a deck's
		/// placeholder; the client plays the first complete one. Returns them as inventory items.
		/// </summary>
		public List<ServerItem> AddPlaneswalker(Player player, string staticId)
		{
			GameData.PlaneswalkerEntry entry = Data.Planeswalkers.Find(p => p.Id == staticId);
			PlaneswalkerInfo pw = new PlaneswalkerInfo() { Id = entry.Number.ToString(), StaticId = staticId, Xp = 0, DamageTaken = 0, ThemeDecks = new List<string>(), CustomDecks = new List<string>() };
			player.Planeswalkers[staticId] = pw;
			List<string> cards = Data.Cards.Where(c => c.Color == entry.Color).Select(c => c.Id).ToList();
			DeckInfo deck = new DeckInfo() { Id = NextItemId(), StaticId = staticId + "_DECK", Name = staticId + "_DECK", PlaneswalkerId = staticId, IsThemeDeck = false,
				Cards = cards.Where(player.Cards.ContainsKey).ToList(), Wishlist = cards.Where(c => player.Cards.ContainsKey(c) == false).ToList() };
			deck.Completed = deck.Cards.Count == PRIDEREN.Constants.kMaxCardsInDeck;
			player.Decks[deck.Id] = deck;
			pw.CustomDecks.Add(deck.Id);
			return new List<ServerItem>() { PlaneswalkerItem(pw), Item("deck", deck.StaticId, deck) };
		}

		public void AddCard(Player player, string staticId)
		{
			CardInfo card;
			if (player.Cards.TryGetValue(staticId, out card))
			{
				card.Quantity = card.Quantity + 1;
			}
			else
			{
				player.Cards[staticId] = new CardInfo() { Id = NextItemId(), StaticId = staticId, Quantity = 1, Xp = 0, BoosterIds = new List<BoosterId>() };
			}
		}

		/// <summary>
		/// Takes an amount of a currency off the player, or refuses when the player has too little.
		/// </summary>
		public void Spend(Player player, string currency, int amount)
		{
			if (Balance(player, currency) < amount)
			{
				throw new ServerError(406, "Not enough " + currency + " currency");
			}
			Add(player, currency, -amount);
		}

		public int Balance(Player player, string currency)
		{
			switch ((currency ?? string.Empty).ToLowerInvariant())
			{
			case "soft": return player.Currency.Soft;
			case "hard": return player.Currency.Hard;
			case "elite": return player.Currency.Elite;
			case "basic": return player.Currency.Basic;
			}
			throw new ServerError(400, "Unknown currency " + currency);
		}

		/// <summary>
		/// Gives a grant of the data set and its bonus.
		/// </summary>
		public void Add(Player player, GameData.Grant grant)
		{
			for (; grant != null; grant = grant.Bonus)
			{
				Add(player, grant.Currency, grant.Amount);
			}
		}

		public void Add(Player player, string currency, int amount)
		{
			switch ((currency ?? string.Empty).ToLowerInvariant())
			{
			case "soft": player.Currency.Soft = player.Currency.Soft + amount; return;
			case "hard": player.Currency.Hard = player.Currency.Hard + amount; return;
			case "elite": player.Currency.Elite = player.Currency.Elite + amount; return;
			case "basic": player.Currency.Basic = player.Currency.Basic + amount; return;
			}
			throw new ServerError(400, "Unknown currency " + currency);
		}

		/// <summary>
		/// Opens a booster: the cards the product guarantees, the rest drawn from its colours (all colours when it names none).
		/// </summary>
		public List<string> OpenBooster(Player player, GameData.ProductEntry product)
		{
			List<GameData.CardEntry> pool = Data.Pool(product);
			product.Guaranteed.ForEach(card => AddCard(player, card));
			List<string> cards = new List<string>(product.Guaranteed);
			cards.AddRange(Draw(player, pool, product.Cards - product.Guaranteed.Count));
			return cards;
		}

		/// <summary>
		/// Draws cards from a pool into the player's collection.
		/// </summary>
		public List<string> Draw(Player player, List<GameData.CardEntry> pool, int count)
		{
			List<string> drawn = new List<string>();
			for (int i = 0; i < count; i++)
			{
				string card = pool[_random.Next(pool.Count)].Id;
				AddCard(player, card);
				drawn.Add(card);
			}
			return drawn;
		}

		/// <summary>
		/// Client classes as JSON, the form ServerProfile.properties and ServerItem.properties take;
		/// only the fields their Thrift set flags mark go out.
		/// </summary>
		public static string Json(object value)
		{
			JToken token = JToken.FromObject(value, _json);
			foreach (JObject flags in token.SelectTokens("$..__isset").OfType<JObject>().ToList())
			{
				JObject owner = (JObject)flags.Parent.Parent;
				foreach (JProperty field in owner.Properties().ToList())
				{
					JToken isSet = flags.Properties().FirstOrDefault(f => string.Equals(f.Name, field.Name, StringComparison.OrdinalIgnoreCase));
					if (field.Name == "__isset" || (isSet != null && ((JProperty)isSet).Value.Type == JTokenType.Boolean && (bool)((JProperty)isSet).Value == false))
					{
						field.Remove();
					}
				}
			}
			return token.ToString(Formatting.None);
		}

		public ServerProfile Profile(Player player)
		{
			UserProfileInfo info = new UserProfileInfo();
			info.Id = player.AccountId.ToString(); // the profile's id, by which a visit asks for its guild
			info.Username = player.Name;
			info.Currency = player.Currency;
			info.Tutorials = player.Tutorials;
			info.DailyRewardIndex = player.DailyRewardIndex;
			info.DailyRewardLastClaimed = player.DailyRewardLastClaimed;
			info.MaxPotions = player.MaxPotions;
			info.UsedPotions = player.UsedPotions;
			info.UsedPotionsTimestamp = player.UsedPotionsTimestamp;
			info.AcceptedAgreement = player.AcceptedAgreement;
			info.Progression = player.Progression;
			if (player.CustomData != null)
			{
				info.PlayerCustomData = player.CustomData;
			}
			// Colour mastery, which the client reads against the tiers (setting "Current_TiersData"): the experience of the player's planeswalkers of each colour.
			Func<string, int> mastery = color => player.Planeswalkers.Values.Where(p => Data.Planeswalkers.Find(e => e.Id == p.StaticId).Color == color).Sum(p => p.Xp);
			info.ColorMasteryWhite = mastery("White");
			info.ColorMasteryBlue = mastery("Blue");
			info.ColorMasteryBlack = mastery("Black");
			info.ColorMasteryRed = mastery("Red");
			info.ColorMasteryGreen = mastery("Green");
			info.ReferralCode = player.ReferralCode;
			info.RewardedInviteCount = player.RewardedInviteCount;
			if (player.ReferrerId != 0)
			{
				info.ReferrerId = player.ReferrerId.ToString();
			}
			if (player.PrimaryReferrerId != 0)
			{
				info.PrimaryReferrerId = player.PrimaryReferrerId.ToString();
			}
			return new ServerProfile() { Account_id = player.AccountId, Display_name = player.Name, Xp_points = player.Xp, Level = player.Level, Start_level = 1, Properties = Json(info) };
		}

		/// <summary>
		/// A story encounter won: it counts one more completion and opens the next one of its plane, and the planes it unlocks
		/// (the data set's planeUnlocks), each with its first encounter.
		/// </summary>
		public void Complete(Player player, string encounterId)
		{
			List<EncounterInfo> story = player.Progression.Planes.Find(p => p.Encounters.Exists(e => e.Id == encounterId)).Encounters;
			int index = story.FindIndex(e => e.Id == encounterId);
			story[index].Completed = story[index].Completed + 1;
			if (index + 1 < story.Count)
			{
				story[index + 1].Unlocked = true;
			}
			foreach (string unlock in Data.Encounters.Find(e => e.Id == encounterId).PlaneUnlocks)
			{
				PlaneInfo plane = player.Progression.Planes.Find(p => p.Id == unlock + ".plane");
				plane.Unlocked = true;
				plane.Encounters[0].Unlocked = true;
			}
		}

		/// <summary>
		/// A story encounter's objective completed: kept in the encounter's progress, as the client reads it.
		/// </summary>
		public void CompleteObjective(Player player, string encounterId, string objectiveId)
		{
			EncounterInfo encounter = player.Progression.Planes.SelectMany(p => p.Encounters).First(e => e.Id == encounterId);
			ObjectiveInfo objective = encounter.Objectives.Find(o => o.Id == objectiveId);
			if (objective == null)
			{
				objective = new ObjectiveInfo() { Id = objectiveId, Unlocked = true };
				encounter.Objectives.Add(objective);
			}
			objective.Completed = true;
		}

		/// <summary>
		/// Experience won: the account's (its level by the setting "player_exp_requirement"), the planeswalker's, and as much to each
		/// card of the deck played, mastered when it reaches its rarity's setting "xp_to_mastery_". Returns the cards' experience as
		/// the client reads it (source "XpSource_CardXp"); the items changed and the cards newly mastered go into the lists.
		/// </summary>
		public List<ServerExpItem> GainExperience(Player player, PlaneswalkerInfo planeswalker, DeckInfo deck, int xp, List<ServerItem> changed, List<int> mastered)
		{
			player.Xp += xp;
			JArray steps = (JArray)JObject.Parse(Data.GameConfiguration["player_exp_requirement"])["progression"];
			int left = player.Xp;
			player.Level = 1;
			for (int need = 0; left >= (need = (int)steps.Last(s => player.Level >= int.Parse(((string)s["level"]).TrimEnd('+').Split('-')[0]))["xp"]); player.Level++)
			{
				left -= need;
			}
			ServerExpItem cards = new ServerExpItem() { Source_id = "XpSource_CardXp", Sources = new List<ServerExpSourceItem>() };
			foreach (string id in deck == null ? new List<string>() : deck.Cards.Distinct().Where(player.Cards.ContainsKey).ToList())
			{
				CardInfo card = player.Cards[id];
				int toMastery = int.Parse(Data.GameConfiguration["xp_to_mastery_" + Data.Cards.Find(c => c.Id == id).Rarity.ToLowerInvariant()]);
				if (card.Xp < toMastery && card.Xp + xp >= toMastery)
				{
					mastered.Add(int.Parse(card.Id));
				}
				card.Xp = card.Xp + xp;
				cards.Sources.Add(new ServerExpSourceItem() { SourceData = new ServerExpSourceData() { Static_id = id, Xp_received = xp, Mastered = card.Xp >= toMastery } });
				changed.Add(Item("card", id, card));
			}
			if (planeswalker != null)
			{
				planeswalker.Xp = planeswalker.Xp + xp;
			}
			return new List<ServerExpItem>() { cards };
		}

		public ServerItem Item(string type, string staticId, object info)
		{
			return new ServerItem() { Id = NextItemId(), Type = type, Static_id = staticId, Properties = Json(info) };
		}

		// A planeswalker as sent, its damage less the health regained since its damage's timestamp, as the client counts it: its data
		// set's regeneration for each whole config_regenerate_interval passed; the timestamp moves on by those intervals.
		public ServerItem PlaneswalkerItem(PlaneswalkerInfo planeswalker)
		{
			long interval = long.Parse(Data.GameConfiguration["config_regenerate_interval"]);
			long periods = Math.Max((NowMs() - planeswalker.DamageTakenTimestamp) / interval, 0);
			planeswalker.DamageTaken = (int)Math.Max(planeswalker.DamageTaken - periods * Data.Planeswalkers.Find(e => e.Id == planeswalker.StaticId).Regeneration, 0);
			planeswalker.DamageTakenTimestamp += periods * interval;
			return Item("planeswalker", planeswalker.StaticId, planeswalker);
		}

		public List<ServerItem> Inventory(Player player)
		{
			List<ServerItem> items = new List<ServerItem>();
			foreach (CardInfo card in player.Cards.Values) items.Add(Item("card", card.StaticId, card));
			foreach (PlaneswalkerInfo pw in player.Planeswalkers.Values) items.Add(PlaneswalkerItem(pw));
			foreach (DeckInfo deck in player.Decks.Values) items.Add(Item("deck", deck.StaticId ?? deck.Id, deck));
			foreach (FavoriteDeckInfo slot in player.FavoriteDecks.Values) items.Add(Item("favoriteDeck", slot.StaticId, slot));
			foreach (ClaimableRewardInfo claimable in player.Claimables.Values) items.Add(Item("claimableReward", claimable.StaticId, claimable));
			foreach (string token in player.EditGuildTokens) items.Add(new ServerItem() { Id = token, Type = "editGuildToken" });
			return items;
		}

		/// <summary>
		/// The player's state after a change: the profile, and the inventory items the change made.
		/// </summary>
		public MagicContext Context(Player player, List<ServerItem> changed = null)
		{
			return new MagicContext() { Profile = Profile(player), Inventory = changed ?? new List<ServerItem>(), ObjectiveRewardLogList = new List<ObjectiveRewardLog>() };
		}

		/// <summary>
		/// The cards boosters gave, each with the copies received and the boosters they came from.
		/// </summary>
		public List<ServerItem> BoosterItems(Player player, List<List<string>> boosters)
		{
			Dictionary<string, List<BoosterId>> from = new Dictionary<string, List<BoosterId>>();
			for (int i = 0; i < boosters.Count; i++)
			{
				foreach (string card in boosters[i])
				{
					if (from.ContainsKey(card) == false) from[card] = new List<BoosterId>();
					from[card].Add(new BoosterId() { Index = i });
				}
			}
			List<ServerItem> items = new List<ServerItem>();
			foreach (KeyValuePair<string, List<BoosterId>> card in from)
			{
				CardInfo owned = player.Cards[card.Key];
				items.Add(Item("card", card.Key, new CardInfo() { Id = owned.Id, StaticId = owned.StaticId, Quantity = card.Value.Count, Xp = owned.Xp, BoosterIds = card.Value }));
			}
			return items;
		}

		public ServiceResponseRetrieveProfile RetrieveProfile(Player player)
		{
			return new ServiceResponseRetrieveProfile() { Profile = Profile(player), Inventory = Inventory(player) };
		}

		public ServerEvent Event(string id)
		{
			ServerEvent serverEvent = Events.Find(e => e.Id.ToString() == id);
			if (serverEvent == null)
			{
				throw new ServerError(404, "Unknown event " + id);
			}
			return serverEvent;
		}

		public ServerExtendedUserEvent UserEvent(Player player, ServerEvent serverEvent)
		{
			ServerUserEventV2 userEvent;
			if (player.Events.TryGetValue(serverEvent.Id, out userEvent) == false)
			{
				throw new ServerError(404, "Event " + serverEvent.Id + " not joined");
			}
			// The player's progress in the event: its fight open, with the deck the player assigned to it.
			string node = Bundles.Node(serverEvent.StaticId);
			DeckInfo deck;
			player.EventDecks.TryGetValue(serverEvent.Id + "/" + node, out deck);
			// Its tiers, each completed once the player's points reach it; its place on the event's leaderboard; its room, the players who joined the event.
			List<GameData.EventTierEntry> tiers = Data.Events.Find(e => e.Id == serverEvent.Id).Progression;
			UserGameEventInfo progression = new UserGameEventInfo() { NumberOfPlayerInRoom = Ranking(serverEvent).Count, Encounters = new List<EncounterInfo>() { new EncounterInfo() { Id = node, Unlocked = true, Deck = deck, Objectives = new List<ObjectiveInfo>() } },
				Objectives = tiers.Select((t, i) => new ObjectiveInfo() { Id = Bundles.Tier(serverEvent.StaticId, i), Unlocked = true, Completed = userEvent.Score >= t.Points }).ToList() };
			ServerExtendedUserEvent extended = new ServerExtendedUserEvent() { UserEvent = userEvent, Progression = progression, TotalGuildScore = 0, Leaderboard = Leaderboard(player, serverEvent) };
			Guild guild;
			if (Guilds.TryGetValue(player.GuildId, out guild))
			{
				// The guild's standing in the event: its members who joined it, by their scores (ranked from 0, as the client counts a guild's members).
				List<GuildMember> members = guild.Members.Where(m => ById[m.Id].Events.ContainsKey(serverEvent.Id))
					.Select(m => new GuildMember() { Id = m.Id, Name = m.Name, Role = m.Role, Score = ById[m.Id].Events[serverEvent.Id].Score })
					.OrderByDescending(m => m.Score).ToList();
				for (int i = 0; i < members.Count; i++) members[i].Rank = i;
				extended.GuildEvent = new Guild() { Id = guild.Id, Name = guild.Name, IconId = guild.IconId, Members = members, Score = members.Sum(m => m.Score) };
				extended.TotalGuildScore = extended.GuildEvent.Score;
			}
			return extended;
		}

		/// <summary>
		/// The guilds by their score (their members' scores; the older first on a tie), each with its rank from 1, and each
		/// guild's members by their score with their rank from 0, as the client counts them (it shows a member's rank plus one).
		/// </summary>
		public List<Guild> Ranking()
		{
			foreach (Guild guild in Guilds.Values)
			{
				guild.Score = guild.Members.Sum(m => m.Score);
				List<GuildMember> members = guild.Members.OrderByDescending(m => m.Score).ToList();
				for (int i = 0; i < members.Count; i++) members[i].Rank = i;
			}
			List<Guild> ranked = Guilds.Values.OrderByDescending(g => g.Score).ThenBy(g => g.Id).ToList();
			for (int i = 0; i < ranked.Count; i++) ranked[i].Rank = i + 1;
			return ranked;
		}

		public Guild Guild(int id)
		{
			Ranking();
			Guild guild;
			if (Guilds.TryGetValue(id, out guild) == false)
			{
				throw new ServerError(404, "Unknown guild " + id);
			}
			return guild;
		}

		public Guild CreateGuild(Player player, string name, bool isPrivate, string iconId)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ServerError(400, "A guild needs a name");
			}
			if (Guilds.Values.Any(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)))
			{
				throw new ServerError(409, "A guild with this name exists");
			}
			if (player.GuildId != 0)
			{
				throw new ServerError(406, "Already in a guild");
			}
			Guild guild = new Guild() { Id = _nextGuildId++, Name = name, IsPrivate = isPrivate, IconId = iconId, Score = 0, Rank = 0, CreatedAt = DateTimeOffset.UtcNow.ToString("o"), Members = new List<GuildMember>() };
			guild.Members.Add(new GuildMember() { Id = player.AccountId, Name = player.Name, Score = 0, Role = GuildRole.leader });
			Guilds[guild.Id] = guild;
			player.GuildId = guild.Id;
			Ranking();
			return guild;
		}
	}
}
