/*
 * Makes this button interactable exactly when _inverseOf is not, checked anew on each SetInverse
 * call.
 */
using UnityEngine;

public class InverseInteractivity : MonoBehaviour
{
	public UnityEngine.UI.Button _inverseOf;

	private UnityEngine.UI.Button _selfButton;

	private void Awake()
	{
		_selfButton = GetComponent<UnityEngine.UI.Button>();
	}

	public void SetInverse()
	{
		StartCoroutine(Switch());
	}

	private System.Collections.IEnumerator Switch()
	{
		// Reads _inverseOf only after one frame has passed.
		yield return null;
		_selfButton.interactable = !_inverseOf.interactable;
	}
}
