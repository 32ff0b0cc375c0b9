/*
 * Writes the localized device-identifier caption and the user profile's Identifier into the
 * required Text once at Start. Later changes to the identifier are not shown.
 */
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    [RequireComponent(typeof(Text))]
    public class UGUIDeviceIdentifier : MonoBehaviour
    {
        // Private Fields

        private Text _text;

        // Unity Lifecycle
        private void Start() 
        {
            _text = GetComponent<Text>();
            _text.text = string.Format("{0}: {1}",Localization.GetString("Settings_DeviceIdentifier"), ApplicationContextProxy.UserProfile.Identifier );
        }
    }
}
