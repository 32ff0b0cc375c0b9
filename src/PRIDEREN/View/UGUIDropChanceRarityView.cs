using UnityEngine;
using UnityEngine.UI;
using Solmevio.Utils;
using PRIDEREN.Data;
using TMPro;

namespace PRIDEREN.View
{
	/// <summary>
	/// A Rarity widget in the Drop Chance Info Popup
	/// </summary>
	public class UGUIDropChanceRarityView
		: AutoReferenceMonoBehaviour
	{
		[SerializeField]
		private Image m_imageRarityIcon;

		[SerializeField]
		private TextMeshProUGUI m_textPercentage;

		/// <summary>
		/// Set in the Inspector. The drop chance popup looks up this rarity in each page's result.
		/// </summary>
		[SerializeField]
		private Rarity m_eRarity;

		#region Public Methods

		/// <summary>
		/// Set Percentage, 1.0f == 100%, 0.0f == 0%.
		/// </summary>
		/// <param name="fPercentage"></param>
		public void SetPercentage(float fPercentage)
		{
			if (m_textPercentage != null)
			{
				// Expects a fraction, because the "%" format multiplies by 100: 0.1234 shows as
				// 12.34%.
				m_textPercentage.text = fPercentage.ToString("0.00%");
			}
		}

		/// <summary>
		/// Get Icon
		/// </summary>
		/// <returns></returns>
		public Image GetRarityIcon()
		{
			return m_imageRarityIcon;
		}

		/// <summary>
		/// Get Rarity
		/// </summary>
		/// <returns></returns>
		public Rarity GetRarity()
		{
			return m_eRarity;
		}

		/// <summary>
		/// Set Rarity
		/// </summary>
		/// <param name="eRarity"></param>
		public void SetRarity(Rarity eRarity)
		{
			m_eRarity = eRarity;
		}
		#endregion
	}
}
