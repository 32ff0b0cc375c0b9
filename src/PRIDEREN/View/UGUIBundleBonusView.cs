/*
 * Shows a bundle's localized bonus percentage and, when there is one, the previous reward amount.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.Localization;
using TMPro;

namespace PRIDEREN.View
{
	public class UGUIBundleBonusView : MonoBehaviour 
	{
        [SerializeField]
        private GameObject _root;
		[SerializeField] private Text _textBonus;
        [SerializeField] private TextMeshProUGUI _textLastAmount;

        public void SetVisible(bool visible)
        {
            _root.SetActive(visible);
        }

		public void SetBonus(int bonusPercent, int lastRewardValue, int RewardValue)
		{
			_textBonus.text = string.Format (Localization.GetString("CurrencyShop_Bonus"), bonusPercent);
            // A zero previous amount leaves that label's earlier text and margin untouched.
            if (lastRewardValue != 0)
            {
                _textLastAmount.text = lastRewardValue.ToString();
                // The right margin grows 4 units per digit of the current reward value; for
                // example, a RewardValue of 1500 has 4 digits, which gives a margin of 16.
                _textLastAmount.margin = new Vector4(0, 0, RewardValue.ToString().Length * 4, 0);
            }
        }
	}
}
