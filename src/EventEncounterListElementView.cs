/*
 * Holds the inspector-assigned parts of one encounter entry in an event's encounter list and
 * exposes each through a read-only property, so a caller can fill in title, background, lock state
 * and progress and wire the select button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventEncounterListElementView : MonoBehaviour
{
	[SerializeField]
	private Mask _mask;

	[SerializeField]
	private RawImage _background;

	[SerializeField]
	private TextMeshProUGUI _title;

	[SerializeField]
	private Button _selectEncounterButton;

	[SerializeField]
	private GameObject _lockedView;

	[SerializeField]
	private Slider _progressionSlider;

	[SerializeField]
	private TextMeshProUGUI _progressionText;

	public GameObject LockedView => _lockedView;

	public Slider ProgressionSlider => _progressionSlider;

	public TextMeshProUGUI ProgressionText => _progressionText;

	public RawImage Background => _background;

	public TextMeshProUGUI Title => _title;

	public Mask Mask => _mask;

	public Button SelectEncounterButton => _selectEncounterButton;
}
