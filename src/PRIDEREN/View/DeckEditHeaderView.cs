using TMPro;
using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// The deck editor's header: how many creatures, spells and supports the deck holds out of the
	/// planeswalker's maximum for each, and whether it holds legacy cards.
	/// </summary>
	public class DeckEditHeaderView : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _creatureCount;
		[SerializeField] private TextMeshProUGUI _spellCount;
		[SerializeField] private TextMeshProUGUI _supportCount;
		[SerializeField] private GameObject _legacy;

		private int _creaturesMax;
		private int _spellsMax;
		private int _supportsMax;

		public void Setup(int creaturesMax, int spellsMax, int supportsMax)
		{
			_creaturesMax = creaturesMax;
			_spellsMax = spellsMax;
			_supportsMax = supportsMax;
		}

		public void SetCreatureCount(int count)
		{
			_creatureCount.text = count + "/" + _creaturesMax;
		}

		public void SetSpellCount(int count)
		{
			_spellCount.text = count + "/" + _spellsMax;
		}

		public void SetSupportCount(int count)
		{
			_supportCount.text = count + "/" + _supportsMax;
		}

		public void SetLegacy(bool legacy)
		{
			_legacy.SetActive(legacy);
		}
	}
}
