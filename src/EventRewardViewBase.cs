/*
 * Base view for a single reward entry, exposing its root transform, main icon, two booster icon
 * layers, a raw image, and amount and title labels; EventProgressionRewardView extends it with
 * points and an overlay.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventRewardViewBase : MonoBehaviour
{
	[SerializeField] Transform _rewardRoot = null;
	public RawImage Icon { get { return _icon; } }
	public RawImage BoosterIconMiddle { get { return _boosterIconMiddle; } }
	public RawImage BoosterIconTop { get { return _boosterIconTop; } }
	[SerializeField] RawImage _icon = null;
	[SerializeField] RawImage _boosterIconTop = null;
	[SerializeField] RawImage _boosterIconMiddle = null;
	public RawImage RawImage { get { return _rawImage; } }
	public Transform RewardRoot { get { return _rewardRoot; } }
	[SerializeField] TextMeshProUGUI _amount = null;
	[SerializeField] TextMeshProUGUI _title = null;
	[SerializeField] RawImage _rawImage = null;
	public TextMeshProUGUI Amount { get { return _amount; } }
	public TextMeshProUGUI Title { get { return _title; } }
}
