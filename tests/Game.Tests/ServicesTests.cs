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

        // The game gateway answers the guest's and the Facebook init with no account (a game service not running): each login
        // ends in an error instead of waiting on.
        [Fact]
        public void LoginFailsWhenTheInitCarriesNoAccount()
        {
            AsNewGuest(() =>
            {
                int port = FreePort();
                var gateway = new HttpListener();
                gateway.Prefixes.Add("http://127.0.0.1:" + port + "/");
                gateway.Start();
                System.Threading.Tasks.Task.Run(() => { while (gateway.IsListening) gateway.GetContext().Response.Close(); });
                try
                {
                    SettingsAt(port);
                    Assert.Equal(ServiceRequestStatusState.Error, Done(LoginService.LoginGuest("id", "password")).State);
                    ApplicationContextProxy.UserProfile.InitAsFacebookUser("token", DateTime.UtcNow.AddDays(1), "id");
                    Assert.Equal(ServiceRequestStatusState.Error, Done(LoginService.LoginFacebook()).State);
                }
                finally
                {
                    gateway.Stop();
                    SettingsAt(ServerPort);
                }
            });
        }

        // Healing a planeswalker (ProfileService) uses one of the profile's three potions; with none left the server refuses,
        // and the potion popup's product (NetworkPurchaseService) bought with gems gives its potions back.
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
                var potions = System.Linq.Enumerable.Single(((ServiceRequestStatus<IEnumerable<PRIDEREN.Model.Product>>)Done(NetworkPurchaseService.GetPotionProducts())).Payload);
                Assert.Equal(ServiceRequestStatusState.Success, Done(NetworkPurchaseService.PurchaseProduct(potions, "t1")).State);
                Assert.Equal(3, potions.PotionReward);
                Assert.Equal(10, profile.Currency.Hard);
                Assert.Equal(3, profile.PotionsRemaining);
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

        // The queued backend requests are taken in their order (as ProcessBackendServiceRequestState takes them): the first of
        // three taken and a fourth queued, the rest come second, third, fourth.
        [Fact]
        public void BackendRequestsAreTakenInTheirOrder()
        {
            var repo = new BackendServiceRequestRepo();
            IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(VersionService.InitializeVersion);
            for (int i = 0; i < 3; i++) repo.QueueBackendServiceRequest("request " + i, factory);
            int id;
            string text;
            IServiceRequestFactory next;
            BackendServiceRequestSettings settings;
            Assert.True(repo.GetNextPendingBackendServiceRequest(out id, out text, out next, out settings));
            Assert.Equal(0, id);
            repo.QueueBackendServiceRequest("request 3", factory);

            var order = new List<int>();
            while (repo.GetNextPendingBackendServiceRequest(out id, out text, out next, out settings)) order.Add(id);
            Assert.Equal(new[] { 1, 2, 3 }, order);
        }
    }
}
