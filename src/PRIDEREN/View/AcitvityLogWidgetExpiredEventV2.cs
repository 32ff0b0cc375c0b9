using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// Activity log widget of an event that has ended: its title and background, the player's rank
	/// or score, and the coalition's when the player's guild took part.
	/// </summary>
	public class AcitvityLogWidgetExpiredEventV2 : ActivityLogWidgetViewBase
	{
		[SerializeField] private TextMeshProUGUI _title;
		[SerializeField] private RawImage _background;
		[SerializeField] private GameObject _playerIcon;
		[SerializeField] private TextMeshProUGUI _player;
		[SerializeField] private TextMeshProUGUI _playerTitle;
		[SerializeField] private TextMeshProUGUI _coalition;
		[SerializeField] private TextMeshProUGUI _coalitionTitle;

		public TextMeshProUGUI Title { get { return _title; } }
		public RawImage Background { get { return _background; } }
		public GameObject PlayerIcon { get { return _playerIcon; } }
		public TextMeshProUGUI Player { get { return _player; } }
		public TextMeshProUGUI PlayerTitle { get { return _playerTitle; } }
		public TextMeshProUGUI Coalition { get { return _coalition; } }
		public TextMeshProUGUI CoalitionTitle { get { return _coalitionTitle; } }
	}
}
