/*
 * Controls a new-feature popup meant to appear once per app version. IsNewVersion returns true
 * only when the show_feature_popup configuration flag is on and the version stored in PlayerPrefs
 * is missing or differs from the build's AppVersionId. Both buttons close the popup, which hides
 * it and stores the current version, so the check fails until the version changes. Check Now also
 * opens the player profile through the dispatcher when one is assigned.
 */
using Lorrorio.Unity.BuildTools;
using PRIDEREN.Events;
using PRIDEREN.Utilities;
using UnityEngine;

namespace PRIDEREN.View
{
    public class UGUINewFeatureView : MonoBehaviour
    {
        private const string PREFS_KEY_PATH = "UGUINewFeatureView.m_sVersion";

        [SerializeField]
        private MainMenuEventDispatcher _eventDispatcher;

        public void OnClickLater()
        {
            Debug.Log("OnClickLater");
            Close();
        }

        public void OnClickCheckNow()
        {
            if (_eventDispatcher != null)
            {
                _eventDispatcher.TriggerEvent(MainMenuEvents.PlayerProfile);
            }

            Close();
        }

        protected void Close()
        {
            gameObject.SetActive(false);
            HideFeatureView();
        }

        public static string GetCurrentVersion()
        {
            return BuildInfo.AppVersionId;
        }

        public static bool IsNewVersion()
        {
            bool bReturn = false;
            // With the flag off or absent, the default of false means no popup regardless of the
            // stored version.
            bool bShowFeature = GameUtility.GetConfigurationValueBool("show_feature_popup", false);
            if (bShowFeature)
            {
                string m_sVersion = PlayerPrefs.GetString(PREFS_KEY_PATH);
                if (string.IsNullOrEmpty(m_sVersion))
                {
                    bReturn = true;
                }
                else if (m_sVersion != GetCurrentVersion())
                {
                    bReturn = true;
                }
            }
            return bReturn;
        }

        public static void HideFeatureView()
        {
            PlayerPrefs.SetString(PREFS_KEY_PATH, GetCurrentVersion());
        }
    }
}
