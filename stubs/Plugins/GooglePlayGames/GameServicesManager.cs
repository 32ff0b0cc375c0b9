// Stand-in for the platform's game services (sign-in and achievements, not in the project's files): no
// platform account here, so sign-in answers false and achievements are only logged.
using System;
using Lorrorio.Core;
using UnityEngine;

namespace PRIDEREN.Service
{
    public class GameServicesManager : SingletonBehaviour<GameServicesManager>
    {
        private bool _authenticated;

        public void Authenticate(Action<bool> callback)
        {
            callback(false);
        }

        public void SetAuthentication(bool authenticated)
        {
            _authenticated = authenticated;
        }

        public bool IsLoggedIn()
        {
            return _authenticated;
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
