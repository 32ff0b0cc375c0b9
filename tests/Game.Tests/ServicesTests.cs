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
        static IServiceRequestStatus Done<T>(IEnumerator<T> request) where T : IServiceRequestStatus
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            while (request.MoveNext() && (request.Current == null || request.Current.IsActive) && DateTime.UtcNow < end) EngineLoop.RunFrame();
            return request.Current;
        }

        static T Answer<T>(Backend.ServerPromise<T> promise)
        {
            for (var end = DateTime.UtcNow.AddSeconds(20); !promise.IsDone && DateTime.UtcNow < end;) EngineLoop.RunFrame();
            Assert.True(promise.FulFilled, promise.Error == null ? "no answer" : promise.Error.ToString());
            return promise.Payload;
        }

        // The ApplicationContext prefab as the start's table makes it, cut to what the services use (the backend, the bundles,
        // the service locator with the database service, the static data that RemoteDatabase loads from the stand-in's bundle,
        // loaded once), handed out by the proxy while the body runs, with a new guest logged in through LoginService.
        static void AsNewGuest(Action body)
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
                var credential = (ServiceResponseGenerateCredential)((ServiceRequestStatus)Done(LoginService.RequestGuestId())).Payload;
                Assert.Equal(ServiceRequestStatusState.Success, Done(LoginService.LoginGuest(credential.Identifier, credential.Password)).State);
                body();
            }
            finally
            {
                proxy.SetValue(null, previous);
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
                Assert.StartsWith("Guest", profile.Username);
                Assert.Equal(500, profile.Currency.Soft);
                Assert.True(profile.Collection.OwnsCardWithStaticId("W10"));
                Assert.Equal("PW_SUN", profile.CurrentPlaneswalker.StaticId);
                Assert.Equal(10, profile.CurrentDeck.Cards.Count);
            });
        }
    }
}
