using System;
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Events;
using PRIDEREN.Service;
using Lorrorio.Unity.Serialization;
using Thrift.Protocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
        // An entity holds its components by id; the component manager files them by type, and the
        // entity answers each by its type through it.
        [Fact]
        public void EntityAnswersItsComponentsByType()
        {
            Entity entity = new Entity(Guid.NewGuid());
            CardData card = new CardData();
            card.Id = "data-test-card";
            card.Title = "Shock";
            entity.AddComponent(card, true);
            StatsData stats = entity.AddComponent<StatsData>();
            stats.Power = 2;

            Assert.Same(card, entity.GetComponent<CardData>());
            Assert.Same(stats, entity.GetComponent<StatsData>());
            Assert.Null(entity.GetComponent<EvergreenData>());
            Assert.Equal(new[] { "data-test-card", stats.Id }, entity.Components.ToArray());
        }

        // A missing id answers nothing, and a second component under an id already filed for its
        // type leaves the first in place.
        [Fact]
        public void ComponentManagerKeepsTheFirstComponentOfAnId()
        {
            CardData first = new CardData();
            first.Id = "data-test-duplicate";
            CardData second = new CardData();
            second.Id = "data-test-duplicate";
            ComponentManager.Instance.RegisterComponent(first);
            ComponentManager.Instance.RegisterComponent(second);

            Assert.Same(first, ComponentManager.Instance.GetComponent<CardData>("data-test-duplicate"));
            Assert.Null(ComponentManager.Instance.GetComponent<CardData>("data-test-missing"));
        }

        // Generated structs read what they write, field by field: an event's reward showcase element
        // keeps its reward (type, amount, product) and the bot parameters keep their planeswalkers.
        [Fact]
        public void GeneratedStructsReadBackWhatTheyWrite()
        {
            var element = new ShowcaseElementData();
            element.RewardShowcase = new RewardData { RewardType = RewardType.BoxProduct, Amount = 3, ProductId = "box_1" };
            var back = new ShowcaseElementData().FromByteArray(element.ToByteArray());
            Assert.Equal(RewardType.BoxProduct, back.RewardShowcase.RewardType);
            Assert.Equal(3, back.RewardShowcase.Amount);
            Assert.Equal("box_1", back.RewardShowcase.ProductId);

            var bot = new BotParameterData { BotToPLayerLevelDifference = 2 };
            bot.AvailablePlaneswalker = new List<PlaneswalkerInfo> { new PlaneswalkerInfo { StaticId = "pw_chandra" } };
            var botBack = new BotParameterData().FromByteArray(bot.ToByteArray());
            Assert.Equal("pw_chandra", botBack.AvailablePlaneswalker[0].StaticId);
            Assert.Equal(2, botBack.BotToPLayerLevelDifference);
        }

        // The stand-in's asset bundles hold no TextAsset, so the remote database's load is entered
        // below the bundle read: its own LoadMethod on the blob written in the binary protocol.
        static StaticDatabaseLocator Load(DB db)
        {
            byte[] bytes = ThriftHelper.Serialize<TBinaryProtocol>(db);
            var go = new GameObject("StaticData");
            var remote = go.AddComponent<RemoteDatabase>();
            var locator = go.AddComponent<StaticDatabaseLocator>();
            var dbsField = typeof(RemoteDatabase).GetField("_dbs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            object[] args = { bytes, dbsField.GetValue(remote), null, null };
            typeof(RemoteDatabase).GetMethod("LoadMethod", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, args);
            typeof(RemoteDatabase).GetField("_db", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(remote, args[2]);
            Assert.True((bool?)args[3]);
            return locator;
        }

        // The static data blob, written with the generated classes in the binary protocol, is loaded
        // by the remote database (its own LoadMethod: deserialize, StaticDB Init, sort by tag and
        // component) and answered through the locator by id; a missing id answers nothing.
        [Fact]
        public void RemoteDatabaseAnswersCardPlaneswalkerAndEncounterFromTheBlob()
        {
            var db = new DB { Entities = new List<Entity>(), Components = new Components() };
            db.Components.CardDataTable = new List<CardData> { new CardData { Id = "rdb-card-data", Title = "Shock" } };
            db.Components.PlaneswalkerDataTable = new List<PlaneswalkerData> { new PlaneswalkerData { Id = "rdb-pw-data", Playable = true } };
            db.Components.EncounterDataTable = new List<EncounterData> { new EncounterData { Id = "rdb-enc-data", Name = "First", Level = 3 } };
            db.Entities.Add(new Entity { Id = "rdb-card", Tags = new List<string> { "card" }, Components = new List<string> { "rdb-card-data" } });
            db.Entities.Add(new Entity { Id = "rdb-pw", Tags = new List<string>(), Components = new List<string> { "rdb-pw-data" } });
            db.Entities.Add(new Entity { Id = "rdb-enc", Tags = new List<string>(), Components = new List<string> { "rdb-enc-data" } });
            var locator = Load(db);

            Assert.Equal("Shock", locator.Get<ICardDatabase>().GetCard("rdb-card").GetComponent<CardData>().Title);
            Assert.Null(locator.Get<ICardDatabase>().GetCard("rdb-missing"));
            var planeswalkers = locator.Get<IPlaneswalkerDatabase>();
            Assert.Equal("rdb-pw-data", planeswalkers.GetPlaneswalker("rdb-pw").GetComponent<PlaneswalkerData>().Id);
            Assert.Equal(new[] { "rdb-pw" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(planeswalkers.GetPlayablePlaneswalkers(), e => e.Id)));
            Assert.Null(planeswalkers.GetPlaneswalker("rdb-missing"));
            var encounters = locator.Get<IEncounterDatabase>().GetEncounters(new List<string> { "rdb-enc", "rdb-missing", "rdb-card" });
            Assert.Single(encounters);
            Assert.Equal(3, encounters[0].Level);
            Assert.Equal("First", encounters[0].Name);
        }
        // The retrieve-profile answer, as the backend reads it from its bytes, is applied the way
        // ProfileService.LoadProfile applies it: the profile's fields, the inventory's items by
        // type, then the models. The collection owns the card and builds the saved deck for the
        // owned planeswalker from the static data.
        [Fact]
        public void UserProfileFillsFromTheRetrieveProfileAnswer()
        {
            var db = new DB { Entities = new List<Entity>(), Components = new Components() };
            db.Components.CardDataTable = new List<CardData> { new CardData { Id = "up-card-data", Title = "Shock", Types = new List<CardType> { CardType.Creature } } };
            db.Components.PlaneswalkerDataTable = new List<PlaneswalkerData> { new PlaneswalkerData { Id = "up-pw-data", ManaModifier = new ManaData() } };
            db.Components.DeckDataTable = new List<DeckData> { new DeckData { Id = "up-deck-data", PlaneswalkerId = "up-pw", Cards = new List<string> { "up-card" } } };
            db.Entities.Add(new Entity { Id = "up-card", Tags = new List<string> { "card" }, Components = new List<string> { "up-card-data" } });
            db.Entities.Add(new Entity { Id = "up-pw", Tags = new List<string>(), Components = new List<string> { "up-pw-data" } });
            db.Entities.Add(new Entity { Id = "up-deck", Tags = new List<string>(), Components = new List<string> { "up-deck-data" } });
            var locator = Load(db);

            InContext(locator, () =>
            {
                ApplicationContextProxy.UserProfile.Initialize();
                var answer = new ServiceResponseRetrieveProfile { Profile = new ServerProfile { Display_name = "Gideon", Level = 4 } };
                answer.Inventory = new List<ServerItem>
                {
                    new ServerItem { Id = "inv-card", Type = "card", Properties = "{\"Id\":\"inv-card\",\"StaticId\":\"up-card\",\"Quantity\":2}" },
                    new ServerItem { Id = "inv-pw", Type = "planeswalker", Properties = "{\"Id\":\"inv-pw\",\"StaticId\":\"up-pw\",\"ThemeDecks\":[],\"CustomDecks\":[]}" },
                    new ServerItem { Id = "inv-deck", Type = "deck", Properties = "{\"Id\":\"inv-deck\",\"StaticId\":\"up-deck\",\"PlaneswalkerId\":\"up-pw\",\"Cards\":[\"up-card\"],\"Wishlist\":[]}" },
                };
                var payload = ThriftHelper.Serialize<TBinaryProtocol>(answer).DeserializeFromByteArray<ServiceResponseRetrieveProfile, TBinaryProtocol>();
                ProfileService.SetProfile(payload.Profile);
                ProfileService.SetInventory(payload.Inventory);
                ProfileService.SetTutorialInfo(payload.Profile);
                ApplicationContextProxy.UserProfile.RebuildModels();

                var profile = ApplicationContextProxy.UserProfile;
                Assert.Equal("Gideon", profile.Username);
                Assert.Equal(4, profile.GetLevel());
                Assert.True(profile.Collection.OwnsCardWithStaticId("up-card"));
                Assert.Equal(2, profile.Collection.GetCardByStaticId("up-card").Quantity);
                var deck = profile.Collection.GetDeckByInventoryId("inv-deck");
                Assert.Equal(new[] { "up-card" }, deck.Info.Cards.ToArray());
                Assert.Same(deck, profile.Collection.GetPlaneswalkerByStaticId("up-pw").CustomDecks[0]);
            });
        }

        // A deck is refused over the planeswalker's creature limit, before it is counted short,
        // and a creature past that limit is refused before it is added.
        [Fact]
        public void DeckOverThePlaneswalkersCreatureLimitIsRefused()
        {
            var db = new DB { Entities = new List<Entity>(), Components = new Components() };
            db.Components.CardDataTable = new List<CardData>
            {
                new CardData { Id = "dl-card-1-data", Types = new List<CardType> { CardType.Creature } },
                new CardData { Id = "dl-card-2-data", Types = new List<CardType> { CardType.Creature } },
            };
            db.Components.PlaneswalkerDataTable = new List<PlaneswalkerData> { new PlaneswalkerData { Id = "dl-pw-data", CreaturesMax = 1, SpellsMax = 5, SupportsMax = 5, Mana = new ManaData(), ManaModifier = new ManaData() } };
            db.Entities.Add(new Entity { Id = "dl-card-1", Tags = new List<string> { "card" }, Components = new List<string> { "dl-card-1-data" } });
            db.Entities.Add(new Entity { Id = "dl-card-2", Tags = new List<string> { "card" }, Components = new List<string> { "dl-card-2-data" } });
            db.Entities.Add(new Entity { Id = "dl-pw", Tags = new List<string>(), Components = new List<string> { "dl-pw-data" } });
            var locator = Load(db);

            InContext(locator, () =>
            {
                var planeswalker = new PRIDEREN.Model.Planeswalker(locator.Get<IPlaneswalkerDatabase>().GetPlaneswalker("dl-pw"), new PlaneswalkerInfo());
                var first = new PRIDEREN.Model.CollectionCard(locator.Get<ICardDatabase>().GetCard("dl-card-1"));
                var second = new PRIDEREN.Model.CollectionCard(locator.Get<ICardDatabase>().GetCard("dl-card-2"));
                var deck = new List<PRIDEREN.Model.CollectionCard> { first, second };

                Assert.False(DeckManager.IsDeckValid(deck, planeswalker));
                Assert.Equal(DeckManager.DeckValidity.OverCreatures, DeckManager.GetDeckValidity(deck, planeswalker));
                Assert.Equal(DeckManager.DeckValidity.UnderCards, DeckManager.GetDeckValidity(deck.GetRange(0, 1), planeswalker));
                Assert.Equal(DeckManager.CardValidity.CreaturesFull, DeckManager.Instance.GetCardValidity(second, deck.GetRange(0, 1), planeswalker));
            });
        }

        // The models read the static data and the profile through the ApplicationContext, which
        // only the start's prefab makes and the proxy's Awake hands out: the test fills its
        // serialized fields and sets it, and clears it afterwards.
        static void InContext(StaticDatabaseLocator locator, Action body)
        {
            var context = new GameObject("ApplicationContext").AddComponent<ApplicationContext>();
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(ApplicationContext).GetField("_staticDatabaseLocator", flags).SetValue(context, locator);
            typeof(ApplicationContext).GetField("_devStaticDatabaseLocator", flags).SetValue(context, locator);
            typeof(ApplicationContext).GetField("_userProfileDispatcher", flags).SetValue(context, ScriptableObject.CreateInstance<UserProfileEventDispatcher>());
            var proxyContext = typeof(ApplicationContextProxy).GetProperty("ApplicationContext");
            proxyContext.SetValue(null, context);
            // A device of its own: no profile that an earlier test's game saved in the persistent folder.
            string persistent = EngineLoop.PersistentFolder;
            EngineLoop.PersistentFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "data-" + Guid.NewGuid());
            try
            {
                body();
            }
            finally
            {
                proxyContext.SetValue(null, null);
                if (System.IO.Directory.Exists(EngineLoop.PersistentFolder)) System.IO.Directory.Delete(EngineLoop.PersistentFolder, true);
                EngineLoop.PersistentFolder = persistent;
            }
        }
    }
}
