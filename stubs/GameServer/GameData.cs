// Part of the game server's stand-in (stubs/GameServer), not the real server: see Program.cs.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace GameServer
{
	/// <summary>
	/// The small data set made for this stand-in (data/gamedata.json): versions, the starting
	/// profile, cards of each colour, planeswalkers, encounters, store products, daily rewards,
	/// events (their progression and the players who joined them), guild icons, profile avatars and titles, the words a player's
	/// name may not hold, the players' messages and the activity log's static widgets, other players' guilds, the referral's
	/// rewards, the planeswalkers' theme decks and the supports' shields and vanguard abilities.
	/// </summary>
	public class GameData
	{
		public class StartData { public int Soft; public int Hard; public int Elite; public int Basic; public int Potions; public List<string> Claimables = new List<string>(); public List<string> Planeswalkers; public List<string> Cards; }
		public class CardEntry { public string Id; public string Color; public string Rarity; public string Type; public int Power; public int Toughness; public AbilityEntry Ability; }
		// A spell's ability: its action (an ActionType's name), its target (a TargetType's name) and its amount.
		public class AbilityEntry { public string Action; public string Target; public int Count; }
		public class PlaneswalkerEntry { public string Id; public string Color; public int Number; public int Hp; public int Regeneration; public int Creatures; public int Spells; public int Supports; public int LevelHp; }
		public class EncounterEntry { public string Id; public string Plane = Bundles.Plane; public int RewardSoft; public int Xp; public bool Tutorial; public List<string> TutorialCompletes = new List<string>(); public List<string> PlaneUnlocks = new List<string>(); }
		public class Grant { public string Currency; public int Amount; public Grant Bonus; }
		public class ProductEntry { public string Id; public string Description; public string Currency; public int Price; public int Cards; public List<string> Colors; public bool RealMoney; public double Revenue; public Grant Gives; public List<string> Tags = new List<string>(); public List<string> Guaranteed = new List<string>(); public string Planeswalker; }
		public class TierEntry { public int Min; public int Max; }
		public class EventEntry { public int Id; public string StaticId; public int Cost; public string Currency; public int WinScore; public int Days; public string Rules; public List<EventTierEntry> Progression = new List<EventTierEntry>(); public List<EventPlayerEntry> Players = new List<EventPlayerEntry>(); }
		// An event's progression step (a tier): the points that reach it and its reward; a player of the data set who joined the event.
		public class EventTierEntry { public int Points; public Grant Reward; }
		public class EventPlayerEntry { public string Name; public string Planeswalker; public int Points; }
		public class CategoryEntry { public string Id; public List<string> Products; }
		public class CustomizationEntry { public List<string> Avatars; public List<string> Titles; }
		public class MessageEntry { public string Id; public string Title; public string Text; public Grant Reward; }
		public class WidgetEntry { public string Id; public string Kind; public int Priority; public string Title; public string Text; public string Action; public string Product; }
		public class GuildEntry { public string Name; public string Icon; public bool Private; public List<MemberEntry> Members = new List<MemberEntry>(); }
		public class MemberEntry { public string Name; public int Score; public string ReferralCode; }
		// A planeswalker's theme deck: its cards, and the reward its claim gives once the player holds them.
		public class ThemeDeckEntry { public string Id; public string Planeswalker; public List<string> Cards; public Grant Reward; }
		// A store promotion (CustomEventData) for the players of a segment: open for its days from the server's start, its discount at each spent tier.
		public class CustomEventEntry { public string Id; public PRIDEREN.Data.PromotionType Type; public string Segment; public bool Active; public int Days; public List<string> Tiers; public List<double> Discounts; }
		// A support card: its shield, its ability at each of its controller's upkeeps (if any), and a vanguard's activated abilities; an
		// ability its action (an ActionType's name), its target (a TargetType's name), its amount and (a vanguard's) its shield's change.
		public class SupportEntry { public string Card; public int Shield; public AbilityEntry Upkeep; public List<SupportAbilityEntry> Vanguard = new List<SupportAbilityEntry>(); }
		public class SupportAbilityEntry : AbilityEntry { public int Shield; }

		public string Series;
		public List<string> GuildIcons;
		public CustomizationEntry ProfileCustomizations;
		public string ClientVersion;
		public string MinimumClientVersion;
		public string DataVersion;
		public int OverrideDataVersion;
		public Newtonsoft.Json.Linq.JObject KillSwitch;
		public Newtonsoft.Json.Linq.JObject Configuration;
		public Newtonsoft.Json.Linq.JObject Overrides;
		public Dictionary<string, Dictionary<string, string>> Localization;
		public Dictionary<string, string> GameConfiguration;
		public Dictionary<string, List<TierEntry>> Tiers;
		public Dictionary<string, List<int>> Levels;
		public StartData Start;
		public List<CardEntry> Cards;
		public List<PlaneswalkerEntry> Planeswalkers;
		public List<EncounterEntry> Encounters;
		public List<ProductEntry> Products;
		public List<Grant> DailyRewards;
		// The reward of a rewarded invite, which the client reads on the setting "rewarded_invite_reward".
		public Grant InviteReward;
		// Crafting's product (the salvage craft product the game opens a crafted booster as): its currency and its cards.
		public ProductEntry Craft { get { return Products.Find(p => p.Id == PRIDEREN.Constants.kSalvageCraftProductId); } }
		public Dictionary<string, int> Salvage;
		public List<EventEntry> Events;
		public List<CategoryEntry> Categories;
		public List<string> RefusedNameWords;
		public List<MessageEntry> Messages;
		public List<WidgetEntry> ActivityLog;
		// The guilds of other players (the first member leads), and the cards a referral code accepted gives.
		public List<GuildEntry> Guilds = new List<GuildEntry>();
		public List<string> ReferralRewards = new List<string>();
		public List<ThemeDeckEntry> ThemeDecks = new List<ThemeDeckEntry>();
		public List<CustomEventEntry> CustomEvents = new List<CustomEventEntry>();
		public List<SupportEntry> Supports = new List<SupportEntry>();

		/// <summary>
		/// The cards a product's booster draws from: its colours' (all colours when it names none).
		/// </summary>
		public List<CardEntry> Pool(ProductEntry product)
		{
			return Cards.FindAll(c => product.Colors == null || product.Colors.Count == 0 || product.Colors.Contains(c.Color));
		}

		public static GameData Load(string path)
		{
			return JsonConvert.DeserializeObject<GameData>(File.ReadAllText(path));
		}
	}
}
