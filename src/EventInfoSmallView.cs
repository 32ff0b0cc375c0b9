/*
 * Exposes the widgets of a compact event info header: type icon, name, timers, rules, showcase and
 * back buttons, plus four tween groups for sliding it in, out, up and down. Separate time-based
 * and health-based roots, with a slider and a secondary timer, let a caller show one display style
 * or the other. This class only hands out references and starts no tweens itself.
 */
using Lorrorio.Tween;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventInfoSmallView : MonoBehaviour
{
	[SerializeField]
	private Image _eventType;

	[SerializeField]
	private TextMeshProUGUI _eventName;

	[SerializeField]
	private TextMeshProUGUI _timer;

	[SerializeField]
	private Button _rulesButton;

	[SerializeField]
	private Button _showcaseButton;

	[SerializeField]
	private Button _backButton;

	[SerializeField]
	[ShowName]
	private TweenGroup _moveToUpPosition;

	[SerializeField]
	[ShowName]
	private TweenGroup _moveToDownPosition;

	[SerializeField]
	[ShowName]
	private TweenGroup _moveIn;

	[SerializeField]
	[ShowName]
	private TweenGroup _moveOut;

	/// <summary>
	/// Two alternative content roots; nothing here keeps them exclusive, so the caller decides
	/// which one is active.
	/// </summary>
	[SerializeField]
	private GameObject _timeBased;

	[SerializeField]
	private GameObject _healthBased;

	[SerializeField]
	private Slider _healthSlider;

	[SerializeField]
	private TextMeshProUGUI _secondaryTimer;

	[SerializeField]
	private TextMeshProUGUI _sliderLabel;

	public TextMeshProUGUI SecondaryTimer => _secondaryTimer;

	public TextMeshProUGUI SliderLabel => _sliderLabel;

	public Slider HealthSlider => _healthSlider;

	public GameObject TimeBased => _timeBased;

	public GameObject HealthBased => _healthBased;

	public TweenGroup MoveToUpPosition => _moveToUpPosition;

	public TweenGroup MoveToDownPosition => _moveToDownPosition;

	public TweenGroup MoveOut => _moveOut;

	public TweenGroup MoveIn => _moveIn;

	public Button BackButton => _backButton;

	public Button RulesButton => _rulesButton;

	public Button ShowcaseButton => _showcaseButton;

	public TextMeshProUGUI Timer => _timer;

	public TextMeshProUGUI EventName => _eventName;

	public Image EventType => _eventType;
}
