// Part of the game server's stand-in (stubs/GameServer), not the real server: see Program.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PRIDEREN.Data;
using PRIDEREN.Guilds;
using PRIDEREN.Service;
using Thrift.Protocol;

namespace GameServer
{
	/// <summary>
	/// The routes of LorrorioBackend, each applied to the world it keeps.
	/// </summary>
	public class Routes
	{
		delegate TBase Handler(Call call, Match route);

		readonly World _world;
		public readonly Bundles Bundles;
		readonly List<Tuple<string, Regex, Handler>> _routes = new List<Tuple<string, Regex, Handler>>();

		void On(string method, string pattern, Handler handler)
		{
			_routes.Add(Tuple.Create(method, new Regex("^" + pattern + "$"), handler));
		}

		/// <summary>
		/// The kill switch document, served as the JSON the client reads.
		/// </summary>
		/// <summary>
		/// The build settings this server overrides (the configuration file BuildInfo downloads).
		/// </summary>
		public string Configuration
		{
			get { return _world.Data.Configuration.ToString(Newtonsoft.Json.Formatting.None); }
		}

		public string KillSwitch
		{
			get { return _world.Data.KillSwitch.ToString(Newtonsoft.Json.Formatting.None); }
		}

		public TBase Handle(Call call)
		{
			foreach (Tuple<string, Regex, Handler> route in _routes)
			{
				Match match = route.Item2.Match(call.Route);
				if (route.Item1 == call.Method && match.Success)
				{
					return route.Item3(call, match);
				}
			}
			throw new ServerError(404, "No route " + call.Method + " " + call.Route);
		}

		Player Me(Call call)
		{
			Player player;
			if (call.Token == null || _world.ByToken.TryGetValue(call.Token, out player) == false)
			{
				throw new ServerError(401, "Not logged in");
			}
			return player;
		}

		static ServiceResponseEmpty Empty()
		{
			return new ServiceResponseEmpty();
		}

