/*
 * Integration test that sets a player name the backend is expected to reject. It passes only if
 * the request ends in an error with HTTP status code 406.
 */
using System.Collections;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AutomatedTests.Scripts.Tests
{
    public class TestBlacklistedUsername : MonoBehaviour
    {
        private IEnumerator Start()
        {
            var request = ProfileService.SetPlayerName("FuckingShit");
            while (request.MoveNext())
            {
                yield return null;
            }
            
            IntegrationTest.Assert(request.Current.State == ServiceRequestStatusState.Error, 
                "request.Status.State == ServiceRequestStatusState.Error");
            // Both asserts must hold; a success or any other error code fails the test.
            IntegrationTest.Assert(request.Current.Error.StatusCode == 406, "request.Error.StatusCode == 406");
            IntegrationTest.Pass();
        }
    }
}
