/*
 * Writes the localized server-version caption and the latest server version from the version model
 * into the required Text once at Start. It does not update after that.
 */
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;
using PRIDEREN;

namespace PRIDEREN.View
{
    [RequireComponent(typeof(Text))]
    public class UGUIServerVersion : MonoBehaviour
    {
        // Private Fields

        private Text _text;

        // Unity Lifecycle
        private void Start() 
        {
            _text = GetComponent<Text>();
            _text.text = string.Format("{0}: {1}",Localization.GetString("Settings_ServerVersion"), ApplicationContextProxy.VersionModel.LatestServerVersion);
        }
    }
}
