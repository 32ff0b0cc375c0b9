using System;
using PRIDEREN.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// A card type filter of a card list: its button toggles it, and it shows how many cards of its
	/// type the list holds.
	/// </summary>
	public class UGUICardTypeFilterView : MonoBehaviour
	{
		[SerializeField] private CardType _cardType;
		[SerializeField] private Button _button;
		[SerializeField] private GameObject _selected;
		[SerializeField] private TextMeshProUGUI _count;

		private bool _isSelected;

		public CardType GetCardType()
		{
			return _cardType;
		}

		public bool IsSelected()
		{
			return _isSelected;
		}

		public void SetSelected(bool selected)
		{
			_isSelected = selected;
			_selected.SetActive(selected);
		}

		public void SetCount(int count)
		{
			_count.text = count.ToString();
		}

		public void SetOnClick(Action<UGUICardTypeFilterView> onClick)
		{
			_button.onClick.RemoveAllListeners();
			_button.onClick.AddListener(() => onClick(this));
		}
	}
}
