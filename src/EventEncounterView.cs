/*
 * Groups the inspector-assigned widgets of an event encounter screen: an objective list, two
 * EventPlayerView panels for player and opponent, deck status objects, several play buttons, a
 * heal button and potion count labels. It holds no logic of its own; each field is exposed
 * unchanged through a getter so a controller elsewhere can fill and toggle them.
 */
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.UI;

public class EventEncounterView : MonoBehaviour
{
	[SerializeField]
	private UGUIEncounterObjectiveListView _objectiveView;

	[SerializeField]
	private EventPlayerView _playerView;

	[SerializeField]
	private EventPlayerView _opponentView;

	[SerializeField]
	private GameObject _eventDeckView;

	[SerializeField]
	private GameObject _invalidEventDeck;

	[SerializeField]
	private Image _eventDeckIcon;

	[SerializeField]
	private Button _playButtonSwitchDeck;

	[SerializeField]
	private Button _playButtonFull;

	[SerializeField]
	private Button _playButtonMid;

	[SerializeField]
	private Button _playButtonLow;

	[SerializeField]
	private Button _playButtonNoHealth;

	[SerializeField]
	private Button _healButton;

	/// <summary>
	/// One Text per potion count; the array's length and order come from the inspector, so indexes
	/// a caller uses must match that setup.
	/// </summary>
	[SerializeField]
	private Text[] _potionCounts;

	[SerializeField]
	private GameObject m_pPlaneswalkerSwitchButton;

	public EventPlayerView PlayerView => _playerView;

	public EventPlayerView OpponentView => _opponentView;

	public UGUIEncounterObjectiveListView ObjectiveView => _objectiveView;

	public GameObject EventDeckView => _eventDeckView;

	public GameObject InvalidEventDeck => _invalidEventDeck;

	public Image EventDeckIcon => _eventDeckIcon;

	public Button PlayButtonSwitchDeck => _playButtonSwitchDeck;

	public Button PlayButtonFull => _playButtonFull;

	public Button PlayButtonMid => _playButtonMid;

	public Button PlayButtonLow => _playButtonLow;

	public Button PlayButtonNoHealth => _playButtonNoHealth;

	public Button HealButton => _healButton;

	public Text[] PotionCounts => _potionCounts;

	public GameObject PlaneswalkerSwitchButton => m_pPlaneswalkerSwitchButton;
}
