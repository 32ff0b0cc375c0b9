// Stand-in for the platform's game services (sign-in and achievements, not in the project's files): no
// platform account here, so sign-in answers false and achievements are only logged.
using System;
using Lorrorio.Core;
using UnityEngine;

namespace PRIDEREN.Service
{
    public class GameServicesManager : SingletonBehaviour<GameServicesManager>
    {
        public void Authenticate(Action<bool> callback)
        {
            callback(false);
        }

        // Turns the sign-in on or off; no sign-in succeeds here, so the player is never logged in.
        public void SetAuthentication(bool authenticated)
        {
        }

        public bool IsLoggedIn()
        {
            return false;
        }

        public void ShowAchievements()
        {
            Debug.Log("[GameServicesManager] ShowAchievements");
        }

        public string GetPlaneswalkerAchievementId(string planeswalkerStaticId)
        {
            return planeswalkerStaticId;
        }

        public void AchievementProgess(string achievementId, double progress)
        {
            Debug.Log("[GameServicesManager] AchievementProgess " + achievementId + " " + progress);
        }
    }
}
