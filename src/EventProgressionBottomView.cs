/*
 * Holds the inspector-wired widgets of an event progression footer and exposes them through
 * read-only properties, so other code can fill in the points, the slider toward the next reward
 * and its icons. Its only behaviour is SetComplete, which swaps between a completed block and a
 * next-reward block.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventProgressionBottomView : MonoBehaviour
{
	/// <summary>
	/// The default of 120 is only the initial inspector value; it is exposed read-only through
	/// ExpendedSize, and this class never applies it to _layout itself.
	/// </summary>
	[SerializeField] float _expendedSize = 120;
	[SerializeField] LayoutElement _layout = null;
	[SerializeField] TextMeshProUGUI _totalPoint = null;
	[SerializeField] TextMeshProUGUI _nextScore = null;
	[SerializeField] TextMeshProUGUI _scoreGain = null;
	[SerializeField] Slider _sliderToNextReward = null;
	[SerializeField] RawImage _nextRewardIcon = null;
	[SerializeField] RawImage _nextRewardBoosterIcon = null;
	[SerializeField] RawImage _nextRewardIconRaw = null;
	[SerializeField] TextMeshProUGUI _nextRewardText = null;
	[SerializeField] CanvasGroup _canvasGroup = null;
	[SerializeField] Button _showRewardButton = null;

	[SerializeField] GameObject _completed = null;
	[SerializeField] GameObject m_pNextReward = null;
	[SerializeField] private Animator _progressionAnim = null;
	public Animator ProgressionAnim { get { return _progressionAnim; } }
	public TextMeshProUGUI NextRewardText { get { return _nextRewardText; } }
	public Button ShowRewardButton { get { return _showRewardButton; } }
	public CanvasGroup CanvasGroup { get { return _canvasGroup; } }
	public LayoutElement Layout { get { return _layout; } }
	public float ExpendedSize { get { return _expendedSize; } }
	public Slider SliderToNextReward { get { return _sliderToNextReward; } }
	public RawImage NextRewardIcon { get { return _nextRewardIcon; } }
	public RawImage NextRewardBoosterIcon { get { return _nextRewardBoosterIcon; } }
	public RawImage NextRewardIconRaw { get { return _nextRewardIconRaw; } }

	public TextMeshProUGUI TotalPoint { get { return _totalPoint; } }

	public TextMeshProUGUI NextScore { get { return _nextScore; } }


	public TextMeshProUGUI ScoreGain { get { return _scoreGain; } }

	/// <summary>
	/// The two objects are always set to opposite states, so exactly one of them is active after
	/// the call; both references must be assigned, or SetActive fails on the missing one.
	/// </summary>
	public void SetComplete(bool bComplete)
	{
		_completed.SetActive(bComplete);
		m_pNextReward.SetActive(!bComplete);
	}
}
