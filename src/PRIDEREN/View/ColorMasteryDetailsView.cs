using TMPro;
using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// A colour's mastery in the profile: mastered cards and planeswalkers out of their totals.
	/// </summary>
	public class ColorMasteryDetailsView : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _ratioCardsText;
		[SerializeField] private TextMeshProUGUI _ratioPlaneswalkersText;

		public void SetRatioMasteredTotalCardsText(string text)
		{
			_ratioCardsText.text = text;
		}

		public void SetRatioMasteredTotalPlaneswalkerText(string text)
		{
			_ratioPlaneswalkersText.text = text;
		}
	}
}
