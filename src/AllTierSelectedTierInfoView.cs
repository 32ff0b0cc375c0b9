/*
 * Exposes, read-only, the title label, back button and background image of a selected-tier panel,
 * all assigned in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class AllTierSelectedTierInfoView : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI _title;
	[SerializeField]
	private Button _backButton;
	[SerializeField]
	private Image _background;
	
	public TextMeshProUGUI Title
	{
		get
		{
			return _title;
		}
	}

	public Button BackButton
	{
		get
		{
			return _backButton;
		}
	}

	public Image Background
	{
		get
		{
			return _background;
		}
	}
}
