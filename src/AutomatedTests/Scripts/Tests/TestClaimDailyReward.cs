/*
 * Integration test that claims the daily reward through the profile service and passes only if the
 * backend reports success.
 */
using System.Collections;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AutomatedTests.Scripts.Tests
{
    public class TestClaimDailyReward : MonoBehaviour
    {
        private IEnumerator Start()
        {
            var request = ProfileService.ClaimDailyReward();
            while (request.MoveNext())
            {
                yield return null;
            }
            IntegrationTest.Assert(request.Current.State == ServiceRequestStatusState.Success, 
                "Backend call failed");

            IntegrationTest.Pass();
        }
    }
}
