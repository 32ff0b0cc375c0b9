/*
 * Stores the chat notification choice in PlayerPrefs as 1 or 0. A missing key reads as 1, so the
 * toggle starts on by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUISettingsChatNotification : MonoBehaviour
{
    // Private Fields
    [SerializeField]
    private Toggle _toggle;

	// Unity Lifecycle
	private void Start()
	{
		bool currentSetting = PlayerPrefs.GetInt("ChatNotifSetting", 1) == 1;
		_toggle.isOn = currentSetting;
	}

	// Public Methods
	public void ToggleNotification(bool value)
	{
		PlayerPrefs.SetInt("ChatNotifSetting", value?1:0);
	}
}
