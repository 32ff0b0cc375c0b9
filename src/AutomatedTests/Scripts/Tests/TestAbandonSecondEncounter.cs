/*
 * Integration test that starts the first encounter of the second plane with the current
 * planeswalker and deck, abandons it, then reloads the profile from the backend. It passes only if
 * the planeswalker's HP afterwards equals a tenth of its HP before the encounter, rounded. Each
 * service call is a coroutine-style enumerator that the test steps once per frame until it ends.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AutomatedTests.Scripts.Tests
{
    public class TestAbandonSecondEncounter : MonoBehaviour
    {
        private IEnumerator Start()
        {
            List<PRIDEREN.Model.Plane> planes = ApplicationContextProxy.UserProfile.Progression.GetPlanes();
            IntegrationTest.Assert(planes.Count > 0);
            List<Encounter> encounters = planes[1].GetEncounters();
            var encounter = encounters[0];
            encounter.SelectedPlaneswalker = ApplicationContextProxy.UserProfile.CurrentPlaneswalker;
            encounter.SelectedDeck = ApplicationContextProxy.UserProfile.CurrentDeck;
            // Taken from the HP before the encounter starts, so the abandon and reload cannot
            // change it; for example, 47 HP gives 4.7, which rounds to 4.
            int predictedHP = Mathf.RoundToInt(ApplicationContextProxy.UserProfile.CurrentPlaneswalker.CurrentHp * 0.1f);
            var request = GameService.StartEncounter(encounter);
            // Each MoveNext advances the service request by one step, and yielding null spreads
            // the steps over frames; after the loop, Current holds the request's final status.
            while (request.MoveNext())
            {
                yield return null;
            }
            IntegrationTest.Assert(request.Current.State == ServiceRequestStatusState.Success, "Backend call failed");
            request = GameService.AbandonStoryEncounter(0);
            while (request.MoveNext())
            {
                yield return null;
            }
            IntegrationTest.Assert(request.Current.State == ServiceRequestStatusState.Success, "Backend call failed");
            // The profile is reloaded so that the HP compared below comes from the backend after
            // the abandon, not from the local copy used before it.
            var profileRequest = ProfileService.LoadProfile();
            while (profileRequest.MoveNext())
            {
                yield return null;
            }
            IntegrationTest.Assert(profileRequest.Current.State == ServiceRequestStatusState.Success, "Backend call failed");
            IntegrationTest.Assert(ApplicationContextProxy.UserProfile.CurrentPlaneswalker.CurrentHp == predictedHP, 
                $"{ApplicationContextProxy.UserProfile.CurrentPlaneswalker.CurrentHp} != {predictedHP}");
            IntegrationTest.Pass();
        }
    }
}
