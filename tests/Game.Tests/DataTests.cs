using System;
using System.Collections.Generic;
using PRIDEREN.Data;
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

        // The static data blob, written with the generated classes in the binary protocol, is loaded
        // by the remote database (its own LoadMethod: deserialize, StaticDB Init, sort by tag and
        // component) and answered through the locator by id; a missing id answers nothing. The
        // stand-in's asset bundles hold no TextAsset, so the load is entered below the bundle read.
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
            byte[] bytes = ThriftHelper.Serialize<TBinaryProtocol>(db);

            var go = new GameObject("StaticData");
            var remote = go.AddComponent<RemoteDatabase>();
            var locator = go.AddComponent<StaticDatabaseLocator>();
            var dbsField = typeof(RemoteDatabase).GetField("_dbs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            object[] args = { bytes, dbsField.GetValue(remote), null, null };
            typeof(RemoteDatabase).GetMethod("LoadMethod", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, args);
            typeof(RemoteDatabase).GetField("_db", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(remote, args[2]);
            Assert.True((bool?)args[3]);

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
    }
}
