using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// A two-state mark: shows its on object or its off object.
	/// </summary>
	public class OnOffView : MonoBehaviour
	{
		[SerializeField] private GameObject _on;
		[SerializeField] private GameObject _off;

		private bool _isOn;

		public bool IsOn
		{
			get { return _isOn; }
			set
			{
				_isOn = value;
				_on.SetActive(value);
				_off.SetActive(!value);
			}
		}
	}
}
