/*
 * Gives callers fresh instances of three serialized prefabs. Each call instantiates a new copy
 * with no parent, so placing and destroying it is up to the caller.
 */
using UnityEngine;

public class VaultUIFactory : MonoBehaviour
{
	[SerializeField]
	private GameObject _planeswalkerView;

	[SerializeField]
	private GameObject _planeswalkerNextView;

	[SerializeField]
	private GameObject _color;

	public GameObject CreatePlaneswalkerView()
	{
		GameObject result = Object.Instantiate(_planeswalkerView);
		return result;
	}

	public GameObject CreatePlaneswalkerNextView()
	{
		GameObject result = Object.Instantiate(_planeswalkerNextView);
		return result;
	}

	public GameObject CreateColor()
	{
		GameObject result = Object.Instantiate(_color);
		return result;
	}
}
