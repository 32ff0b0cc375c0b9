using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// An encounter's node on the plane map; its button selects the encounter.
	/// </summary>
	public class UGUIEncounterNodeView : MonoBehaviour
	{
		[SerializeField] private Image _icon;
		[SerializeField] private GameObject _lock;
		[SerializeField] private Button _button;

		public Image Icon { get { return _icon; } }
		public Button Button { get { return _button; } }

		public void SetEncounter(Encounter encounter)
		{
			_lock.SetActive(!encounter.Unlocked);
			_button.interactable = encounter.Unlocked;
		}
	}
}
