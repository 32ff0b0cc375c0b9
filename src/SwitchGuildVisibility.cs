/*
 * Toggles a button label between the localized public and private texts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SwitchGuildVisibility : MonoBehaviour
{
	public Button button;

	private Text buttonText;

	string[] _options;

	private void Awake()
	{
		buttonText = button.GetComponentInChildren<Text>();
		_options = new string[] { Lorrorio.Localization.Localization.GetString("Guilds_Public"), Lorrorio.Localization.Localization.GetString("Guilds_Private") };
	}

	public void SwitchButtonText()
	{
		// Finds the current label in _options and shows the next one, wrapping around. An unknown
		// label gives index -1, which shows the first option.
		buttonText.text = _options[(Array.FindIndex(_options, (string item) => { return item == buttonText.text; }) + 1) % _options.Length];
	}

	public void SetPublic()
	{
		buttonText.text = _options[Array.FindIndex(_options, (string item) => { return item == Lorrorio.Localization.Localization.GetString("Guilds_Public"); })];
	}
}
