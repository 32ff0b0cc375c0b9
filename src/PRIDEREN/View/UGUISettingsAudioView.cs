/*
 * Settings panel for music and sound effects. Start copies both toggle states from PlayerPrefs,
 * and the handlers pass toggle changes on to the AudioController.
 */
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUISettingsAudioView : MonoBehaviour
    {
        // Public Fields

        public Toggle toggleMX;
        public Toggle toggleSFX;

        // Unity Lifecycle

        private void Start()
        {
            if (toggleMX != null)
            {
                // Only a stored value equal to bool.TrueString counts as on. A missing key reads
                // as an empty string and so shows off.
                string stringValue = PlayerPrefs.GetString(AudioController.AudioTypes.MX.ToString());
                toggleMX.isOn = stringValue == bool.TrueString;
            }

            if (toggleSFX != null)
            {
                string stringValue = PlayerPrefs.GetString(AudioController.AudioTypes.SFX.ToString());
                toggleSFX.isOn = stringValue == bool.TrueString;
            }
        }

        // Public Methods

        public void OnToggleMX()
        {
            // Reads the toggle's own state instead of an event argument, so this handler takes no
            // parameter.
            AudioController.Instance.SetMX(toggleMX.isOn);
        }

        public void OnToggleSFX()
        {
            AudioController.Instance.SetSFX(toggleSFX.isOn);
        }
    }
}
