/*
 * Showcase entry that adds only a title label to the inherited count and icon.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace PRIDEREN.View
{
	public class UGUIShowcasePlaneswalkerView : UGUIShowcaseItemView
	{
		[SerializeField]
		private TextMeshProUGUI _title;

		public TextMeshProUGUI Title
		{
			get { return _title; }
		}
	}
}
