using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// One ability index of a vanguard card: its plus, minus, neutral or passive mark, its shield
	/// change, and a button that selects that ability.
	/// </summary>
	public class VanguardIndexView : MonoBehaviour
	{
		[SerializeField] private GameObject _plus;
		[SerializeField] private GameObject _minus;
		[SerializeField] private GameObject _neutral;
		[SerializeField] private GameObject _passive;
		[SerializeField] private TextMeshProUGUI _title;
		[SerializeField] private Button _button;
		[SerializeField] private GameObject _selected;

		public void SetVanguardType(Model.DescriptionGenerator.TextType type)
		{
			_plus.SetActive(type == Model.DescriptionGenerator.TextType.AbilityPlus);
			_minus.SetActive(type == Model.DescriptionGenerator.TextType.AbilityMinus);
			_neutral.SetActive(type == Model.DescriptionGenerator.TextType.AbilityNeutral);
			_passive.SetActive(type == Model.DescriptionGenerator.TextType.AbilityPassive);
		}

		public void SetTitle(string title)
		{
			_title.text = title;
		}

		public void SetClickListener(UnityAction listener)
		{
			_button.onClick.RemoveAllListeners();
			_button.onClick.AddListener(listener);
		}

		public void SetSelected(bool selected)
		{
			_selected.SetActive(selected);
		}
	}
}
