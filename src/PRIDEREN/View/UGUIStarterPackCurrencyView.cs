/*
 * Shows a starter pack's currency reward as either soft or hard currency, with the matching
 * localized title.
 */
using UnityEngine;
using PRIDEREN.Model;
using UnityEngine.UI;
using Lorrorio.Localization;

namespace PRIDEREN.View
{
	public class UGUIStarterPackCurrencyView : MonoBehaviour 
	{
		[SerializeField] private RectTransform	_softCurrency;
		[SerializeField] private RectTransform	_hardCurrency;
		[SerializeField] private Text _title;
		[SerializeField] private Text _currencyAmount;

		public void Initialize(Product bundle, bool isSoftCurrency)
		{
			// Only the other currency's object is deactivated; neither is activated here, so the
			// visible one depends on its prefab state.
			if (isSoftCurrency)
			{
				_hardCurrency.gameObject.SetActive (false);
				_currencyAmount.text = bundle.SoftCurrencyReward.ToString ();
				_title.text = Localization.GetString ("General_SoftCurrency");
			}
			else
			{
				_softCurrency.gameObject.SetActive (false);
				_currencyAmount.text = bundle.HardCurrencyReward.ToString ();
				_title.text = Localization.GetString ("General_HardCurrency");
			}
		}
	}
}
