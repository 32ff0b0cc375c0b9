/*
 * Each frame shows the player's guild name, or the localized guilds menu title when the profile
 * has no guild. This way the label follows joining or leaving a guild without needing events.
 */
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIGuildname : MonoBehaviour
    {
        // Serialized Fields

        [SerializeField]
        private Text _textUGUI;

		// Unity Lifecycle
		private void Update()
		{
			if (ApplicationContextProxy.UserProfile.PlayerGuild != null)
			{	
				_textUGUI.text = string.Format("{0}", ApplicationContextProxy.UserProfile.PlayerGuild.Name);
			}
			else
			{
				_textUGUI.text = Localization.GetString("General_MainMenu_Guilds");
			}			
		}
	}
}
