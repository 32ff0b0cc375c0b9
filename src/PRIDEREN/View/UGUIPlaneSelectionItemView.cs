using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// One plane of the story mode: its background, name, lore, lock, objective completion and
	/// encounter progress; its button selects the plane.
	/// </summary>
	public class UGUIPlaneSelectionItemView : MonoBehaviour
	{
		[SerializeField] private RawImage _planeBackground;
		[SerializeField] private TextMeshProUGUI _name;
		[SerializeField] private TextMeshProUGUI _lore;
		[SerializeField] private GameObject _lock;
		[SerializeField] private TextMeshProUGUI _completion;
		[SerializeField] private TextMeshProUGUI _encounterProgress;
		[SerializeField] private Button _button;

		public RawImage PlaneBackground { get { return _planeBackground; } }
		public Button Button { get { return _button; } }

		public void SetName(string planeName)
		{
			_name.text = planeName;
		}

		public void SetLore(string lore)
		{
			_lore.text = lore;
		}

		public void SetLocked(bool locked)
		{
			_lock.SetActive(locked);
		}

		/// <summary>
		/// progress runs from 0 to 1 and shows as a whole percent.
		/// </summary>
		public void SetCompletionPercent(float progress)
		{
			_completion.text = Mathf.RoundToInt(progress * 100f).ToString(CultureInfo.InvariantCulture) + "%";
		}

		public void SetEncounterProgress(int completed, int total)
		{
			_encounterProgress.text = completed + "/" + total;
		}
	}
}
