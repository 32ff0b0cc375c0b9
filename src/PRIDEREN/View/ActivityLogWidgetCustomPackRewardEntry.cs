using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// One reward line of a custom pack widget: the product, how many, its text and icon.
	/// </summary>
	public class ActivityLogWidgetCustomPackRewardEntry : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _text;
		[SerializeField] private Image _icon;

		public string Id { get; set; }
		public int Amount { get; set; }
		public TextMeshProUGUI Text { get { return _text; } }
		public Image Icon { get { return _icon; } }
	}
}
