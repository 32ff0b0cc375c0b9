/*
 * Exposes a compact player info strip: score and rank labels, the buttons over them, a back
 * button, and tween groups for moving the strip up and down, which callers play.
 */
using Lorrorio.Tween;
using UnityEngine;
using UnityEngine.UI;

public class EventPlayerInfoSmallView : MonoBehaviour
{
	[SerializeField]
	private Text _score;

	[SerializeField]
	private Text _rank;

	[SerializeField]
	private Button _scoreButton;

	[SerializeField]
	private Button _rankButton;

	[SerializeField]
	private Button _backButton;

	[SerializeField]
	private TweenGroup _moveUp;

	[SerializeField]
	private TweenGroup _moveDown;

	public TweenGroup MoveUp => _moveUp;

	public TweenGroup MoveDown => _moveDown;

	public Button RankButton => _rankButton;

	public Button ScoreButton => _scoreButton;

	public Button BackButton => _backButton;

	public Text Score => _score;

	public Text Rank => _rank;
}
