/*
 * Binds three toggles to the profile's auto-cast flags for creatures, supports and spells. Start
 * copies the flags into whichever toggles are assigned. Each handler writes one flag back and
 * saves the profile right away.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUISettingsAutoCastView : MonoBehaviour
    {
        // Public Fields
        public Toggle toggleCreatures;
        public Toggle toggleSupports;
        public Toggle toggleSpells;

        // Unity Lifecycle
        private void Start()
        {
            // Each toggle is optional, so a panel can show any subset of the three flags.
            if (toggleCreatures != null)
            {
                toggleCreatures.isOn = ApplicationContextProxy.UserProfile.AutoCastCreature;
            }

            if (toggleSpells != null)
            {
                toggleSpells.isOn = ApplicationContextProxy.UserProfile.AutoCastSpells;
            }

            if (toggleSupports != null)
            {
                toggleSupports.isOn = ApplicationContextProxy.UserProfile.AutoCastSupports;
            }
        }

        // Public Methods

        public void ToggleCreatures(bool isOn)
        {
            ApplicationContextProxy.UserProfile.AutoCastCreature = isOn;
            // Saving on every change makes the flag persist at once, with no separate save step
            // needed when the panel closes.
            ApplicationContextProxy.UserProfile.Save();
        }

        public void ToggleSupports(bool isOn)
        {
            ApplicationContextProxy.UserProfile.AutoCastSupports = isOn;
            ApplicationContextProxy.UserProfile.Save();
        }

        public void ToggleSpells(bool isOn)
        {
            ApplicationContextProxy.UserProfile.AutoCastSpells = isOn;
            ApplicationContextProxy.UserProfile.Save();
        }
    }
}
