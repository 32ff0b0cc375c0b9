/*
 * Turns the skybox material's _Rotation by a fixed step each physics tick, wrapping it below 360.
 */
using UnityEngine;

public class SkyboxMovement : MonoBehaviour 
{
	private float _curRotation;
	[SerializeField]
	private float _rotationUpdate = 0.1f;

	private void Start()
	{

	}

	private void FixedUpdate() 
	{
		_curRotation += _rotationUpdate;
		_curRotation %= 360f;
		RenderSettings.skybox.SetFloat("_Rotation", _curRotation);
	}
}
