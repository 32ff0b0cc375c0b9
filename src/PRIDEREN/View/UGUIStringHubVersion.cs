using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    /// <summary>
    /// Shows the localization text version with its age.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class UGUIStringHubVersion : UGUIBaseDateVersion
    {
        // Private Fields

        private Text _text;

        // Unity Lifecycle
        private void Start() {
            _text = GetComponent<Text>();

            // - Obtain the text version from the localization manager. If it errors, then it will return just the key right back atcha'
            // - "__textVersion" was the key from the init.lua
            string sVersionString = Localization.GetString("__textVersion");

            // The lookup returns the key itself when it is missing, which is used here as the "not
            // found" signal.
            if (sVersionString == "__textVersion")
            {
                sVersionString = "Unknown";
            }
            else
            {
                sVersionString = GetDateToShow(sVersionString);

            }

            _text.text = sVersionString;
        }
    }
}
