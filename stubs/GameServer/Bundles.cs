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
		/// One entity a card (tag "card", CardData and its mana cost), a planeswalker (PlaneswalkerData) and its deck of its colour's cards (DeckData), an encounter
		/// (EncounterData), the plane of the encounters (PlaneData) and a game setting (GameConfigurationData); each component's id is its entity's id and its kind.
		/// </summary>
		static DB StaticData(GameData data)
		{
			Components components = new Components() { CardDataTable = new List<CardData>(), ManaDataTable = new List<ManaData>(), PlaneswalkerDataTable = new List<PlaneswalkerData>(), EncounterDataTable = new List<EncounterData>(), GameConfigurationDataTable = new List<GameConfigurationData>(), DeckDataTable = new List<DeckData>() };
			DB db = new DB() { Entities = new List<Entity>(), Components = components };
			foreach (GameData.CardEntry card in data.Cards)
			{
				CardData cardData = new CardData() { Id = card.Id + ".card", Title = card.Id, StaticID = card.Id, Rarity = (Rarity)Enum.Parse(typeof(Rarity), card.Rarity), Tags = new List<string>(), Types = new List<CardType>() { (CardType)Enum.Parse(typeof(CardType), card.Type) } };
				ManaData cost = Mana(card.Id + ".mana", card.Color);
				components.CardDataTable.Add(cardData);
				components.ManaDataTable.Add(cost);
				db.Entities.Add(new Entity() { Id = card.Id, Name = card.Id, Tags = new List<string>() { "card" }, Components = new List<string>() { cardData.Id, cost.Id } });
			}
			foreach (GameData.PlaneswalkerEntry planeswalker in data.Planeswalkers)
			{
				PlaneswalkerData planeswalkerData = new PlaneswalkerData()
				{
					Id = planeswalker.Id + ".planeswalker", Name = planeswalker.Id, Mana = Mana(planeswalker.Id + ".mana", planeswalker.Color), Playable = true,
					ManaModifier = Mana(planeswalker.Id + ".bonus", planeswalker.Color), BaseHp = planeswalker.Hp, CreaturesMax = planeswalker.Creatures, SpellsMax = planeswalker.Spells, SupportsMax = planeswalker.Supports,
					DefaultDeck = data.Cards.Where(c => c.Color == planeswalker.Color).Select(c => c.Id).ToList(), ThemeDecks = new List<string>(),
					DefaultCustomDecks = new List<string>() { planeswalker.Id + "_DECK" }
				};
				components.PlaneswalkerDataTable.Add(planeswalkerData);
				DeckData deck = new DeckData() { Id = planeswalker.Id + "_DECK.deck", DefaultName = planeswalker.Id + "_DECK", PlaneswalkerId = planeswalker.Id, Cards = planeswalkerData.DefaultDeck };
				components.DeckDataTable.Add(deck);
				db.Entities.Add(new Entity() { Id = planeswalker.Id + "_DECK", Name = deck.DefaultName, Tags = new List<string>(), Components = new List<string>() { deck.Id } });
				db.Entities.Add(new Entity() { Id = planeswalker.Id, Name = planeswalker.Id, Tags = new List<string>(), Components = new List<string>() { planeswalkerData.Id } });
			}
			for (int i = 0; i < data.Encounters.Count; i++)
			{
				GameData.EncounterEntry encounter = data.Encounters[i];
				// The opponent: the planeswalkers in turn, with their colour's deck.
				GameData.PlaneswalkerEntry opponent = data.Planeswalkers[(i + 1) % data.Planeswalkers.Count];
				EncounterData encounterData = new EncounterData() { Id = encounter.Id + ".encounter", Name = encounter.Id, Level = i + 1, DefaultUnlocked = i == 0,
					Planeswalker = new PlaneswalkerInfo() { Id = opponent.Id, StaticId = opponent.Id, ThemeDecks = new List<string>(), CustomDecks = new List<string>() },
					Deck = new DeckInfo() { Id = opponent.Id + "_DECK", StaticId = opponent.Id + "_DECK", Name = opponent.Id + "_DECK", PlaneswalkerId = opponent.Id, Cards = data.Cards.Where(c => c.Color == opponent.Color).Select(c => c.Id).ToList(), Wishlist = new List<string>() } };
				components.EncounterDataTable.Add(encounterData);
				// A trial (tutorial) encounter, and the tutorials its win completes.
				encounterData.IsTutorial = encounter.Tutorial;
				encounterData.TutorialCompletes = encounter.TutorialCompletes;
				db.Entities.Add(new Entity() { Id = encounter.Id, Name = encounter.Id, Tags = new List<string>(), Components = new List<string>() { encounterData.Id } });
			}
			// The story's plane: the encounters in their order (the first plane's are the trials a new player starts with).
			PlaneData plane = new PlaneData() { Id = "PLANE_1.plane", Name = "PLANE_1", DefaultUnlocked = true, PlaneSeries = SeriesType.All, LocalizedParams = new List<string>(), Encounters = data.Encounters.Select(e => e.Id).ToList() };
			components.PlaneDataTable = new List<PlaneData>() { plane };
			db.Entities.Add(new Entity() { Id = "PLANE_1", Name = "PLANE_1", Tags = new List<string>(), Components = new List<string>() { plane.Id } });
			// The activity log's static widgets (none listed), which the main menu's feed reads beside the player's entries.
			components.ActivityLogStaticWidgetsDataTable = new List<ActivityLogStaticWidgetsData>() { new ActivityLogStaticWidgetsData() { Id = "ACTIVITY_LOG.widgets", Entries = new List<string>() } };
			db.Entities.Add(new Entity() { Id = "ACTIVITY_LOG", Name = "ACTIVITY_LOG", Tags = new List<string>(), Components = new List<string>() { "ACTIVITY_LOG.widgets" } });
			foreach (KeyValuePair<string, string> setting in data.GameConfiguration)
			{
				GameConfigurationData configuration = new GameConfigurationData() { Id = setting.Key + ".configuration", Name = setting.Key, Value = setting.Value };
				components.GameConfigurationDataTable.Add(configuration);
				db.Entities.Add(new Entity() { Id = setting.Key, Name = setting.Key, Tags = new List<string>(), Components = new List<string>() { configuration.Id } });
			}
			return db;
		}

		static ManaData Mana(string id, string color)
		{
			ManaData mana = new ManaData() { Id = id };
			typeof(ManaData).GetProperty(color).SetValue(mana, 1);
			return mana;
		}
	}
}
