/*
 * Exposes the header widgets of an event reward screen read-only: score, rank and timer labels, a
 * not-joined object, and separate guild and player icons that other code can show or hide.
 */
using TMPro;
using UnityEngine;

public class EventRewardTopView : MonoBehaviour
{
	[SerializeField] TextMeshProUGUI _score = null;
	[SerializeField] TextMeshProUGUI _rank = null;
	[SerializeField]  GameObject _notJoinedEvent = null;
	[SerializeField] TextMeshProUGUI _timer = null;
	public TextMeshProUGUI Timer { get { return _timer; } }
	public TextMeshProUGUI Score { get { return _score; } }
	public TextMeshProUGUI Rank { get { return _rank; } }
	public GameObject NotJoinedEvent { get { return _notJoinedEvent; } }
	[SerializeField] GameObject _guildIcon = null;
	[SerializeField] GameObject _playerIcon = null;
	public GameObject GuildIcon { get { return _guildIcon; } }
	public GameObject PlayerIcon { get { return _playerIcon; } }
}
