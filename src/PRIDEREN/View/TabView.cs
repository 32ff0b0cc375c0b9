using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// One tab: shows its selected or unselected look.
	/// </summary>
	public class TabView : MonoBehaviour
	{
		[SerializeField] private GameObject _selected;
		[SerializeField] private GameObject _unselected;

		public void SetSelected(bool selected)
		{
			_selected.SetActive(selected);
			_unselected.SetActive(!selected);
		}
	}
}
