/*
 * Holds references assigned in the editor for one tier entry: icon, title, button, background and
 * highlight object. It exposes them read-only so that other code can fill in and wire up the
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class AllTierElementView : MonoBehaviour
{
	[SerializeField]
	private RawImage _icon;
	[SerializeField]
	private TextMeshProUGUI _title;
	[SerializeField]
	private Button _button;
	[SerializeField]
	private Image _bgImage;
	[SerializeField]
	private GameObject _highlight;
	
	/// <summary>
	/// The highlight is a whole GameObject, so callers toggle it by activating it rather than by
	/// recolouring.
	/// </summary>
	public GameObject Highlight
	{
		get
		{
			return _highlight;
		}
	}

	public Button Button
	{
		get
		{
			return _button;
		}
	}

	public TextMeshProUGUI Title
	{
		get
		{
			return _title;
		}
	}

	public RawImage Icon
	{
		get
		{
			return _icon;
		}
	}

	public Image BgImage
	{
		get
		{
			return _bgImage;
		}
	}
}
