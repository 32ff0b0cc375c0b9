/*
 * Each frame writes the profile's Username into the assigned text, so a rename shows up without
 * any event.
 */
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIUsername : MonoBehaviour
    {
        // Serialized Fields

        [SerializeField]
        private Text _textUGUI;

		// Unity Lifecycle
		private void Update()
		{
			_textUGUI.text = string.Format("{0}", ApplicationContextProxy.UserProfile.Username);
		}
	}
}
