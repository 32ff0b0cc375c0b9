/*
 * Exposes the widgets of one showcase entry read-only: a name and three subtitle lines, a mask,
 * and dynamic and static background images. It has no logic, so other code fills and toggles them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardShowcaseEntryView : MonoBehaviour
{
	[SerializeField] TextMeshProUGUI _name = null;
	[SerializeField] TextMeshProUGUI _subtitleTop = null;
	[SerializeField] TextMeshProUGUI _subtitleMiddle = null;
	[SerializeField] TextMeshProUGUI _subtitleBottom = null;

	[SerializeField] Mask _mask = null;
	[SerializeField] RawImage _dynamicBackground = null;
	[SerializeField] RawImage _staticBackground = null;

	public TextMeshProUGUI Name { get { return _name; } }
	public TextMeshProUGUI SubtitleTop { get { return _subtitleTop; } }
	public TextMeshProUGUI SubtitleMiddle{ get { return _subtitleMiddle; } }
	public TextMeshProUGUI SubtitleBottom{ get { return _subtitleBottom; } }

	public RawImage DynamicBackground { get { return _dynamicBackground; } }
	public RawImage StaticBackground { get { return _staticBackground; } }
	public Mask Mask{ get{ return _mask; } }
}
