/*
 * Holds the widgets of an event results panel: title, event image, personal rank and score,
 * coalition rank and score under their own root object, and claim and end buttons. It only exposes
 * references, and the image getter is spelled eventImage in lower case.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventOverView : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI _title;

	[SerializeField]
	private TextMeshProUGUI _rankCoalition;

	[SerializeField]
	private TextMeshProUGUI _rank;

	[SerializeField]
	private TextMeshProUGUI _scoreCoalition;

	[SerializeField]
	private TextMeshProUGUI _score;

	[SerializeField]
	private Button _claimButton;

	[SerializeField]
	private Button _endButton;

	[SerializeField]
	private RawImage _eventImage;

	[SerializeField]
	private GameObject _coalitionRoot;

	public TextMeshProUGUI RankCoalition => _rankCoalition;

	public TextMeshProUGUI ScoreCoalition => _scoreCoalition;

	public GameObject CoalitionRoot => _coalitionRoot;

	public TextMeshProUGUI Title => _title;

	public TextMeshProUGUI Rank => _rank;

	public TextMeshProUGUI Score => _score;

	public Button ClaimButton => _claimButton;

	public Button EndButton => _endButton;

	public RawImage eventImage => _eventImage;
}