		public Routes(World world)
		{
			_world = world;
			GameData data = world.Data;
			Bundles = new Bundles(data);

			// Versions and time
			On("GET", @"v1/version/([^/]*)/platform/([^/]*)", (c, m) => new VersionResponse()
			{
				Latest_client_version = data.ClientVersion,
				Latest_data_version = data.DataVersion,
				Current_server_version = "stand-in",
				Mandatory_update = new Version(Clean(m.Groups[1].Value)) < new Version(Clean(data.MinimumClientVersion)),
			});
			On("GET", @"v2/current/overridepush", (c, m) => new ServiceResponseOverrideDataVersion() { Version = data.OverrideDataVersion });
			On("GET", @"v2/overridepush/(\d+)/sdchanges", (c, m) => new ServiceResponseGetSdChanges() { Json = data.Overrides.ToString(Newtonsoft.Json.Formatting.None) });
			On("GET", @"v1/date", (c, m) => new ServiceQaGetTime() { Timestamp = World.NowMs() });
			// The PIN check stays in force: the stand-in knows no PIN.
			On("GET", @"v1/qa/pins/(.*)", (c, m) => { throw new ServerError(403, "Wrong PIN"); });

			// Accounts
			On("POST", @"v1/player/generateCredential", (c, m) =>
			{
				string identifier = Guid.NewGuid().ToString();
				world.CreatePlayer(identifier, world.Secret());
				return new ServiceResponseGenerateCredential() { Identifier = identifier, Password = world.ByIdentifier[identifier].Password };
			});
			On("POST", @"v1/player/init", (c, m) =>
			{
				ServiceRequestInit request = c.Body<ServiceRequestInit>();
				if (string.IsNullOrEmpty(request.Password))
				{
					throw new ServerError(401, "Facebook sign-in is not available");
				}
				Player player;
				bool isNew = false;
				if (world.ByIdentifier.TryGetValue(request.Identifier ?? string.Empty, out player) == false || player.Password != request.Password)
				{
					throw new ServerError(401, "Unknown identifier or wrong password");
				}
				isNew = player.Token == null;
				world.NewToken(player);
				return new ServiceResponseInit()
				{
					Account = new ServerAccount() { Account_id = player.AccountId, Token = player.Token, Identifier = player.Identifier, Is_new = isNew },
					Profile = world.Profile(player),
					Inventory = world.Inventory(player),
				};
			});
			On("POST", @"v1/player/fakeInit", (c, m) =>
			{
				ServiceRequestInit request = c.Body<ServiceRequestInit>();
				Player player;
				if (world.ByIdentifier.TryGetValue(request.Identifier ?? string.Empty, out player) && player.Password == request.Password)
				{
					return new ServiceResponseFakeInit() { Created_at = player.CreatedAt };
				}
				return new ServiceResponseFakeInit();
			});
			On("POST", @"v1/player/generateToken", (c, m) =>
			{
				ServiceRequestInit request = c.Body<ServiceRequestInit>();
				Player player;
				if (world.ByIdentifier.TryGetValue(request.Identifier ?? string.Empty, out player) == false || player.Password != request.Password)
				{
					throw new ServerError(401, "Unknown identifier or wrong password");
				}
				world.NewToken(player);
				return new ServerAccount() { Account_id = player.AccountId, Token = player.Token, Identifier = player.Identifier, Is_new = false };
			});
			On("PUT", @"v1/player/migrate", (c, m) => { Me(c); throw new ServerError(412, "Facebook is not available"); });

			// Profile
			On("GET", @"v1/player/show", (c, m) => world.RetrieveProfile(Me(c)));
			On("GET", @"v1/player/other/profile/(\d+)", (c, m) =>
			{
				Me(c);
				Player other;
				if (world.ById.TryGetValue(int.Parse(m.Groups[1].Value), out other) == false) throw new ServerError(404, "Unknown player");
				// Another player's profile, with its VIP subscription (none: the store's plans answer unpaid), which a visit shows.
				ServiceResponseRetrieveProfile answer = world.RetrieveProfile(other);
				answer.Profile.PlayerVipInfo = new PlayerVipInfo();
				return answer;
			});
			On("GET", @"v1/player/other/profile/name/(.*)", (c, m) =>
			{
				Me(c);
				string name = m.Groups[1].Value;
				return new ServiceResponsePlayerList() { Players = world.ById.Values.Where(p => p.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).Select(p => world.Profile(p)).ToList() };
			});
			On("GET", @"v1/player/segment", (c, m) => { Me(c); return new ServiceUserSegmentResponse() { Segments = new List<PlayerSegmentTagData>() }; });
			On("GET", @"v2/player/vipperiods", (c, m) => new ServiceResponseProfile() { Profile = world.Profile(Me(c)) });
			On("PUT", @"v1/player/name", (c, m) =>
			{
				Player player = Me(c);
				string name = c.Body<ServiceRequestChangeName>().Name;
				// Refused: an empty or long name, or one holding a word of the data set's refused ones (in any case).
				if (string.IsNullOrEmpty(name) || name.Length > 20 || data.RefusedNameWords.Exists(w => name.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0)) throw new ServerError(406, "This name is not allowed");
				player.Name = name;
				return Empty();
			});
			On("PUT", @"v1/player/tutorial", (c, m) => { Me(c).Tutorials = c.Body<ServiceRequestTutorial>().Tutorial ?? new TutorialInfo(); return Empty(); });
			On("PUT", @"v1/player/customizations", (c, m) => { Player p = Me(c); p.CustomData = c.Body<ServiceRequestUpdatePlayerCustomData>().CustomData; return world.RetrieveProfile(p); });
			// The agreement's answer travels in the change-name request's Name ("True"/"False").
			On("PUT", @"v1/player/agreement", (c, m) => { Player p = Me(c); p.AcceptedAgreement = c.Body<ServiceRequestChangeName>().Name == bool.TrueString; return world.RetrieveProfile(p); });
			On("DELETE", @"v1/qa/reset", (c, m) =>
			{
				Player player = Me(c);
				Player fresh = world.CreatePlayer(player.Identifier, player.Password);
				world.ById.Remove(fresh.AccountId);
				fresh.AccountId = player.AccountId;
				world.ById[player.AccountId] = fresh;
				world.NewToken(fresh);
				world.ByToken.Remove(fresh.Token);
				world.ByToken[player.Token] = fresh;
				fresh.Token = player.Token;
				return Empty();
			});
			On("PUT", @"v1/qa/currency", (c, m) => { ServiceAddCurrency request = c.Body<ServiceAddCurrency>(); world.Add(Me(c), request.Currency, request.Operation); return Empty(); });
			On("PUT", @"v1/qa/unlockAllCards", (c, m) => { Player p = Me(c); foreach (GameData.CardEntry card in data.Cards) { if (p.Cards.ContainsKey(card.Id) == false) world.AddCard(p, card.Id); } return Empty(); });
			On("PUT", @"v1/player/level_up/(.*)", (c, m) => { Player p = Me(c); p.Level = p.Level + 1; return world.Context(p); });
			// The player's messages (the data set's) not dismissed, each an entry of the activity log with its reward's gift, claimed or not.
			On("GET", @"v1/messages/users", (c, m) =>
			{
				Player player = Me(c);
				ActivityLogResponse log = new ActivityLogResponse() { Entries = new List<Entity>(), EntriesData = new List<ActivityLogEntryData>(), Messages = new List<ActivityLogMessageData>(), Results = new List<ActivityLogResultData>(), Pack = new ActivityLogCustomPackData(), Dates = new List<ActivityLogDateData>() };
				List<GameData.MessageEntry> messages = data.Messages.FindAll(e => player.DismissedMessages.Contains(e.Id) == false);
				foreach (GameData.MessageEntry message in messages)
				{
					log.Messages.Add(new ActivityLogMessageData() { Id = message.Id, Category = WidgetCategory.Message, Size = WidgetSize.medium, Title = message.Title, Message = message.Text, GiftId = message.Id + "_REWARD",
						Claimed = player.ClaimedMessages.Contains(message.Id), CallToAction1 = new CallToActionData() { Type = CallToActionType.CollectReward, Text = "Inbox_Collect" },
						CallToAction2 = new CallToActionData() { Type = CallToActionType.Dismiss, Text = "Inbox_Dismiss" } });
					log.EntriesData.Add(new ActivityLogEntryData() { Id = message.Id + ".entry", Priority = 2 });
					log.Entries.Add(new Entity() { Id = message.Id, Name = message.Id, Tags = new List<string>(), Components = new List<string>() { message.Id, message.Id + ".entry" } });
				}
				return new MessageResponse() { Messages = messages.Select(e => new Message() { Id = e.Id, Type = MessageType.Default, Claimed = player.ClaimedMessages.Contains(e.Id) }).ToList(), ActivityLog = log };
			});
			// The data set's store promotion of the type and segment asked for (none if the data set has none), its dates from the server's start.
			On("GET", @"v1/customevents/(\d+)/(.*)", (c, m) =>
			{
				Me(c);
				GameData.CustomEventEntry entry = data.CustomEvents.Find(e => (int)e.Type == int.Parse(m.Groups[1].Value) && e.Segment == m.Groups[2].Value);
				if (entry == null) return new ServiceResponseGetCustomEvent();
				return new ServiceResponseGetCustomEvent() { Event = new CustomEventData() { Id = entry.Id, Type = entry.Type, Active = entry.Active,
					Dates = new List<DateRange>() { new DateRange() { StartDate = world.Started - 3600000L, EndDate = world.Started + entry.Days * 86400000L } },
					Data = new CustomEventDiscountData() { DiscountTiers = entry.Tiers, Discounts = entry.Discounts } } };
			});

			// Decks and planeswalkers
			On("PUT", @"v1/decks", (c, m) =>
			{
				Player player = Me(c);
				DeckInfo deck = c.Body<ServiceRequestUpdateDeck>().Deck;
				if (deck == null) throw new ServerError(400, "No deck");
				if (string.IsNullOrEmpty(deck.Id)) deck.Id = world.NextItemId();
				foreach (string card in deck.Cards ?? new List<string>())
				{
					if (player.Cards.ContainsKey(card) == false) throw new ServerError(406, "Card " + card + " is not in the collection");
				}
				player.Decks[deck.Id] = deck;
				return new ServiceResponseUpdateDeck() { Deck = deck };
			});
			// A favourite deck slot the player owns takes the deck sent, or is emptied (the setting empty_deck_slot_id).
			On("PUT", @"v1/player/favorite-deck", (c, m) =>
			{
				Player player = Me(c);
				ServiceRequestUpdateDeckFavorite request = c.Body<ServiceRequestUpdateDeckFavorite>();
				FavoriteDeckInfo slot;
				if (player.FavoriteDecks.TryGetValue(request.FavoriteDeckId ?? string.Empty, out slot) == false) throw new ServerError(404, "Unknown favourite deck slot " + request.FavoriteDeckId);
				if (request.Deck != null && player.Decks.ContainsKey(request.Deck.Id ?? string.Empty) == false) throw new ServerError(404, "Unknown deck " + request.Deck.Id);
				slot.DeckId = request.Deck == null ? data.GameConfiguration["empty_deck_slot_id"] : request.Deck.Id;
				return Empty();
			});
			// The potions used, less those regenerated since the last use.
			Func<Player, long, int> potionsUsed = (player, now) =>
				Math.Max(player.UsedPotions - (int)((now - player.UsedPotionsTimestamp) / long.Parse(data.GameConfiguration["potion_regenerate_interval"])), 0);
			On("PUT", @"v1/planeswalker/regenerate", (c, m) =>
			{
				Player player = Me(c);
				string id = c.Body<ServiceRequestRegeneratePlaneswalker>().PlaneswalkerId.ToString();
				PlaneswalkerInfo pw = player.Planeswalkers.Values.FirstOrDefault(p => p.Id == id);
				if (pw == null) throw new ServerError(404, "Unknown planeswalker " + id);
				// A potion heals it: the potions used must leave one.
				long now = World.NowMs();
				int used = potionsUsed(player, now);
				if (used >= player.MaxPotions) throw new ServerError(406, "No potion left");
				player.UsedPotions = used + 1;
				player.UsedPotionsTimestamp = now;
				pw.DamageTaken = 0;
				return new ServiceResponseRegeneratePlaneswalker() { Profile = world.Profile(player), Planeswalker = world.PlaneswalkerItem(pw) };
			});

			// Store and rewards
			On("POST", @"v2/store/buy", (c, m) =>
			{
				Player player = Me(c);
				ServiceRequestBuy request = c.Body<ServiceRequestBuy>();
				GameData.ProductEntry product = data.Products.Find(p => p.Id == request.Item_id);
				if (product == null) throw new ServerError(404, "Unknown product " + request.Item_id);
				if (product.RealMoney) throw new ServerError(402, "This product is bought with real money through the store");
				if (product.Planeswalker != null && player.Planeswalkers.ContainsKey(product.Planeswalker)) throw new ServerError(409, "Planeswalker " + product.Planeswalker + " is owned");
				int quantity = Math.Max(1, request.Quantity);
				// A planeswalker's experience (its "xp"): so many units of the product, to the planeswalker the request names.
				if (product.Gives != null && product.Gives.Currency == "xp")
				{
					PlaneswalkerInfo pw = player.Planeswalkers.Values.FirstOrDefault(p => p.Id == request.PlaneswalkerId.ToString());
					if (pw == null) throw new ServerError(404, "Unknown planeswalker " + request.PlaneswalkerId);
					world.Spend(player, product.Currency, product.Price * quantity);
					pw.Xp = pw.Xp + product.Gives.Amount * quantity;
					return world.Context(player, new List<ServerItem>() { world.PlaneswalkerItem(pw) });
				}
				// Potions: so many units of the product's potions, taken off those used.
				if (product.Gives != null && product.Gives.Currency == "potion")
				{
					world.Spend(player, product.Currency, product.Price * quantity);
					long now = World.NowMs();
					player.UsedPotions = Math.Max(potionsUsed(player, now) - product.Gives.Amount * quantity, 0);
					player.UsedPotionsTimestamp = now;
					return world.Context(player);
				}
				// Edit guild tokens: so many of the product's, each an item whose id the guild's change then names.
				if (product.Gives != null && product.Gives.Currency == "editGuildToken")
				{
					world.Spend(player, product.Currency, product.Price * quantity);
					List<ServerItem> tokens = new List<ServerItem>();
					for (int i = 0; i < product.Gives.Amount * quantity; i++)
					{
						player.EditGuildTokens.Add(world.NextItemId());
						tokens.Add(new ServerItem() { Id = player.EditGuildTokens[player.EditGuildTokens.Count - 1], Type = "editGuildToken", Static_id = product.Id });
					}
					return world.Context(player, tokens);
				}
				world.Spend(player, product.Currency, product.Price * quantity);
				List<List<string>> boosters = new List<List<string>>();
				for (int i = 0; i < quantity; i++)
				{
					boosters.Add(world.OpenBooster(player, product));
				}
				player.Purchases++;
				List<ServerItem> items = world.BoosterItems(player, boosters);
				// A planeswalker's product gives the planeswalker and its deck.
				if (product.Planeswalker != null) items.AddRange(world.AddPlaneswalker(player, product.Planeswalker));
				return world.Context(player, items);
			});
			// Crafting: a booster of one colour (any for none) and rarity, paid with the crafting currency at the rarity's salvage value
			// (the cost the crafting screen shows: one card's value, as a salvaged duplicate's), of the craft product's cards.
			On("POST", @"v1/salvage/craft", (c, m) =>
			{
				Player player = Me(c);
				CraftRequest request = c.Body<CraftRequest>();
				List<GameData.CardEntry> pool = data.Cards.FindAll(card => (request.Color == ManaColor.None || card.Color == request.Color.ToString()) && card.Rarity == request.Rarity.ToString());
				if (request.NoDuplicates) pool = pool.FindAll(card => player.Cards.ContainsKey(card.Id) == false);
				if (pool.Count == 0) throw new ServerError(406, "No card to craft of that colour and rarity");
				world.Spend(player, data.Craft.Currency, data.Salvage[request.Rarity.ToString()]);
				List<string> drawn = world.Draw(player, pool, data.Craft.Cards);
				return world.Context(player, world.BoosterItems(player, new List<List<string>>() { drawn }));
			});
			// Real-money purchases: the stand-in validates no receipt, so each answers unpaid.
			On("POST", @"v2/store/(apple|google|solmevio)", (c, m) => { Me(c); throw new ServerError(402, "Unpaid: no receipt is validated"); });
			On("POST", @"v2/store/restore/(apple|google|solmevio)", (c, m) => world.Context(Me(c)));
			On("GET", @"v2/reward/daily", (c, m) =>
			{
				Player player = Me(c);
				long today = World.NowMs() / 86400000L;
				if (player.DailyRewardLastClaimed != 0 && player.DailyRewardLastClaimed / 86400000L == today)
				{
					throw new ServerError(409, "The daily reward was claimed today");
				}
				world.Add(player, data.DailyRewards[player.DailyRewardIndex % data.DailyRewards.Count]);
				player.DailyRewardIndex++;
				player.DailyRewardLastClaimed = World.NowMs();
				return world.Context(player);
			});
			// A claimable reward (a product given for free): claimed once, it opens the product's booster.
			On("GET", @"v2/reward/claim/(.*)", (c, m) =>
			{
				Player player = Me(c);
				ClaimableRewardInfo claimable;
				if (player.Claimables.TryGetValue(m.Groups[1].Value, out claimable) == false) throw new ServerError(404, "No reward " + m.Groups[1].Value);
				player.Claimables.Remove(claimable.Id);
				GameData.ProductEntry product = data.Products.Find(p => p.Id == claimable.StaticId);
				return world.Context(player, world.BoosterItems(player, new List<List<string>>() { world.OpenBooster(player, product) }));
			});
			// A theme deck of a planeswalker the player owns, completed once the player holds its cards: its claim gives its reward
			// once and keeps the deck, claimed, among the player's decks and the planeswalker's theme decks.
			On("POST", @"v2/themedeck/(.*)/claim", (c, m) =>
			{
				Player player = Me(c);
				GameData.ThemeDeckEntry theme = data.ThemeDecks.Find(t => t.Id == m.Groups[1].Value);
				PlaneswalkerInfo pw;
				if (theme == null || player.Planeswalkers.TryGetValue(theme.Planeswalker, out pw) == false) throw new ServerError(404, "No theme deck " + m.Groups[1].Value);
				if (player.Decks.Values.Any(d => d.StaticId == theme.Id)) throw new ServerError(409, "The theme deck's reward was claimed");
				if (theme.Cards.All(player.Cards.ContainsKey) == false) throw new ServerError(406, "The theme deck's cards are not all held");
				world.Add(player, theme.Reward);
				DeckInfo deck = new DeckInfo() { Id = world.NextItemId(), StaticId = theme.Id, Name = theme.Id, PlaneswalkerId = theme.Planeswalker, IsThemeDeck = true,
					Cards = new List<string>(theme.Cards), Wishlist = new List<string>(), Completed = true, RewardClaimed = true };
				player.Decks[deck.Id] = deck;
				pw.ThemeDecks.Add(deck.Id);
				return world.Context(player, new List<ServerItem>() { world.Item("deck", deck.StaticId, deck), world.PlaneswalkerItem(pw) });
			});
			// A message's reward, claimed once.
			On("POST", @"v1/messages/(.*)/users/claim", (c, m) =>
			{
				Player player = Me(c);
				GameData.MessageEntry message = data.Messages.Find(e => e.Id == m.Groups[1].Value);
				if (message == null) throw new ServerError(404, "No message " + m.Groups[1].Value);
				if (player.ClaimedMessages.Add(message.Id) == false) throw new ServerError(409, "The message's reward was claimed");
				world.Add(player, message.Reward);
				return new GiftResponse() { Profile = world.Profile(player), Inventory = new List<ServerItem>() };
			});
			// A message dismissed: the player's messages no longer list it.
			On("DELETE", @"v1/messages/(.*)/users", (c, m) =>
			{
				Player player = Me(c);
				if (data.Messages.Exists(e => e.Id == m.Groups[1].Value) == false || player.DismissedMessages.Add(m.Groups[1].Value) == false) throw new ServerError(404, "No message " + m.Groups[1].Value);
				return Empty();
			});
			// Duplicates: each copy past the first of a card goes, for the soft currency its rarity is worth.
			On("PUT", @"v1/salvage/salvagewithsoft", (c, m) =>
			{
				Player player = Me(c);
				List<ServerItem> changed = new List<ServerItem>();
				foreach (CardInfo card in player.Cards.Values.Where(k => k.Quantity > 1))
				{
					world.Add(player, "soft", (card.Quantity - 1) * data.Salvage[data.Cards.Find(e => e.Id == card.StaticId).Rarity]);
					card.Quantity = 1;
					changed.Add(world.Item("card", card.StaticId, card));
				}
				return new ServiceResponseConvertDuplicateCards() { Profile = world.Profile(player), Inventory = changed };
			});
			// An invite sent: counted and rewarded (the setting "rewarded_invite_reward"), up to the rewarded invites the settings allow.
			On("POST", @"v1/player/referral/invite", (c, m) =>
			{
				Player player = Me(c);
				if (player.RewardedInviteCount < int.Parse(data.GameConfiguration["rewarded_invite_max_count"])) { player.RewardedInviteCount++; world.Add(player, data.InviteReward); }
				return new ServiceResponseReferralInvite() { RewardedInviteCount = player.RewardedInviteCount };
			});
			// Another player's referral code, accepted once: the player's referrer (and the referrer's own), and the cards it gives.
			On("POST", @"v1/player/referral/(.*)", (c, m) =>
			{
				Player player = Me(c);
				Player referrer = world.ById.Values.FirstOrDefault(p => string.Equals(p.ReferralCode, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
				if (referrer == null) throw new ServerError(404, "This referral code does not exist");
				if (referrer == player) throw new ServerError(403, "This is your own referral code");
				if (player.ReferrerId != 0) throw new ServerError(409, "You have already used a referral code");
				player.ReferrerId = referrer.AccountId;
				player.PrimaryReferrerId = referrer.ReferrerId;
				List<ServerItem> added = new List<ServerItem>();
				foreach (string card in data.ReferralRewards)
				{
					world.AddCard(player, card);
					added.Add(world.Item("card", card, player.Cards[card]));
				}
				ServiceResponseReferralCodeValidation answer = new ServiceResponseReferralCodeValidation() { ReferrerId = referrer.AccountId.ToString(), AddedRewards = added };
				if (referrer.ReferrerId != 0) answer.PrimaryReferrerId = referrer.ReferrerId.ToString();
				return answer;
			});

			// Story encounters
			On("POST", @"v1/encounters/([^/]+)", (c, m) =>
			{
				Player player = Me(c);
				ServiceRequestStartGame request = c.Body<ServiceRequestStartGame>();
				if (data.Encounters.Exists(e => e.Id == m.Groups[1].Value) == false) throw new ServerError(404, "Unknown encounter " + m.Groups[1].Value);
				PlaneswalkerInfo pw = player.Planeswalkers.Values.FirstOrDefault(p => p.Id == request.PlaneswalkerId.ToString());
				if (pw == null) throw new ServerError(404, "Unknown planeswalker " + request.PlaneswalkerId);
				player.Encounter = m.Groups[1].Value;
				player.EncounterDeck = request.DeckId.ToString();
				player.EncounterPlaneswalker = pw.StaticId;
				return new ServiceResponseStartGame() { Profile = world.Profile(player), Planeswalker = world.PlaneswalkerItem(pw) };
			});
			// An abandoned story encounter leaves its planeswalker a tenth (rounded) of the health it had left after the damage taken: the
			// client sends its whole damage (its maximum health less its health), the stored damage included, so that is counted once.
			On("DELETE", @"v1/encounters/abandon", (c, m) =>
			{
				Player p = Me(c);
				if (p.Encounter != null)
				{
					PlaneswalkerInfo pw = p.Planeswalkers[p.EncounterPlaneswalker];
					// Its maximum health as the game computes it: the base health and LevelHp for each level its experience passed.
					GameData.PlaneswalkerEntry entry = data.Planeswalkers.Find(e => e.Id == pw.StaticId);
					int hp = entry.Hp + (data.Levels.Values.First().Count(xp => xp <= pw.Xp) - 1) * entry.LevelHp;
					int left = Math.Max(hp - Math.Max(pw.DamageTaken, c.Body<ServiceRequestAbandonBattle>().DamagesTaken), 0);
					pw.DamageTaken = hp - (int)Math.Round(left * 0.1f);
					pw.DamageTakenTimestamp = World.NowMs();
				}
				p.Encounter = null;
				return Empty();
			});
			On("DELETE", @"v1/encounters/([^/]+)", (c, m) =>
			{
				Player player = Me(c);
				ServiceRequestEndGame request = c.Body<ServiceRequestEndGame>();
				if (player.Encounter != m.Groups[1].Value) throw new ServerError(409, "Encounter " + m.Groups[1].Value + " was not started");
				player.Encounter = null;
				GameData.EncounterEntry encounter = data.Encounters.Find(e => e.Id == m.Groups[1].Value);
				PlaneswalkerInfo pw = player.Planeswalkers.Values.FirstOrDefault(p => p.Id == request.PlaneswalkerId.ToString());
				if (pw != null)
				{
					pw.DamageTaken = request.DamagesTaken;
					pw.DamageTakenTimestamp = World.NowMs();
				}
				if (request.Win)
				{
					world.Complete(player, encounter.Id);
				}
				// The encounter's objective (data set: its win objective) that the client completed gives its reward, the data set's coins and experience, as the client counts them:
				// the experience to the account, the planeswalker and the cards of the deck played.
				List<ServerItem> changed = new List<ServerItem>();
				List<int> mastered = new List<int>();
				List<ServerExpItem> xpChanges = new List<ServerExpItem>();
				if (request.CompletedObjectivesId != null && request.CompletedObjectivesId.Contains(encounter.Id + "_WIN"))
				{
					world.Add(player, "soft", encounter.RewardSoft);
					DeckInfo deck;
					player.Decks.TryGetValue(player.EncounterDeck ?? string.Empty, out deck);
					xpChanges = world.GainExperience(player, pw, deck, encounter.Xp, changed, mastered);
					world.CompleteObjective(player, encounter.Id, encounter.Id + "_WIN");
				}
				if (pw != null) changed.Add(world.PlaneswalkerItem(pw));
				return new ServiceResponseEndGame() { Profile = world.Profile(player), Inventory = changed, MasteredCardIds = mastered, XpChanges = xpChanges };
			});

			// Events
			On("GET", @"v1/events", (c, m) => { Me(c); return new ServiceResponseGetEvents() { EventList = world.Events }; });
			On("GET", @"v2/userevents", (c, m) =>
			{
				Player player = Me(c);
				return new ServerExtendedUserEvents() { ExtendedUserEvents = player.Events.Keys.Select(id => world.UserEvent(player, world.Event(id.ToString()))).ToList() };
			});
			On("GET", @"v2/userevents/(\d+)", (c, m) => { Player p = Me(c); return world.UserEvent(p, world.Event(m.Groups[1].Value)); });
			On("POST", @"v2/events/(\d+)", (c, m) =>
			{
				Player player = Me(c);
				ServerEvent serverEvent = world.Event(m.Groups[1].Value);
				if (player.Events.ContainsKey(serverEvent.Id)) throw new ServerError(409, "Event already joined");
				if (serverEvent.Cost > 0) world.Spend(player, serverEvent.Currency, serverEvent.Cost);
				world.Join(player, serverEvent);
				return world.UserEvent(player, serverEvent);
			});
			On("POST", @"v2/events/(\d+)/battle", (c, m) =>
			{
				Player player = Me(c);
				ServerEvent serverEvent = world.Event(m.Groups[1].Value);
				world.UserEvent(player, serverEvent);
				if (World.NowMs() > serverEvent.EndDate) throw new ServerError(412, "The event is over");
				ServiceRequestStartBattle request = c.Body<ServiceRequestStartBattle>();
				PlaneswalkerInfo pw = player.Planeswalkers.Values.FirstOrDefault(p => p.Id == request.PlaneswalkerId.ToString());
				player.EventBattle = serverEvent.Id;
				player.EncounterPlaneswalker = pw == null ? null : pw.StaticId;
				return new ServiceResponseStartBattle() { Profile = world.Profile(player), Planeswalker = pw == null ? null : world.PlaneswalkerItem(pw) };
			});
			On("DELETE", @"v2/events/battle", (c, m) =>
			{
				Player player = Me(c);
				if (player.EventBattle == 0) throw new ServerError(409, "No event battle was started");
				ServerEvent serverEvent = world.Event(player.EventBattle.ToString());
				player.EventBattle = 0;
				ServerUserEventV2 userEvent = player.Events[serverEvent.Id];
				GameStats stats = c.Body<ServiceRequestEndBattle>().GameStats;
				List<RewardLog> rewards = new List<RewardLog>();
				if (stats != null && stats.Win)
				{
					int score = data.Events.Find(e => e.Id == serverEvent.Id).WinScore;
					userEvent.Wins = userEvent.Wins + 1;
					userEvent.WinStreak = userEvent.WinStreak + 1;
					userEvent.Score = userEvent.Score + score;
					rewards.Add(new RewardLog() { RewardType = RewardType.EventScore, RewardId = serverEvent.StaticId, Amount = score, IsBonus = false });
				}
				else
				{
					userEvent.Loss = userEvent.Loss + 1;
					userEvent.WinStreak = 0;
				}
				MagicContext context = world.Context(player);
				context.ExtendedUserEvent = world.UserEvent(player, serverEvent);
				context.ObjectiveRewardLogList.Add(new ObjectiveRewardLog() { ObjectiveId = serverEvent.StaticId, RewardLogList = rewards });
				// The fight's damage (the client counts it from the fight's start) is added to the planeswalker's, as a story encounter's end keeps it.
				PlaneswalkerInfo pw;
				if (stats != null && player.Planeswalkers.TryGetValue(player.EncounterPlaneswalker ?? string.Empty, out pw))
				{
					pw.DamageTaken = pw.DamageTaken + stats.DamagesTaken;
					pw.DamageTakenTimestamp = World.NowMs();
					context.Inventory.Add(world.PlaneswalkerItem(pw));
				}
				return new ServiceResponseEndBattle() { Context = context, MasteredCardIds = new List<int>(), XpChanges = new List<ServerExpItem>() };
			});
			On("GET", @"v2/events/(\d+)/([^/]+)/match", (c, m) =>
			{
				Player player = Me(c);
				ServerEvent serverEvent = world.Event(m.Groups[1].Value);
				int score = world.UserEvent(player, serverEvent).UserEvent.Score;
				Player opponent = world.ById.Values.Where(p => p != player && p.Events.ContainsKey(serverEvent.Id)).OrderBy(p => Math.Abs(p.Events[serverEvent.Id].Score - score)).FirstOrDefault();
				if (opponent == null) throw new ServerError(404, "No opponent in the event yet");
				string node = m.Groups[1].Value + "/" + m.Groups[2].Value, pw;
				DeckInfo deck;
				PlaneswalkerInfo planeswalker = opponent.EventPlaneswalkers.TryGetValue(node, out pw) ? opponent.Planeswalkers[pw] : opponent.Planeswalkers.Values.First();
				if (opponent.EventDecks.TryGetValue(node, out deck) == false) deck = opponent.Decks.Values.FirstOrDefault();
				return new ServiceResponseEventMatch() { LeaderboardEntry = world.Ranking(serverEvent).Find(r => r.AccountId == opponent.AccountId), PlayerPlaneswalker = player.EventPlaneswalkers.TryGetValue(node, out pw) ? player.Planeswalkers[pw] : null, Planeswalker = planeswalker, Deck = deck };
			});
			On("PUT", @"v2/events/(\d+)/\[(.*)\]/deck", (c, m) =>
			{
				Player player = Me(c);
				world.UserEvent(player, world.Event(m.Groups[1].Value));
				DeckInfo deck = c.Body<ServiceRequestEventAssignDeck>().Deck;
				if (deck == null) throw new ServerError(400, "No deck");
				foreach (string node in m.Groups[2].Value.Split(',')) player.EventDecks[m.Groups[1].Value + "/" + node.Trim('"')] = deck;
				return Empty();
			});
			On("PUT", @"v2/events/(\d+)/([^/]+)/planeswalker", (c, m) =>
			{
				Player player = Me(c);
				world.UserEvent(player, world.Event(m.Groups[1].Value));
				string planeswalker = c.Body<ServiceRequestEventAssignPlaneswalker>().StaticPlaneswalkerId;
				if (player.Planeswalkers.ContainsKey(planeswalker ?? string.Empty) == false) throw new ServerError(404, "Unknown planeswalker " + planeswalker);
				player.EventPlaneswalkers[m.Groups[1].Value + "/" + m.Groups[2].Value] = planeswalker;
				return Empty();
			});
			On("DELETE", @"v2/events/battle/abandon", (c, m) => { Player p = Me(c); if (p.EventBattle != 0) p.Events[p.EventBattle].Loss = p.Events[p.EventBattle].Loss + 1; p.EventBattle = 0; return Empty(); });
			On("POST", @"v2/events/(\d+)/activity", (c, m) => { Me(c); return Empty(); });
			// The event's teams, each scoring the points of its players.
			On("GET", @"v2/events/(\d+)/getscores", (c, m) =>
			{
				Me(c);
				ServerEvent serverEvent = world.Event(m.Groups[1].Value);
				return new ServiceResponseLeaderboardTeams() { Teams = world.ById.Values.Where(p => p.Events.ContainsKey(serverEvent.Id)).GroupBy(p => p.Events[serverEvent.Id].Team).OrderBy(t => t.Key)
					.Select(t => new LeaderboardTeamItem() { Team = t.Key, Score = t.Sum(p => p.Events[serverEvent.Id].Score) }).ToList() };
			});
			On("PUT", @"v2/userevents/(\d+)", (c, m) =>
			{
				Player player = Me(c);
				ServerUserEventV2 userEvent = world.UserEvent(player, world.Event(m.Groups[1].Value)).UserEvent;
				userEvent.Team = c.Body<ServiceRequestUpdateTeam>().Team;
				return new ServiceResponseUpdateTeam() { UserEvent = userEvent };
			});
			On("DELETE", @"v2/userevents/(\d+)", (c, m) =>
			{
				Player player = Me(c);
				ServerEvent serverEvent = world.Event(m.Groups[1].Value);
				ServerExtendedUserEvent userEvent = world.UserEvent(player, serverEvent);
				player.Events.Remove(serverEvent.Id);
				MagicContext context = world.Context(player);
				context.ExtendedUserEvent = userEvent;
				return new ServiceResponseEndEvent() { Context = context };
			});
			On("POST", @"v2/userevents/(\d+)/claim", (c, m) =>
			{
				Player player = Me(c);
				ServerEvent serverEvent = world.Event(m.Groups[1].Value);
				ServerExtendedUserEvent userEvent = world.UserEvent(player, serverEvent);
				if (userEvent.UserEvent.IsRewardClaimed) throw new ServerError(409, "The event reward was claimed");
				// The highest tier that the player's points reached gives its reward, once.
				List<GameData.EventTierEntry> tiers = data.Events.Find(e => e.Id == serverEvent.Id).Progression;
				int tier = tiers.FindLastIndex(t => userEvent.UserEvent.Score >= t.Points);
				if (tier < 0) throw new ServerError(406, "No tier of the event reached");
				GameData.Grant reward = tiers[tier].Reward;
				world.Add(player, reward);
				userEvent.UserEvent.IsRewardClaimed = true;
				MagicContext context = world.Context(player);
				context.ExtendedUserEvent = userEvent;
				context.ObjectiveRewardLogList.Add(new ObjectiveRewardLog() { ObjectiveId = Bundles.Tier(serverEvent.StaticId, tier), RewardLogList = new List<RewardLog>() {
					new RewardLog() { RewardType = Bundles.CurrencyReward(reward.Currency), RewardId = Bundles.Tier(serverEvent.StaticId, tier), Amount = reward.Amount, IsBonus = false } } });
				return new ServiceResponseEndEvent() { Context = context };
			});

			// Guilds
			On("POST", @"v2/guilds", (c, m) =>
			{
				CreateGuildRequest request = c.Body<CreateGuildRequest>();
				return new CreateGuildResponse() { Guild = world.CreateGuild(Me(c), request.Name, request.IsPrivate, request.IconId) };
			});
			On("GET", @"v2/guilds", (c, m) =>
			{
				Me(c);
				string name = c.Query["name"];
				IEnumerable<Guild> guilds = world.Ranking();
				if (name != null) guilds = guilds.Where(g => g.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
				else if (c.Query["sortBy"] == "rank") guilds = guilds.Skip(int.Parse(c.Query["start"] ?? "0"));
				else guilds = guilds.Where(g => g.IsPrivate == false);
				return new SearchGuildsResponse() { Guilds = guilds.ToList() };
			});
			On("GET", @"v2/guilds/(\d+)", (c, m) => { Me(c); return new GetGuildDataResponse() { Guild = world.Guild(int.Parse(m.Groups[1].Value)) }; });
			On("PUT", @"v2/guilds/(\d+)", (c, m) =>
			{
				Player player = Me(c);
				Guild guild = world.Guild(int.Parse(m.Groups[1].Value));
				if (guild.Members.Exists(g => g.Id == player.AccountId && g.Role == GuildRole.leader) == false) throw new ServerError(403, "Only the leader changes the guild");
				ModifyGuildRequest request = c.Body<ModifyGuildRequest>();
				// A change is paid with an edit guild token of the player's (402 without), and takes no other guild's name (409).
				if (player.EditGuildTokens.Contains(request.TokenId ?? string.Empty) == false) throw new ServerError(402, "No edit guild token " + request.TokenId);
				if (world.Guilds.Values.Any(g => g != guild && string.Equals(g.Name, request.Name, StringComparison.OrdinalIgnoreCase))) throw new ServerError(409, "A guild with this name exists");
				player.EditGuildTokens.Remove(request.TokenId);
				guild.Name = request.Name;
				guild.IsPrivate = request.IsPrivate;
				guild.IconId = request.IconId;
				return new ModifyGuildResponse() { Guild = guild };
			});
			On("POST", @"v2/guilds/(\d+)/join", (c, m) =>
			{
				Player player = Me(c);
				Guild guild = world.Guild(int.Parse(m.Groups[1].Value));
				if (player.GuildId != 0) throw new ServerError(406, "Already in a guild");
				if (guild.IsPrivate) throw new ServerError(403, "The guild is private");
				if (guild.Members.Count >= int.Parse(data.GameConfiguration["guild_max_members"])) throw new ServerError(412, "The guild is full");
				guild.Members.Add(new GuildMember() { Id = player.AccountId, Name = player.Name, Score = 0, Role = GuildRole.member });
				player.GuildId = guild.Id;
				world.Ranking();
				return new JoinGuildResponse() { Guild = guild };
			});
			On("POST", @"v2/guilds/(\d+)/leave", (c, m) =>
			{
				Player player = Me(c);
				Guild guild = world.Guild(int.Parse(m.Groups[1].Value));
				int leaving = c.Body<LeaveGuildRequest>().PlayerId;
				if (leaving != player.AccountId && guild.Members.Exists(g => g.Id == player.AccountId && g.Role == GuildRole.leader) == false) throw new ServerError(403, "Only the leader removes a member");
				if (guild.Members.RemoveAll(g => g.Id == leaving) == 0) throw new ServerError(404, "Not a member");
				Player left;
				if (world.ById.TryGetValue(leaving, out left)) left.GuildId = 0;
				// A guild without members is no more; one without its leader is led by its best member.
				if (guild.Members.Count == 0) world.Guilds.Remove(guild.Id);
				else if (guild.Members.Exists(g => g.Role == GuildRole.leader) == false) guild.Members.OrderByDescending(g => g.Score).First().Role = GuildRole.leader;
				world.Ranking();
				return new LeaveGuildResponse() { Guild = guild };
			});
			On("PUT", @"v2/guilds/(\d+)/changeleader", (c, m) =>
			{
				Player player = Me(c);
				Guild guild = world.Guild(int.Parse(m.Groups[1].Value));
				GuildMember next = guild.Members.Find(g => g.Id == c.Body<ModifyGuildLeaderRequest>().PlayerId);
				GuildMember leader = guild.Members.Find(g => g.Id == player.AccountId && g.Role == GuildRole.leader);
				if (leader == null || next == null) throw new ServerError(403, "Only the leader names a member leader");
				leader.Role = GuildRole.member;
				next.Role = GuildRole.leader;
				return new ModifyGuildResponse() { Guild = guild };
			});
			On("GET", @"v2/guilds/(\d+)/logs", (c, m) => { Me(c); world.Guild(int.Parse(m.Groups[1].Value)); return new GetGuildLogResponse() { Logs = new List<LogEntry>() }; });
			On("GET", @"v2/player-guild", (c, m) =>
			{
				Player player = Me(c);
				if (player.GuildId == 0) throw new ServerError(404, "Not in a guild");
				return new GetPlayerGuildResponse() { Guild = world.Guild(player.GuildId) };
			});
			On("GET", @"v2/player-guild/leaderboard", (c, m) =>
			{
				Player player = Me(c);
				List<ServerLeaderboardItem> top = world.Ranking().Select(g => new ServerLeaderboardItem() { AccountId = g.Id, Name = g.Name, Rank = g.Rank, Score = g.Score }).ToList();
				// Around the player's guild: the two guilds above it and the two below (none without a guild).
				int at = top.FindIndex(e => e.AccountId == player.GuildId);
				int from = Math.Max(0, at - 2);
				List<ServerLeaderboardItem> around = at < 0 ? new List<ServerLeaderboardItem>() : top.GetRange(from, Math.Min(top.Count, at + 3) - from);
				return new ServerUserLeaderboard() { Top = top, AroundUser = around };
			});
			// The event's leaderboard: its players ranked by their points.
			On("GET", @"v2/player-guild/event-leaderboard/(\d+)", (c, m) => { Player p = Me(c); return world.Leaderboard(p, world.Event(m.Groups[1].Value)); });
			On("GET", @"v2/player-guild/(\d+)", (c, m) =>
			{
				Me(c);
				Player other;
				if (world.ById.TryGetValue(int.Parse(m.Groups[1].Value), out other) == false) throw new ServerError(404, "Unknown player");
				if (other.GuildId == 0) throw new ServerError(404, "Not in a guild");
				return new GetPlayerGuildResponse() { Guild = world.Guild(other.GuildId) };
			});
		}

		static string Clean(string version)
		{
			string digits = new string((version ?? "0").TakeWhile(ch => char.IsDigit(ch) || ch == '.').ToArray()).Trim('.');
			return digits.Contains(".") ? digits : (digits.Length == 0 ? "0" : digits) + ".0";
		}
	}
}
