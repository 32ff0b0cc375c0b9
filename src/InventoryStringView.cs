using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same contract as the fullscreen variant: Show and Hide toggle the GameObject, SetText replaces
/// the label.
/// </summary>
public class InventoryStringView : MonoBehaviour {

	[SerializeField] private Text _text;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetText(string text)
	{
		_text.text = text;
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
	}

}
