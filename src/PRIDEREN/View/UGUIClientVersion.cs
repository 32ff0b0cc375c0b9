/*
 * Writes the localized client-version caption followed by the app version id and build id, joined
 * by a dot, into the required Text once at Start.
 */
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;
using PRIDEREN;
using Lorrorio.Unity.BuildTools;

namespace PRIDEREN.View
{
    [RequireComponent(typeof(Text))]
    public class UGUIClientVersion : MonoBehaviour
    {
        // Private Fields

        private Text _text;

        // Unity Lifecycle
        private void Start() 
        {
            _text = GetComponent<Text>();
            _text.text = string.Format("{0}: {1}.{2}",Localization.GetString("Settings_ClientVersion"), BuildInfo.AppVersionId, BuildInfo.AppBuildId );
        }
    }
}
