/*
 * Refreshes an encounter's bottom bar on every frame while CurrentPlaneswalker is set. It shows
 * the level, predicted health against maximum and the user's potion count. It also picks which one
 * of four action buttons is active, based on how much predicted health is left. OnPlayClickEvent
 * invokes the OnPlayClick event, so anything added to that event runs each time the method is
 * called.
 */
using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class EventEncounterBottomView : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI    _levelText;
	[SerializeField]
	private Text    _healthText;
	[SerializeField]
	private Text    _potionCountText;
    [SerializeField]
	private Button  _playButton;
    [SerializeField]
	private Button  _playButtonMedium;
    [SerializeField]
	private Button	_playButtonLow;
    [SerializeField]
	private Button	_healButton;
    [SerializeField]
	private Button	_healButtonSmall;
    [SerializeField]
	private Text	_healButtonTextSmall;
	[SerializeField]
	private Button	_planeswalkerButton;
	[SerializeField]
	private Image	_planeswalkerImage;
	[SerializeField]
	private GameObject	_planeswalkerColorContainer;
	[SerializeField]
	private GameObject	_planeswalkerColorPrefab;

	/// <summary>
	/// The event object is created once and never replaced, so listeners added through OnPlayClick
	/// persist for the component's lifetime.
	/// </summary>
	private readonly UnityEvent _onPlayClick = new UnityEvent();

	public Button PlayButton
	{
		get { return _playButton; }
	}

	public Image PlaneswalkerImage
	{
		get { return _planeswalkerImage;}
	}

	public GameObject PlaneswalkerColorContainer
	{
		get { return _planeswalkerColorContainer; }
	}

	public GameObject PlaneswalkerColorPrefab
	{
		get { return _planeswalkerColorPrefab; }
	}

	public Button PlaneswalkerButton
	{
		get { return _planeswalkerButton; }
	}

	public UnityEvent OnPlayClick
	{
		get { return _onPlayClick; }
	}

	public void OnPlayClickEvent()
	{
		_onPlayClick.Invoke();
	}

	public Planeswalker CurrentPlaneswalker { get; set; }

	void Update()
	{
		// With no planeswalker set, nothing is refreshed and every widget keeps its last values.
		if (CurrentPlaneswalker != null)
		{
			string level = string.Format( Lorrorio.Localization.Localization.GetString(PRIDEREN.Constants.kLocGeneralLevelKey), CurrentPlaneswalker.Level);
			_levelText.text= level;
			// Health shows in red while the predicted value is below the maximum.
			_healthText.text = string.Format(CurrentPlaneswalker.PredictedCurrentHp < CurrentPlaneswalker.MaxHp ? "<color=red>{0}</color>/{1}" : "{0}/{1}", CurrentPlaneswalker.PredictedCurrentHp, CurrentPlaneswalker.MaxHp);
			_potionCountText.text= string.Format("x{0}", ApplicationContextProxy.UserProfile.PotionsRemaining);
            
			// Both thresholds are truncated to int. With MaxHp 25, half is 12 and a tenth is 2, so
			// a predicted HP of 12 or more gives the full play button. HP from 3 to 11 gives the
			// medium button, 1 to 2 gives the low button, and 0 or less shows only the heal
			// button.
			if (CurrentPlaneswalker.PredictedCurrentHp >= (int)(0.5f*(CurrentPlaneswalker.MaxHp)))
			{
				_playButton.gameObject.SetActive(true);
				_playButtonMedium.gameObject.SetActive(false);
				_playButtonLow.gameObject.SetActive(false);
				_healButton.gameObject.SetActive(false);
			}
			else if (CurrentPlaneswalker.PredictedCurrentHp > (int)(0.1f*(CurrentPlaneswalker.MaxHp)))
			{
				_playButton.gameObject.SetActive(false);
				_playButtonMedium.gameObject.SetActive(true);
				_playButtonLow.gameObject.SetActive(false);
				_healButton.gameObject.SetActive(false);
			}
			else if (CurrentPlaneswalker.PredictedCurrentHp > 0)
			{
				_playButton.gameObject.SetActive(false);
				_playButtonMedium.gameObject.SetActive(false);
				_playButtonLow.gameObject.SetActive(true);
				_healButton.gameObject.SetActive(false);
			}   
			else
			{
				_playButton.gameObject.SetActive(false);
				_playButtonMedium.gameObject.SetActive(false);
				_playButtonLow.gameObject.SetActive(false);
				_healButton.gameObject.SetActive(true);
			}

			// The small heal button shows only while damaged and still above 0 HP. Its count text
			// is updated only when the button itself is assigned.
			if (CurrentPlaneswalker.PredictedCurrentHp < CurrentPlaneswalker.MaxHp)
			{
				if(_healButtonSmall != null)
				{
					_healButtonSmall.gameObject.SetActive(CurrentPlaneswalker.PredictedCurrentHp > 0);
					_healButtonTextSmall.text= string.Format("x{0}", ApplicationContextProxy.UserProfile.PotionsRemaining);
				}
			}
			else
			{
				if(_healButtonSmall != null)
				{
					_healButtonSmall.gameObject.SetActive(false);
				}
			}
		}
	}
}
