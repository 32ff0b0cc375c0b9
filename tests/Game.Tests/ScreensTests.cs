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
    }
}
