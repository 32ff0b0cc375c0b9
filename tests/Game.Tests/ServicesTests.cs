using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Lorrorio.Unity.BuildTools;
using Magic.Backend;
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ServicesTests
    {
        // The game server's stand-in, started once in this process on a free port of 127.0.0.1.
        static readonly int ServerPort = StartServer();

        static int StartServer()
        {
            int port = FreePort();
            GameServer.Program.Start(port.ToString(), Path.Combine(AppContext.BaseDirectory, "data", "gamedata.json"));
            return port;
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // The build settings' address of the kill switch, as the player's settings give it.
        static void KillSwitchAt(int port, string rootPath)
        {
            const string killSwitch = "service.lorrorio-game-killswitch.app.connect.";
            BuildInfo.UpdateData(new Dictionary<string, object>
            {
                { killSwitch + "IdList", new List<object> { "default" } },
                { killSwitch + "default.Protocol", "http" },
                { killSwitch + "default.HostId", "127.0.0.1" },
                { killSwitch + "default.HostPort", port.ToString() },
                { killSwitch + "default.RootPath", rootPath },
            });
        }

        static IKillSwitchService KillSwitchService()
        {
            var go = new GameObject("Services");
            var locator = go.AddComponent<ServiceLocator>();
            go.AddComponent<KillSwitchService>();
            return locator.Get<IKillSwitchService>();
        }

        static ServiceRequestStatus<KillSwitchStatus> Run(IEnumerator<IServiceRequestStatus> request)
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            while (request.MoveNext() && request.Current.State == ServiceRequestStatusState.Active && DateTime.UtcNow < end)
            {
                System.Threading.Thread.Sleep(5);
            }
            return (ServiceRequestStatus<KillSwitchStatus>)request.Current;
        }

        // The kill switch as ConfigurationState and AlertState read it: the service beside ServiceLocator fetches the
        // server's document at the settings' address; it is off, so nothing is blocked, and the check time is kept.
        [Fact]
        public void KillSwitchIsReadFromTheServer()
        {
            KillSwitchAt(ServerPort, "/killswitch");
            IKillSwitchService service = KillSwitchService();

            ServiceRequestStatus<KillSwitchStatus> status = Run(service.KillSwitch());

            Assert.Equal(ServiceRequestStatusState.Success, status.State);
            Assert.False(status.Payload.NeedsBlock());
            Assert.NotEqual(default(DateTime), service.LastCheck);
        }

        // A server that takes the connection and never answers: the check fails with "No response" once the request
        // timeout has passed, and the last check time stays unset.
        [Fact]
        public void KillSwitchFailsWhenTheServerDoesNotAnswer()
        {
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            var held = new List<Socket>();
            silent.BeginAcceptSocket(r => held.Add(silent.EndAcceptSocket(r)), null);
            TimeSpan timeout = LorrorioBackendBase.RequestTimeout;
            LorrorioBackendBase.RequestTimeout = TimeSpan.FromMilliseconds(300);
            try
            {
                KillSwitchAt(((IPEndPoint)silent.LocalEndpoint).Port, "/killswitch");
                IKillSwitchService service = KillSwitchService();

                ServiceRequestStatus<KillSwitchStatus> status = Run(service.KillSwitch());

                Assert.Equal(ServiceRequestStatusState.Error, status.State);
                Assert.Contains("No response", status.Error.StatusMessage);
                Assert.Equal(default(DateTime), service.LastCheck);
            }
            finally
            {
                LorrorioBackendBase.RequestTimeout = timeout;
                silent.Stop();
            }
        }

        // The server answers with an error status (no document at that address): the check fails with that status.
        [Fact]
        public void KillSwitchFailsOnAnErrorStatus()
        {
            KillSwitchAt(ServerPort, "/no-such-document");
            ServiceRequestStatus<KillSwitchStatus> status = Run(KillSwitchService().KillSwitch());

            Assert.Equal(ServiceRequestStatusState.Error, status.State);
            Assert.Equal(404, status.Error.StatusCode);
        }

        // The bundle manager as LoadDefaultSystemState starts it: it reads the manifest that the stand-in builds from
        // its data set at the settings' address, and lists the static data bundle that RemoteDatabase loads.
        [Fact]
        public void BundleManagerInitializesFromTheServersManifest()
        {
            const string bundle = "service.amazon-s3-pull.bundle.connect.";
            BuildInfo.UpdateData(new Dictionary<string, object>
            {
                { "client.unity.app.Name", "cardbattle" }, { "client.unity.app.EnvId", "PROD" }, { "client.unity.app.build.TargetPlatform", "Android" },
                { "client.unity.bundle.package.default.UseProvider", "Unity" }, { "client.unity.bundle.VersionId", "1.0.0" }, { "client.unity.bundle.BuildId", "1" },
                { bundle + "IdList", new List<object> { "default" } },
                { bundle + "default.Protocol", "http" }, { bundle + "default.HostId", "127.0.0.1" },
                { bundle + "default.HostPort", ServerPort.ToString() }, { bundle + "default.RootPath", "/bundle" },
            });
            var manager = new GameObject("Bundles").AddComponent<Lorrorio.Unity.AssetBundleManager.AssetBundleManager>();
            IEnumerator<ServiceRequestStatus> init = manager.Init();
            for (int i = 0; i < 200 && init.MoveNext() && init.Current.IsActive; i++) EngineLoop.RunFrame();

            Assert.Equal(ServiceRequestStatusState.Success, init.Current.State);
            Assert.True(manager.IsInitialized);
        }

        static readonly string PlayerData = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../player/Data"));
        static StaticDatabaseLocator StaticData;

        // The player's build settings, each service's port that of the stand-in.
        static void SettingsAt(int port)
        {
            var parse = typeof(BuildInfo).GetMethod("CreateFromJson", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).MakeGenericMethod(typeof(Dictionary<string, object>));
            var settings = (Dictionary<string, object>)parse.Invoke(null, new object[] { File.ReadAllText(Path.Combine(PlayerData, "Resources", "BuildInfo.json.txt")) });
            foreach (string key in new List<string>(settings.Keys)) if (key.EndsWith(".HostPort")) settings[key] = port.ToString();
            BuildInfo.UpdateData(settings);
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
        }

        // Runs a service's request frame by frame until it ends.
        internal static IServiceRequestStatus Done<T>(IEnumerator<T> request) where T : IServiceRequestStatus
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            while (request.MoveNext() && (request.Current == null || request.Current.IsActive) && DateTime.UtcNow < end) EngineLoop.RunFrame();
            return request.Current;
        }

        // The ApplicationContext prefab as the start's table makes it, cut to what the services use (the backend, the bundles,
        // the service locator with the database service, the static data that RemoteDatabase loads from the stand-in's bundle,
        // loaded once), handed out by the proxy while the body runs, with a new guest logged in through LoginService.
        internal static void AsNewGuest(Action body)
        {
            SettingsAt(ServerPort);
            var go = new GameObject("ServicesContext");
            var context = go.AddComponent<ApplicationContext>();
            var backend = go.AddComponent<Backend>();
            backend.Initialize();
            var bundles = go.AddComponent<Lorrorio.Unity.AssetBundleManager.AssetBundleManager>();
            Set(context, "_backend", backend);
            Set(context, "_assetBundleManager", bundles);
            Set(context, "_serviceLocator", go.AddComponent<ServiceLocator>());
            go.AddComponent<InitializeDBService>();
            go.AddComponent<InitializeLocalizationService>();
            Set(context, "_userProfileDispatcher", ScriptableObject.CreateInstance<PRIDEREN.Events.UserProfileEventDispatcher>());
            var proxy = typeof(ApplicationContextProxy).GetProperty("ApplicationContext");
            object previous = proxy.GetValue(null);
            proxy.SetValue(null, context);
            RuntimePlatform platform = EngineLoop.Platform;
            EngineLoop.Platform = RuntimePlatform.Android; // the player's build target
            try
            {
                if (StaticData == null)
                {
                    var data = new GameObject("ServicesStaticData");
                    UnityEngine.Object.DontDestroyOnLoad(data);
                    var remote = data.AddComponent<RemoteDatabase>();
                    data.AddComponent<DatabaseOverrider>();
                    StaticData = data.AddComponent<StaticDatabaseLocator>();
                    Assert.Equal(ServiceRequestStatusState.Success, Done(bundles.Init()).State);
                    Assert.Equal(ServiceRequestStatusState.Success, Done(remote.Initialize(false)).State);
                }
                Set(context, "_staticDatabaseLocator", StaticData);
                Assert.Equal(ServiceRequestStatusState.Success, Done(VersionService.InitializeVersion()).State);
                ApplicationContextProxy.UserProfile.Initialize();
                var credential = Payload<ServiceResponseGenerateCredential>(Done(LoginService.RequestGuestId()));
                Assert.Equal(ServiceRequestStatusState.Success, Done(LoginService.LoginGuest(credential.Identifier, credential.Password)).State);
                body();
            }
            finally
            {
                proxy.SetValue(null, previous);
                EngineLoop.Platform = platform;
                UnityEngine.Object.Destroy(go);
            }
        }

        // A guest gets credentials and logs in with them (LoginService), then its profile is retrieved (ProfileService): the
        // profile holds the data set's starting currency, cards and planeswalkers, and the first planeswalker's complete deck,
        // which the first trial encounter is played with.
        [Fact]
        public void GuestLogsInAndRetrievesItsProfile()
        {
            AsNewGuest(() =>
            {
                var profile = ApplicationContextProxy.UserProfile;
                Assert.False(string.IsNullOrEmpty(profile.Token));
                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.LoadProfile()).State);
                Assert.True(string.IsNullOrEmpty(profile.Username)); // a new guest has no name until PlayerNameState asks for one
                Assert.Equal(500, profile.Currency.Soft);
                Assert.True(profile.Collection.OwnsCardWithStaticId("W10"));
                Assert.Equal("PW_SUN", profile.CurrentPlaneswalker.StaticId);
                Assert.Equal(10, profile.CurrentDeck.Cards.Count);
            });
        }

        // The first trial, with the current planeswalker and deck as the boot gives them, is started and won with its objective
        // (GameService): the server gives the objective's coins, as many as the result counts, keeps the objective completed,
        // counts the win in the story's progression and opens the next trial.
        [Fact]
        public void FirstTrialIsStartedAndWon()
        {
            AsNewGuest(() =>
            {
                var profile = ApplicationContextProxy.UserProfile;
                var encounter = profile.Progression.GetPlanes()[0].GetEncounters()[0];
                encounter.SelectedPlaneswalker = profile.CurrentPlaneswalker;
                encounter.SelectedDeck = profile.CurrentDeck;
                Assert.Equal(ServiceRequestStatusState.Success, Done(GameService.StartEncounter(encounter)).State);
                var end = Done(GameService.EndEncounter(encounter, encounter.SelectedPlaneswalker, new List<PRIDEREN.Model.EncounterObjective>(encounter.GetObjectives()), true));
                Assert.Equal(ServiceRequestStatusState.Success, end.State);

                Assert.Equal(50, ((PRIDEREN.Model.EncounterResult)((ServiceRequestStatus)end).Payload).SoftCurrencyEarned);
                Assert.Equal(550, profile.Currency.Soft);
                var plane = profile.Progression.GetPlanes()[0];
                Assert.Equal(1, plane.GetEncounters()[0].CompletedObjectiveCount);
                Assert.Equal(1, plane.CompletedEncounterCount);
                Assert.True(plane.GetEncounters()[1].Unlocked);
                Assert.False(plane.GetEncounters()[2].Unlocked);
            });
        }

        // Healing a planeswalker (ProfileService) uses one of the profile's three potions; with none left the server refuses.
        [Fact]
        public void PotionsHealUntilNoneIsLeft()
        {
            AsNewGuest(() =>
            {
                var profile = ApplicationContextProxy.UserProfile;
                string planeswalker = profile.CurrentPlaneswalker.Id;
                for (int i = 0; i < 3; i++) Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.RegeneratePlaneswalker(planeswalker)).State);
                Assert.Equal(0, profile.PotionsRemaining);
                Assert.Equal(406, Done(ProfileService.RegeneratePlaneswalker(planeswalker)).Error.StatusCode);
            });
        }

        static T Payload<T>(IServiceRequestStatus status)
        {
            Assert.Equal(ServiceRequestStatusState.Success, status.State);
            return (T)((ServiceRequestStatus)status).Payload;
        }

        // The data version comes with the version check, the pushed override version after it; DatabaseOverrider fetches that
        // version's changes (InitializeDBService) and applies them to the loaded static data, and Reset takes them back.
        [Fact]
        public void StaticDataVersionAndItsChangesArrive()
        {
            AsNewGuest(() =>
            {
                Assert.Equal("0.1.0.1", ApplicationContextProxy.VersionModel.LatestDataVersion);
                Assert.Equal(ServiceRequestStatusState.Success, Done(VersionService.UpdateOverrideDataVersion()).State);
                var overrider = StaticData.GetComponent<DatabaseOverrider>();
                var configuration = StaticData.Get<IGameConfigurationDatabase>();
                Assert.Equal("60", configuration.GetConfigurationValue("static_data_override_update_interval"));

                Assert.Equal(ServiceRequestStatusState.Success, Done(overrider.UpdateRequestData()).State);
                Assert.Equal(1, overrider.GetLoadedVersion());
                Assert.Equal("120", configuration.GetConfigurationValue("static_data_override_update_interval"));
                overrider.Reset();
                Assert.Equal("60", configuration.GetConfigurationValue("static_data_override_update_interval"));
            });
        }

        internal static PRIDEREN.Model.Product Product(string id)
        {
            return ((ServiceRequestStatus<PRIDEREN.Model.Product>)Done(NetworkPurchaseService.GetProductById(id))).Payload;
        }

        static int CardCount()
        {
            int count = 0;
            foreach (Entity card in StaticData.Get<ICardDatabase>().GetCards()) count += ApplicationContextProxy.UserProfile.Collection.GetCardByStaticId(card.Id).Quantity;
            return count;
        }

        // A new player's first booster is a reward claimed for free (NetworkPurchaseService, as the vault claims it): its three
        // cards join the collection, and the server keeps it no more, so the next profile holds it no more.
        [Fact]
        public void FirstBoosterIsClaimedOnce()
        {
            AsNewGuest(() =>
            {
                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.LoadProfile()).State);
                Assert.NotNull(ApplicationContextProxy.UserProfile.Collection.GetClaimableRewardByProductId("BOOSTER_WU"));
                int cards = CardCount();
                Assert.Equal(ServiceRequestStatusState.Success, Done(NetworkPurchaseService.ClaimProduct("BOOSTER_WU")).State);
                Assert.Equal(cards + 3, CardCount());
                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.LoadProfile()).State);
                Assert.Null(ApplicationContextProxy.UserProfile.Collection.GetClaimableRewardByProductId("BOOSTER_WU"));
            });
        }

        // A booster of the store bought with coins (NetworkPurchaseService, the backend's purchase): its price is taken off the
        // profile's coins and its three cards join the collection; a card crafted (as the crafting screen crafts) adds one.
        [Fact]
        public void BoosterBoughtWithCoinsTakesThemAndAddsItsCards()
        {
            AsNewGuest(() =>
            {
                int cards = CardCount();
                Assert.Equal(ServiceRequestStatusState.Success, Done(NetworkPurchaseService.PurchaseProduct(Product("BOOSTER_WU"), "t1")).State);
                Assert.Equal(400, ApplicationContextProxy.UserProfile.Currency.Soft);
                Assert.Equal(ServiceRequestStatusState.Success, Done(NetworkPurchaseService.PurchaseBooster(FormatType.Standard, ManaColor.None, Rarity.Common, false)).State);
                Assert.Equal(cards + 4, CardCount());
            });
        }

        // Boosters the guest cannot pay for are refused by the server: the purchase fails with the server's status and message,
        // and the gems stay.
        [Fact]
        public void PurchaseTheServerRefusesFailsWithItsMessage()
        {
            AsNewGuest(() =>
            {
                IServiceRequestStatus status = Done(NetworkPurchaseService.PurchaseProduct(Product("BOOSTER_ALL"), "t2", 3));
                Assert.Equal(ServiceRequestStatusState.Error, status.State);
                Assert.Equal(406, status.Error.StatusCode);
                Assert.Equal("Not enough hard currency", status.Error.ClientErrorMessage);
                Assert.Equal(20, ApplicationContextProxy.UserProfile.Currency.Hard);
            });
        }

        // Gems bought with real money go through the device's store, whose stand-in answers unpaid: the purchase fails and
        // nothing is given.
        [Fact]
        public void UnpaidStorePurchaseGivesNothing()
        {
            AsNewGuest(() =>
            {
                IServiceRequestStatus status = Done(NetworkPurchaseService.PurchaseProduct(Product("GEMS_SMALL"), "t3"));
                Assert.NotEqual(ServiceRequestStatusState.Success, status.State);
                Assert.Equal(20, ApplicationContextProxy.UserProfile.Currency.Hard);
            });
        }

        // The daily reward is given once a day (ProfileService): the first claim adds its coins, a second one is refused.
        [Fact]
        public void DailyRewardIsClaimedOnce()
        {
            AsNewGuest(() =>
            {
                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.ClaimDailyReward()).State);
                Assert.Equal(525, ApplicationContextProxy.UserProfile.Currency.Soft);
                IServiceRequestStatus second = Done(ProfileService.ClaimDailyReward());
                Assert.Equal(ServiceRequestStatusState.Error, second.State);
                Assert.Equal(409, second.Error.StatusCode);
                Assert.Equal(525, ApplicationContextProxy.UserProfile.Currency.Soft);
            });
        }

        // A deck saved (ProfileService.SaveDeck) is kept by the server and comes back with the next profile.
        [Fact]
        public void SavedDeckComesBackWithTheNextProfile()
        {
            AsNewGuest(() =>
            {
                var profile = ApplicationContextProxy.UserProfile;
                var deck = profile.CurrentDeck;
                deck.Info.Cards.Remove("W10");
                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.SaveDeck(profile.CurrentPlaneswalker, deck)).State);
                deck.Info.Cards.Add("W10");

                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.LoadProfile()).State);
                Assert.DoesNotContain("W10", profile.Collection.GetDeckByStaticId(deck.Id).Info.Cards);
                Assert.Equal(9, profile.Collection.GetDeckByStaticId(deck.Id).Info.Cards.Count);
            });
        }

        // A guild created by one guest (GuildService) is found by its name by another, who joins it.
        [Fact]
        public void GuildIsCreatedFoundByNameAndJoined()
        {
            string name = "Sun" + Guid.NewGuid().ToString("N").Substring(0, 8);
            AsNewGuest(() => Payload<PRIDEREN.Guilds.CreateGuildResponse>(Done(GuildService.CreateGuild(name, false, "icon_1"))));
            AsNewGuest(() =>
            {
                var found = Payload<PRIDEREN.Guilds.SearchGuildsResponse>(Done(GuildService.GetGuildsByName(name))).Guilds;
                Assert.Single(found);
                var joined = Payload<PRIDEREN.Guilds.JoinGuildResponse>(Done(GuildService.JoinGuild(found[0].Id))).Guild;
                Assert.Equal(2, joined.Members.Count);
                Assert.Equal(name, Payload<PRIDEREN.Guilds.GetPlayerGuildResponse>(Done(GuildService.GetPlayerGuildData())).Guild.Name);
            });
        }

        // An event is listed (PvpService), joined, and its fight started and won (EventService): the win's score reaches the
        // event and the server keeps it.
        [Fact]
        public void EventIsListedJoinedAndItsEncounterPlayed()
        {
            AsNewGuest(() =>
            {
                var profile = ApplicationContextProxy.UserProfile;
                Assert.Equal(ServiceRequestStatusState.Success, Done(PvpService.GetGameEvents()).State);
                var listed = profile.AllEvents.Find(e => e.Data.Id == "EVT_ARENA.event");
                Assert.Equal(ServiceRequestStatusState.Success, Done(EventService.JoinEvent(listed.Id)).State);
                Assert.Contains(listed, profile.JoinedEvents);

                Assert.Equal(ServiceRequestStatusState.Success, Done(EventService.StartEventEncounter(profile.CurrentPlaneswalker.Id, null, "EVT_ARENA_1", listed.Id, null, false)).State);
                Assert.Equal(ServiceRequestStatusState.Success, Done(EventService.EndEventEncounter(new GameStats() { Win = true }, false)).State);
                Assert.Equal(10, listed.ScoreGain);
                Assert.Equal(10, Payload<ServerExtendedUserEvent>(Done(EventService.GetUserEvent(listed.Id))).UserEvent.Score);
            });
        }
    }
}
