/*
 * Gives each Image a random shader speed between the serialized min and max, set on a copied
 * material so images sharing the original material keep theirs.
 */
using UnityEngine;
using UnityEngine.UI;

public class VFXDistortRandom : MonoBehaviour {

	[SerializeField]
	private float _randomMin;
	[SerializeField]
	private float _randomMax;

	public void Awake()
	{
		float speed = Random.Range(_randomMin, _randomMax);

		Image image = GetComponent<Image>();

		if(image != null && image.material.HasProperty("_SpeedRandomMultiply"))
		{
			Material mat = new Material(image.material);
			mat.SetFloat("_SpeedRandomMultiply", speed);
			mat.shader = image.material.shader;

			image.material = mat;
		}
	}
}
