using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// Activity log widget of an event that has ended: its title, background and the player's rank.
	/// </summary>
	public class AcitvityLogWidgetExpiredEvent : ActivityLogWidgetViewBase
	{
		[SerializeField] private TextMeshProUGUI _title;
		[SerializeField] private TextMeshProUGUI _rank;
		[SerializeField] private RawImage _background;

		public TextMeshProUGUI Title { get { return _title; } }
		public TextMeshProUGUI Rank { get { return _rank; } }
		public RawImage Background { get { return _background; } }
	}
}
