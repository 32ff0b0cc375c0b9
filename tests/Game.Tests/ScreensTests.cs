extern alias Start;
using System.Collections.Generic;
using Lorrorio.Unity.BuildTools;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The kill switch's block stays up, as it does for a player, so that test runs last.
    public class LastKillSwitch : Xunit.Sdk.ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : Xunit.Abstractions.ITestCase
        {
            return System.Linq.Enumerable.OrderBy(testCases, c => c.TestMethod.Method.Name.Contains("KillSwitch"));
        }
    }

    [TestCaseOrderer("Game.Tests.LastKillSwitch", "Game.Tests")]
    public class ScreensTests
    {
        // A request that fails as a backend call does: its status is an error carrying the message for the player.
        sealed class FailedStatus : IServiceRequestStatus
        {
            public ServiceRequestStatusState State { get { return ServiceRequestStatusState.Error; } }
            public ServiceRequestError Error { get { return new ServiceRequestError("/profile", 500, "Internal Server Error", "Service_Error_Generic"); } }
            public bool IsActive { get { return false; } }
        }

        static IEnumerator<IServiceRequestStatus> FailingRequest()
        {
            yield return new FailedStatus();
        }

        // A presentation host as the start's table makes one: the state components on the host, the host's state table and keys.
        static ObjectSpec Host(string name, string[] keys, params string[] states)
        {
            var spec = new ObjectSpec(name, "PresentationHostComponent");
            spec.Components.AddRange(states);
            var table = new List<object>();
            foreach (string s in states) table.Add(new Dictionary<string, object> { { "_name", s }, { "_guid", s } });
            spec.Values["PresentationHostComponent._presentation"] = new Dictionary<string, object> { { "_states", table }, { "_keys", new List<object>(keys) } };
            return spec;
        }

        // GenericServiceRequestState runs the request it is handed; when the request fails, the presentation moves on to
        // GenericServiceRequestErrorState and the model holds the player's error message.
        [Fact]
        public void FailedServiceRequestShowsTheGenericErrorState()
        {
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("screens_service_request", new[]
            {
                Host("ScreensServiceRequest", new[] { "RequestFactory", "ShowWaitingPopup" },
                    "GenericServiceRequestState", "GenericServiceRequestErrorState"),
            }));
            SceneManager.LoadScene("screens_service_request");
            EngineLoop.RunFrame();
            var host = GameObject.Find("ScreensServiceRequest").GetComponent<PresentationHostComponent>();

            host.StartCoroutine(RunSubPresentation.Create(host)
                .AddParameter("RequestFactory", ServiceRequestFactory.CreateFactory(FailingRequest))
                .AddParameter("ShowWaitingPopup", false)
                .Run("GenericServiceRequestState"));
            for (int i = 0; i < 100 && host.Presentation.GetCurrentStateName() != "GenericServiceRequestErrorState"; i++)
                EngineLoop.RunFrame();

            Assert.Equal("GenericServiceRequestErrorState", host.Presentation.GetCurrentStateName());
            Assert.Equal("Service_Error_Generic", GenericServiceRequestModel.Error);
        }
    
        // The player's data folder (its build settings and the packaged localization file).
        static readonly string PlayerData = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.AppContext.BaseDirectory, "../../../../../player/Data"));

        // A host of the ApplicationContext prefab, its states' fields pointing at the other hosts as the start's table points them.
        static ObjectSpec ContextHost(string name, params string[] states)
        {
            ObjectSpec host = Host(name, new[] { "RequestFactory", "Text", "ShowWaitingPopup", "Layout", "CoreTask", "Title", "Desc", "ShowTimer", "Timeout", "Button0" }, states);
            foreach (string field in new[] { "_genericBackendServiceRequestPresentation", "_genericPopupPresentation", "_configurationPresentation" })
                host.Values[field] = field.Substring(1, 1).ToUpper() + field.Substring(2);
            return host;
        }

        // The ApplicationContext prefab as the start's table has it, cut to what these tests use, started by a scene's proxy at
        // RootState as the first scene starts it, until RootState has loaded scene_base.
        static void StartRootState()
        {
            if (ApplicationContextProxy.Exists) return;
            var context = new ObjectSpec("Prefab_ApplicationContext", "ApplicationContext", "Backend", "ServiceLocator", "InitializeLocalizationService", "KillSwitchService");
            foreach (string field in new[] { "_presentationHostComponent", "_alertPresentation", "_genericPopupPresentation" })
                context.Values[field] = field.Substring(1, 1).ToUpper() + field.Substring(2);
            context.Children.Add(ContextHost("PresentationHostComponent", "RootState", "LevelUpState"));
            context.Children.Add(ContextHost("AlertPresentation", "AlertState"));
            context.Children.Add(ContextHost("ConfigurationPresentation", "ConfigurationState"));
            context.Children.Add(ContextHost("VersionCheckPresentation", "VersionCheckState"));
            context.Children.Add(ContextHost("GenericBackendServiceRequestPresentation", "GenericBackendServiceRequestState", "GenericBackendServiceRequestErrorState"));
            context.Children.Add(ContextHost("GenericPopupPresentation", "GenericPopupState", "GenericPopupWaitingState"));
            ContentTable.Prefabs[ApplicationContextProxy.ResourcePath] = context;
            var proxy = new ObjectSpec("ScreensProxy", "ApplicationContextProxy");
            proxy.Values["_target"] = new List<object> { "RootState" };
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("screens_root", new[] { proxy }));
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("scene_base", new ObjectSpec[0]));
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("scene_UI_LevelUp", new[] { new ObjectSpec("LevelUp", "LevelUpContext") }));
            var popup = new ObjectSpec("GenericPopup", "GenericPopupContext");
            popup.Values["_layouts"] = "Layouts";
            var layouts = new ObjectSpec("Layouts");
            foreach (string layout in new[] { "WaitingPopup", "Block", "ErrorRetry" })
            {
                var l = new ObjectSpec(layout, "GenericPopupLayoutContext", "UGUIGenericPopupView");
                l.Active = false;
                layouts.Children.Add(l);
            }
            popup.Children.Add(layouts);
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("scene_UI_GenericPopup", new[] { popup }));

            string data = EngineLoop.DataFolder;
            EngineLoop.DataFolder = PlayerData;
            SceneManager.LoadScene("screens_root");
            // RootState loads the localization file on a worker thread (Localization.LoadAsync) and polls it each frame: wait in real time
            // (a game ended early leaves its scene_base loaded until this load replaces it and the context wakes).
            RunUntil(() => ApplicationContextProxy.Exists && SceneManager.GetSceneByName("scene_base").isLoaded);
            EngineLoop.DataFolder = data;
        }

        // The game server's stand-in on a free port with its data set changed by edit, and the player's build settings pointed at it.
        internal static System.Net.HttpListener StartServer(System.Action<Newtonsoft.Json.Linq.JObject> edit)
        {
            var world = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "gamedata.json")));
            edit(world);
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "screens-" + System.Guid.NewGuid() + ".json");
            System.IO.File.WriteAllText(path, world.ToString());
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            string port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();
            System.Net.HttpListener server = GameServer.Program.Start(port, path);
            var parse = typeof(BuildInfo).GetMethod("CreateFromJson", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .MakeGenericMethod(typeof(Dictionary<string, object>));
            var settings = (Dictionary<string, object>)parse.Invoke(null, new object[] { System.IO.File.ReadAllText(System.IO.Path.Combine(PlayerData, "Resources", "BuildInfo.json.txt")) });
            foreach (string key in new List<string>(settings.Keys)) if (key.EndsWith(".HostPort")) settings[key] = port;
            BuildInfo.UpdateData(settings);
            return server;
        }

        // The popup's answer as a player gives it (the event its button sends).
        static void Answer(PRIDEREN.Events.GenericPopupEvents answer)
        {
            var state = GameObject.Find("GenericPopupPresentation").GetComponent<GenericPopupState>();
            var events = (PRIDEREN.Events.GenericPopupEventDispatcher)typeof(GenericPopupState).GetField("_eventDispatcher", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(state);
            events.TriggerEvent(answer);
        }

        // Ends a test that left a popup open: the stand-in comes back on the same port with the data set as shipped, and the popup is
        // answered, so the flow that opened it ends and the popup is free for the next test.
        static void Finish(System.Net.HttpListener server, PRIDEREN.Events.GenericPopupEvents answer, Presentation flow)
        {
            server.Stop();
            server = GameServer.Program.Start(Port(server), System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "gamedata.json"));
            try
            {
                Presentation popup = ApplicationContextProxy.GenericPopupPresentation.Presentation;
                Answer(answer);
                RunUntil(() => string.IsNullOrEmpty(popup.GetCurrentStateName()) && string.IsNullOrEmpty(flow.GetCurrentStateName()));
            }
            finally
            {
                server.Stop();
            }
        }

        internal static string Port(System.Net.HttpListener server)
        {
            return new System.Uri(System.Linq.Enumerable.First(server.Prefixes)).Port.ToString();
        }

        // Runs frames (letting the stand-in answer) until done or 20 s have passed.
        internal static void RunUntil(System.Func<bool> done)
        {
            var end = System.DateTime.UtcNow.AddSeconds(20);
            while (System.DateTime.UtcNow < end && !done())
            {
                EngineLoop.RunFrame();
                System.Threading.Thread.Sleep(5);
            }
        }

        // The game server's stand-in with its kill switch on: ConfigurationState refreshes the configuration, reads the kill
        // switch at the player's build settings' address and, this build not being authorized, blocks with the maintenance popup.
        [Fact]
        public void ActiveKillSwitchBlocksConfigurationWithTheMaintenancePopup()
        {
            StartRootState();
            System.Net.HttpListener server = StartServer(world => world["killSwitch"]["active"] = true);
            try
            {
                var host = GameObject.Find("ConfigurationPresentation").GetComponent<PresentationHostComponent>();
                Presentation popup = ApplicationContextProxy.GenericPopupPresentation.Presentation;

                host.StartCoroutine(RunSubPresentation.Create(host).Run("ConfigurationState"));
                RunUntil(() => popup.GetCurrentStateName() == "GenericPopupState" && popup.GetParameter<string>("Layout", null) == "Block");

                Assert.Equal("GenericPopupState", popup.GetCurrentStateName());
                Assert.Equal("Block", popup.GetParameter<string>("Layout", null));
                Assert.Equal(Lorrorio.Localization.Localization.GetString("killswitch_maintenance_active"), popup.GetParameter<string>("Desc"));
            }
            finally
            {
                server.Stop();
            }
        }

        // A build below the game server's minimum client version: VersionCheckState asks for the version and, the update
        // being mandatory, holds the player at the forced update popup (its only button, Update, and then the check again).
        [Fact]
        public void VersionBelowTheMinimumHoldsAtTheForcedUpdatePopup()
        {
            StartRootState();
            System.Net.HttpListener server = StartServer(world => world["minimumClientVersion"] = "999.0.0");
            var host = GameObject.Find("VersionCheckPresentation").GetComponent<PresentationHostComponent>();
            try
            {
                Presentation popup = ApplicationContextProxy.GenericPopupPresentation.Presentation;

                host.StartCoroutine(RunSubPresentation.Create(host).Run("VersionCheckState"));
                RunUntil(() => popup.GetCurrentStateName() == "GenericPopupState" && popup.GetParameter<string>("Layout", null) == "ErrorRetry");

                Assert.True(ApplicationContextProxy.VersionModel.NeedForceUpdate);
                Assert.Equal("ErrorRetry", popup.GetParameter<string>("Layout", null));
                Assert.Equal(Lorrorio.Localization.Localization.GetString("Service_Version_ForcedUpdate"), popup.GetParameter<string>("Desc"));
                Assert.Equal("VersionCheckState", host.Presentation.GetCurrentStateName());
            }
            finally
            {
                Finish(server, PRIDEREN.Events.GenericPopupEvents.Button0, host.Presentation);
            }
        }
    
        // A request that finds no server shows the error popup; once the server is up, its Retry sends the request again and the
        // flow ends with the answer (the version the stand-in gives).
        [Fact]
        public void RetryAfterAnErrorSendsTheRequestAgain()
        {
            StartRootState();
            System.Net.HttpListener server = StartServer(world => { });
            server.Stop();
            var host = GameObject.Find("GenericBackendServiceRequestPresentation").GetComponent<PresentationHostComponent>();
            Presentation popup = ApplicationContextProxy.GenericPopupPresentation.Presentation;

            host.StartCoroutine(RunSubPresentation.Create(host)
                .AddParameter("RequestFactory", ServiceRequestFactory.CreateFactory(VersionService.InitializeVersion))
                .Run("GenericBackendServiceRequestState"));
            RunUntil(() => popup.GetCurrentStateName() == "GenericPopupState" && popup.GetParameter<string>("Layout", null) == "ErrorRetry");
            Assert.Equal("GenericBackendServiceRequestErrorState", host.Presentation.GetCurrentStateName());

            string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "screens-retry-" + System.Guid.NewGuid() + ".json");
            System.IO.File.WriteAllText(data, System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "gamedata.json")).Replace("\"clientVersion\": \"0.1.0\"", "\"clientVersion\": \"7.7.7\""));
            server = GameServer.Program.Start(Port(server), data);
            try
            {
                Answer(PRIDEREN.Events.GenericPopupEvents.Button0);
                RunUntil(() => string.IsNullOrEmpty(host.Presentation.GetCurrentStateName()));

                Assert.Equal("", host.Presentation.GetCurrentStateName() ?? "");
                Assert.Equal("7.7.7", ApplicationContextProxy.VersionModel.LatestClientVersion);
            }
            finally
            {
                server.Stop();
            }
        }
    
        // Ends the game that ran, as at a new launch: its objects are gone and the static data's registry is empty (the key chain
        // and the PlayerPrefs' folder stay, as on a device); the guilds' dispatcher takes the new application context's request queue.
        internal static void End()
        {
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>()) if (go != null && go.transform.parent == null) Object.DestroyImmediate(go);
            PRIDEREN.Data.ComponentManager.Instance.Init();
            GuildsNetworkDispatcher.InvalidateReferences();
        }

        // Ends a test's game, stops its game server and removes its persistent folder.
        internal static void Finish(System.Net.HttpListener server, string persistent)
        {
            End();
            server.Stop();
            if (System.IO.Directory.Exists(persistent)) System.IO.Directory.Delete(persistent, true);
        }

        // A new guest booted into the first trial, its trials saved completed as the result controller saves them, then the player's
        // Main run again with the script: the same guest boots into the main menu. Returns the second run's log.
        internal static string AtTheMenu(System.Net.HttpListener server, string persistent, string script)
        {
            string url = "http://127.0.0.1:" + Port(server) + "/";
            Assert.Contains("GameSceneState", BootNewGuest(url, persistent, new System.Text.StringBuilder()));
            PRIDEREN.Controller.TutorialController.Instance.CompleteTutorials(ApplicationContextProxy.Encounter.Data.TutorialCompletes, true);
            IEnumerator<IServiceRequestStatus> save = ProfileService.SetTutorial();
            RunUntil(() => !save.MoveNext() || !save.Current.IsActive);
            Assert.Equal(ServiceRequestStatusState.Success, save.Current.State);
            var log = new System.Text.StringBuilder();
            Play(script, log, "--server", url, "--persistent", persistent);
            return log.ToString();
        }

        // The start as a player runs it (README): the player's own Main in this process, the script as its typed input, after the
        // game that ran before has ended. Returns the states entered.
        internal static List<string> Play(string script, System.Text.StringBuilder log, params string[] args)
        {
            return Play(new System.IO.StringReader(script), log, args);
        }

        internal static List<string> Play(System.IO.TextReader script, System.Text.StringBuilder log, params string[] args)
        {
            End();
            var scenes = new List<KeyValuePair<string, ObjectSpec[]>>(ContentTable.Scenes);
            string data = EngineLoop.DataFolder, persistent = EngineLoop.PersistentFolder;
            RuntimePlatform platform = EngineLoop.Platform;
            System.IO.TextWriter output = System.Console.Out;
            System.IO.TextReader input = System.Console.In;
            ContentTable.Scenes.Clear();
            ContentTable.ClearAssets(); // the new run's own assets and time scale, as a new process has
            Time.timeScale = 1f;
            System.Console.SetOut(new System.IO.StringWriter(log));
            System.Console.SetIn(script);
            try
            {
                Start::Player.Program.Main(args);
            }
            finally
            {
                System.Console.SetOut(output);
                System.Console.SetIn(input);
                ContentTable.Scenes.Clear();
                ContentTable.Scenes.AddRange(scenes);
                EngineLoop.DataFolder = data;
                EngineLoop.PersistentFolder = persistent;
                EngineLoop.Platform = platform;
            }
            var states = new List<string>();
            foreach (string line in log.ToString().Split('\n')) if (line.StartsWith("[state] ")) states.Add(line.Substring(8).Trim());
            return states;
        }

        // A new guest as README's start takes one (the guest button, the agreement accepted) against the game server at url.
        internal static List<string> BootNewGuest(string url, string persistent, System.Text.StringBuilder log)
        {
            KeyChainBinding.DeleteKeyChainData(null); // a device that has not run the game
            return Play("click GuestButton\nwait 2000\nclick Accept\nclick Confirm\nwait 2000\nquit\n", log,
                "--server", url, "--persistent", persistent);
        }

        // A new guest's Facebook login from the login menu: the SDK's login does not succeed, so the game shows its Facebook error
        // on the error popup and the guest is not logged in.
        [Fact]
        public void FailedFacebookLoginShowsTheFacebookError()
        {
            System.Net.HttpListener server = StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "screens-facebook-" + System.Guid.NewGuid());
            try
            {
                KeyChainBinding.DeleteKeyChainData(null);
                var log = new System.Text.StringBuilder();
                List<string> states = Play("wait 300\nclick FacebookButton\nwait 300\nscreen\nquit\n", log, "--server", "http://127.0.0.1:" + Port(server) + "/", "--persistent", persistent);

                Assert.Equal("GenericServiceRequestErrorState", states[states.Count - 1]);
                Assert.Contains("_text text=\"The Facebook login failed.\"", log.ToString());
                Assert.False(ApplicationContextProxy.UserProfile.HasFacebook);
            }
            finally
            {
                Finish(server, persistent);
            }
        }

        // The QA PIN screen of a build that requires it (its settings' RequirePassword true): the digits typed after the cancel go to
        // the game server's QA route, which refuses them, and the game stays closed at the PIN screen.
        [Fact]
        public void RefusedPinKeepsTheGameAtThePinScreen()
        {
            System.Net.HttpListener server = StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "screens-pin-" + System.Guid.NewGuid());
            BuildInfo.UpdateData(new Dictionary<string, object> { { "client.unity.app.RequirePassword", true } });
            try
            {
                var log = new System.Text.StringBuilder();
                List<string> states = Play("wait 300\nclick PinKey1\nclick PinKey2\nclick PinCancel\nclick PinKey4\nclick PinKey3\nclick PinKey2\nclick PinKey1\nwait 200\nquit\n",
                    log, "--server", "http://127.0.0.1:" + Port(server) + "/", "--persistent", persistent);

                Assert.Contains("GET /api/v1/qa/pins/4321 -> 403", log.ToString());
                Assert.Equal("PasswordState", states[states.Count - 1]);
                Assert.DoesNotContain("ConfigurationState", states);
            }
            finally
            {
                BuildInfo.UpdateData(new Dictionary<string, object> { { "client.unity.app.RequirePassword", false } });
                Finish(server, persistent);
            }
        }

        // A new guest boots through configuration, version check, login and the agreement to the end of the boot sequence, which
        // sends a player who has not completed the trials into the first trial (started on the game server), not the main menu.
        [Fact]
        public void BootSequenceTakesANewGuestToTheFirstTrial()
        {
            System.Net.HttpListener server = StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "screens-boot-" + System.Guid.NewGuid());
            try
            {
                var log = new System.Text.StringBuilder();
                List<string> states = BootNewGuest("http://127.0.0.1:" + Port(server) + "/", persistent, log);
                int at = 0;
                foreach (string state in new[] { "RootState", "BootSequenceState", "ConfigurationState", "VersionCheckState", "LoginMenuState",
                    "GuestLoginState", "AcceptAgreementState", "PlayerGuildState", "GameChatState", "GameSceneState" })
                {
                    at = states.IndexOf(state, at);
                    Assert.True(at >= 0, state + " was not entered in order: " + string.Join(", ", states));
                }
                Assert.DoesNotContain("MainMenuState", states);
                // The trial is the first plane's first encounter of the data set, started on the game server.
                Assert.Contains("POST /api/v1/encounters/ENC_01 -> 200", log.ToString());
            }
            finally
            {
                End();
                server.Stop();
                if (System.IO.Directory.Exists(persistent)) System.IO.Directory.Delete(persistent, true);
            }
        }

        // A returning player: the new guest's trials saved completed on the game server as the result controller saves them after
        // the win, the game launched again logs the same guest in (the key chain's credentials) and the boot opens the main menu.
        [Fact]
        public void BootSequenceTakesAReturningPlayerToTheMainMenu()
        {
            System.Net.HttpListener server = StartServer(world => { });
            string url = "http://127.0.0.1:" + Port(server) + "/";
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "screens-return-" + System.Guid.NewGuid());
            try
            {
                var log = new System.Text.StringBuilder();
                Assert.Contains("GameSceneState", BootNewGuest(url, persistent, log));
                PRIDEREN.Controller.TutorialController.Instance.CompleteTutorials(ApplicationContextProxy.Encounter.Data.TutorialCompletes, true);
                IEnumerator<IServiceRequestStatus> save = ProfileService.SetTutorial();
                RunUntil(() => !save.MoveNext() || !save.Current.IsActive);
                Assert.Equal(ServiceRequestStatusState.Success, save.Current.State);

                // Its first-time menu tutorial, once the events' popup is closed: the vault claims the first booster and opens it.
                log = new System.Text.StringBuilder();
                List<string> states = Play("wait 1000\nclick OK\nclick TutorialPopupBoosterApprove\nwait 300\nclick _button\nwait 600\nquit\n",
                    log, "--server", url, "--persistent", persistent);

                Assert.Contains("MainMenuState", states);
                Assert.DoesNotContain("GameSceneState", states);
                foreach (string button in new[] { "StoryModeButton", "EventsButton", "StoreButton", "DeckBuildingButton", "GuildsButton", "ProfileButton", "SettingsButton" })
                    Assert.NotNull(GameObject.Find(button));
                Assert.Matches("GET /api/v2/reward/claim/[0-9]+ -> 200", log.ToString());
                Assert.True(states.IndexOf("BoosterOpeningState") > states.IndexOf("UpgradeVaultState"), string.Join(", ", states));
            }
            finally
            {
                End();
                server.Stop();
                if (System.IO.Directory.Exists(persistent)) System.IO.Directory.Delete(persistent, true);
            }
        }
    }
}
