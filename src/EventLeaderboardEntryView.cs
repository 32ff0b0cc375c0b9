/*
 * Exposes one leaderboard row's name, rank and score labels; the name is a legacy UI Text, the
 * other two are TextMeshPro.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventLeaderboardEntryView : MonoBehaviour
{
	[SerializeField]
	private Text _playerName;

	[SerializeField]
	private TextMeshProUGUI _rank;

	[SerializeField]
	private TextMeshProUGUI _score;

	public TextMeshProUGUI Rank => _rank;

	public TextMeshProUGUI Score => _score;

	public Text PlayerName => _playerName;
}
