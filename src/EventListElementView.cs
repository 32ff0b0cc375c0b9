/*
 * Bundles the widgets of one event card in an event list: title, timer, type icon, background,
 * description, player total and a set of buttons for joining, paid joining, joined, not
 * accessible, in progress, rank, points, rewards, rules and showcase. Besides the serialized
 * references it carries a settable GameEvent, which lets click handlers built elsewhere find the
 * event a card stands for. No state logic lives here, so choosing which join-state button is
 * visible is left to the caller.
 */
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventListElementView : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI _title;

	[SerializeField]
	private TextMeshProUGUI _timer;

	[SerializeField]
	private Image _typeIcon;

	[SerializeField]
	private RawImage _background;

	[SerializeField]
	private Button _rulesButton;

	[SerializeField]
	private Button _joinButton;

	/// <summary>
	/// The paid-join button goes with the amount label and currency icon below it; they are
	/// separate fields, so a caller fills all three together.
	/// </summary>
	[SerializeField]
	private Button _joinCostButton;

	[SerializeField]
	private TextMeshProUGUI _joinCostAmount;

	[SerializeField]
	private Image _joinCostCurrency;

	[SerializeField]
	private Button _joinedButton;

	[SerializeField]
	private Button _notAccessibleButton;

	[SerializeField]
	private Button _inProgressButton;

	[SerializeField]
	private Button _rankButton;

	[SerializeField]
	private Button _showcaseButton;

	[SerializeField]
	private TextMeshProUGUI _rankButtonText;

	[SerializeField]
	private Button _pointsButton;

	[SerializeField]
	private TextMeshProUGUI _pointsButtonText;

	[SerializeField]
	private Button _rewardsButton;

	[SerializeField]
	private Button _generalButton;

	[SerializeField]
	private TextMeshProUGUI _totalPlayer;

	[SerializeField]
	private TextMeshProUGUI _shortDescription;

	[SerializeField]
	private GameObject _legacyContent;

	/// <summary>
	/// The only member not assigned in the inspector; it is a plain auto-property and stays null
	/// until a caller sets it.
	/// </summary>
	public GameEvent GameEvent { get; set; }

	public TextMeshProUGUI ShortDescription => _shortDescription;

	public Button ShowcaseButton => _showcaseButton;

	public Button GeneralButton => _generalButton;

	public Image TypeIcon => _typeIcon;

	public TextMeshProUGUI RankButtonText => _rankButtonText;

	public TextMeshProUGUI PointsButtonText => _pointsButtonText;

	public Button JoinButton => _joinButton;

	public Button JoinCostButton => _joinCostButton;

	public TextMeshProUGUI JoinCostAmount => _joinCostAmount;

	public Image JoinCostCurrency => _joinCostCurrency;

	public Button JoinedButton => _joinedButton;

	public Button NotAccessibleButton => _notAccessibleButton;

	public Button InProgressButton => _inProgressButton;

	public Button RankButton => _rankButton;

	public Button PointsButton => _pointsButton;

	public Button RulesButton => _rulesButton;

	public Button RewardsButton => _rewardsButton;

	public TextMeshProUGUI Title => _title;

	public TextMeshProUGUI Timer => _timer;

	public TextMeshProUGUI TotalPlayer => _totalPlayer;

	public RawImage Background => _background;

	public GameObject LegacyContent => _legacyContent;
}
