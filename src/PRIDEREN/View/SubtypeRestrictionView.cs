using TMPro;
using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// One subtype rule of an event: its name, marked allowed or excluded.
	/// </summary>
	public class SubtypeRestrictionView : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _name;
		[SerializeField] private GameObject _allowed;
		[SerializeField] private GameObject _excluded;

		public void Setup(string subtypeName, bool allowed)
		{
			_name.text = subtypeName;
			_allowed.SetActive(allowed);
			_excluded.SetActive(!allowed);
		}
	}
}
