/*
 * Showcase entry for a currency, adding a currency icon and a bonus icon to the inherited count
 * and icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	public class UGUIShowcaseCurrencyView : UGUIShowcaseItemView
	{
		[SerializeField]
		private Image _currencyIcon;

        [SerializeField]
        private RawImage m_imageBonusIcon;

		public Image CurrencyIcon
		{
            get { return _currencyIcon; }
        }

        public RawImage BonusIcon
        {
            get { return m_imageBonusIcon; }
		}
	}
}
