/*
 * Activity-log date row whose SetDate puts the given text into its label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	public class ActivityLogWidgetDateView : ActivityLogWidgetViewBase
	{
		[SerializeField] private Text _date;

		public void SetDate(string date)
		{
			_date.text = date;
		}
	}
}
