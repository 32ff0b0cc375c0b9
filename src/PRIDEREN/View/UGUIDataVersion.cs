/*
 * Shows the localized data-version caption with the latest data version from the version model.
 * When the static database locator carries a DatabaseOverrider that reports a loaded version, that
 * number is added in parentheses. All of this runs once in Start.
 */
using Lorrorio.Localization;
using PRIDEREN.Data;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    [RequireComponent(typeof(Text))]
    public class UGUIDataVersion : MonoBehaviour
    {
        // Private Fields

        private Text _text;

        // Unity Lifecycle
        private void Start() 
        {
            _text = GetComponent<Text>();
            string sDataVersionText = string.Format("{0}: {1}",Localization.GetString("Settings_DataVersion"), ApplicationContextProxy.VersionModel.LatestDataVersion );

            // GetComponent gives null when no overrider is attached, so the suffix is optional.
            DatabaseOverrider dbOverriderComponent = ApplicationContextProxy.StaticDatabaseLocator.GetComponent<DatabaseOverrider>();

            if (dbOverriderComponent != null)
            {
                string sLocalOverrideVersion = null;
                int iLoadedVersion = dbOverriderComponent.GetLoadedVersion();

                // A negative loaded version adds no suffix. Zero and above are added, so a loaded
                // version of 12 gives "caption: latest (12)".
                if (iLoadedVersion >= 0)
                {
                    sLocalOverrideVersion = iLoadedVersion.ToString();
                }

                if (string.IsNullOrEmpty(sLocalOverrideVersion) == false)
                {
                    sDataVersionText += string.Format(" ({0})", sLocalOverrideVersion);
                }
            }

            _text.text = sDataVersionText;
        }
    }
}
