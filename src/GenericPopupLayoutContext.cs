/*
 * Holds the inspector-assigned parts of a generic popup layout and exposes each through a
 * read-only property. These parts are the title and body text, the standard and confirm button
 * prefabs with the container buttons go under, and an option prefab with its container. The
 * PresentationStateContextField indices here run 0 and then 2 through 7.
 */
using Lorrorio.Unity.PresentationManager;
using TMPro;
using UnityEngine;

public class GenericPopupLayoutContext : ContextBase
{
	[SerializeField, PresentationStateContextField(0)]
	private TextMeshProUGUI _title;

	[SerializeField, PresentationStateContextField(2)]
	private GameObject _buttonPrefab;

	[SerializeField, PresentationStateContextField(3)]
	private GameObject _buttonConfirmPrefab;

	[SerializeField, PresentationStateContextField(4)]
	private Transform _buttonContainer;

	[SerializeField, PresentationStateContextField(5)]
	private TextMeshProUGUI _text;

	[SerializeField, PresentationStateContextField(6)]
	private GameObject _optionButton;

	[SerializeField, PresentationStateContextField(7)]
	private Transform _optionContainer;

	public TextMeshProUGUI Title
	{
		get { return _title; }
	}

	public TextMeshProUGUI Text
	{
		get { return _text; }
	}

	public GameObject ButtonPrefab
	{
		get { return _buttonPrefab; }
	}

	public GameObject ButtonConfirmPrefab
	{
		get { return _buttonConfirmPrefab; }
	}

	public Transform ButtonContainer
	{
		get { return _buttonContainer; }
	}

	public GameObject OptionPrefab
	{
		// OptionPrefab returns the _optionButton field, so the property and field names differ.
		get { return _optionButton; }
	}

	public Transform OptionContainer
	{
		get { return _optionContainer; }
	}
}
