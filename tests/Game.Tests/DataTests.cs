using System;
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Events;
using Lorrorio.Unity.Serialization;
using Thrift.Protocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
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
