using System.Collections.Generic;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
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

        // The ApplicationContext prefab as the start's table has it, cut to what RootState uses: its host and the alert host.
        static void AddApplicationContext()
        {
            if (ContentTable.Prefabs.ContainsKey(ApplicationContextProxy.ResourcePath)) return;
            var context = new ObjectSpec("Prefab_ApplicationContext", "ApplicationContext", "Backend", "ServiceLocator", "InitializeLocalizationService");
            context.Values["_presentationHostComponent"] = "Presentation";
            context.Values["_alertPresentation"] = "AlertPresentation";
            context.Children.Add(Host("Presentation", new string[0], "RootState", "LevelUpState"));
            context.Children.Add(Host("AlertPresentation", new string[0], "AlertState"));
            ContentTable.Prefabs[ApplicationContextProxy.ResourcePath] = context;
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("scene_base", new ObjectSpec[0]));
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("scene_UI_LevelUp", new[] { new ObjectSpec("LevelUp", "LevelUpContext") }));
        }

        // A scene's proxy starts the root presentation at RootState; once it has loaded scene_base, the level-up event
        // moves it on to LevelUpState.
        [Fact]
        public void LevelUpEventMovesRootStateToLevelUpState()
        {
            AddApplicationContext();
            string data = EngineLoop.DataFolder;
            EngineLoop.DataFolder = PlayerData;
            var proxy = new ObjectSpec("ScreensProxy", "ApplicationContextProxy");
            proxy.Values["_target"] = new List<object> { "RootState" };
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("screens_root", new[] { proxy }));
            SceneManager.LoadScene("screens_root");
            for (int i = 0; i < 100 && !SceneManager.GetSceneByName("scene_base").isLoaded; i++) EngineLoop.RunFrame();
            Presentation root = ApplicationContextProxy.PresentationHostComponent.Presentation;
            Assert.Equal("RootState", root.GetCurrentStateName());

            // RootState's check listens from its first pass, after its resolve; the event is raised each frame until it is taken.
            for (int i = 0; i < 100 && root.GetCurrentStateName() != "LevelUpState"; i++)
            {
                ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(PRIDEREN.Events.ApplicationEvents.OnLevelUp);
                EngineLoop.RunFrame();
            }
            EngineLoop.DataFolder = data;
            Assert.Equal("LevelUpState", root.GetCurrentStateName());
        }
}
}
