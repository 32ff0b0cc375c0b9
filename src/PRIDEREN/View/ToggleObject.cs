using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// Shows its on object or its off object.
	/// </summary>
	public class ToggleObject : MonoBehaviour
	{
		[SerializeField] private GameObject _on;
		[SerializeField] private GameObject _off;

		public void SetActive(bool on)
		{
			_on.SetActive(on);
			_off.SetActive(!on);
		}
	}
}
