/*
 * Shows one participant in an event: planeswalker portrait, name and level, player name, rank and
 * score, mana background and an optional predicted-health view. Setup resets the portrait to the
 * unknown image and cancels any pending art request. It then either writes placeholder text or
 * starts an asynchronous load of the planeswalker's alpha art, which falls back to the plain art
 * when no texture comes back. The single _artRequest field tracks the request in flight, and
 * OnDisable and each new Setup cancel it; the player-button listener is kept so it can be removed
 * before another is added.
 */
using Lorrorio.Localization;
using PRIDEREN;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using Solmevio.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EventPlayerView : MonoBehaviour
{
	private const string LevelLocKey = "General_Level";

	private const string RankLocKey = "Event_Reward_Rank";

	private const string ScoreLocKey = "Event_Reward_Score";

	[SerializeField]
	private Image _unknownPlaneswalkerImage;

	[SerializeField]
	private RawImage _planeswalkerImage;

	[SerializeField]
	private TextMeshProUGUI _planeswalkerName;

	[SerializeField]
	private TextMeshProUGUI _planeswalkerLevel;

	[SerializeField]
	private Text _playerName;

	[SerializeField]
	private TextMeshProUGUI _playerRank;

	[SerializeField]
	private TextMeshProUGUI _playerScore;

	[SerializeField]
	private ManaColorBg _manaBg;

	[SerializeField]
	private GameObject _fetching;

	[SerializeField]
	private PlaneswalkerPredictedHealthView _healthView;

	[SerializeField]
	private float _planeswalkerFocus;

	[SerializeField]
	private float _planeswalkerRatio;

	[SerializeField]
	private float _planeswalkerOffset;

	[SerializeField]
	private GameObject m_pContentScore;

	[SerializeField]
	private Button m_pPlayerButton;

	public readonly UnityEvent OnPlaneswalkerPressed = new Button.ButtonClickedEvent();

	private ArtManager.Texture2DRequest _artRequest;

	private UnityAction _playerButtonAction;

	/// <summary>
	/// Placeholder setup: no planeswalker, empty account id, "???" as the name and -1 for score and
	/// rank, which the main Setup shows as "---".
	/// </summary>
	public void Setup()
	{
		Setup(null, string.Empty, "???", -1, -1);
	}

	private void OnDisable()
	{
		if (_artRequest != null)
		{
			_artRequest.Cancel();
			_artRequest = null;
		}
	}

	public void SetLevel(int level)
	{
		_planeswalkerLevel.text = string.Format(Localization.GetString("General_Level"), level);
	}

	/// <summary>
	/// Order matters: the portrait is reset and the old request cancelled before a new one is
	/// stored in _artRequest. A negative score or rank means unknown; for example rank -1 gives
	/// "---" and rank 3 gives "3" inside the localized format.
	/// </summary>
	public void Setup(Planeswalker planeswalker, string sAccountId, string username, int score, int rank)
	{
		_unknownPlaneswalkerImage.gameObject.SetActive(true);
		_planeswalkerImage.gameObject.SetActive(false);
		if (_artRequest != null)
		{
			_artRequest.Cancel();
			_artRequest = null;
		}
		if (planeswalker == null)
		{
			_manaBg.Setup(null, skip: true);
			_unknownPlaneswalkerImage.gameObject.SetActive(true);
			_planeswalkerImage.gameObject.SetActive(false);
			_playerName.text = "???";
			_planeswalkerLevel.text = string.Format(Localization.GetString("General_Level"), "--");
			if (m_pPlayerButton.onClick == null)
			{
				m_pPlayerButton.onClick = new Button.ButtonClickedEvent();
			}
			m_pPlayerButton.interactable = false;
			RemovePlayerButtonAction();
		}
		else
		{
			_manaBg.Setup(planeswalker.Data.Mana, skip: true);
			string artId = planeswalker.Art.ArtId;
			PRIDEREN.Data.SeriesType series = planeswalker.Data.Series;
			// Requests the artId + "_alpha" variant first; the closure captures artId and series
			// so the callback can retry with the plain art id.
			_artRequest = new ArtManager.Texture2DRequest(artId + "_alpha", ArtManager.GetPlaneswalkerArtPath(series, artId + "_alpha"), loadMissing: false, delegate(Texture2D sprite)
			{
				OnAlphaImageLoaded(sprite, artId, series);
			});
			_planeswalkerName.text = planeswalker.LocalizedName;
			_planeswalkerLevel.text = string.Format(Localization.GetString("General_Level"), planeswalker.Level);
		}
		if (m_pPlayerButton.onClick == null)
		{
			m_pPlayerButton.onClick = new Button.ButtonClickedEvent();
		}
		// An account id makes the button clickable and swaps any previous listener for one that
		// opens that account's profile; a null or empty id disables the button and removes the
		// listener.
		if (!string.IsNullOrEmpty(sAccountId))
		{
			m_pPlayerButton.interactable = true;
			RemovePlayerButtonAction();
			_playerButtonAction = delegate
			{
				OpenPlayerPopup(sAccountId);
			};
			m_pPlayerButton.onClick.AddListener(_playerButtonAction);
		}
		else
		{
			m_pPlayerButton.interactable = false;
			RemovePlayerButtonAction();
		}
		_playerName.text = username;
		_playerRank.text = string.Format(Localization.GetString("Event_Reward_Rank"), (rank < 0) ? "---" : rank.ToString());
		_playerScore.text = string.Format(Localization.GetString("Event_Reward_Score"), (score < 0) ? "---" : score.ToString());
		if (_healthView != null)
		{
			_healthView.SetPlaneswalker(planeswalker);
		}
	}

	private void RemovePlayerButtonAction()
	{
		if (_playerButtonAction != null)
		{
			m_pPlayerButton.onClick.RemoveListener(_playerButtonAction);
			_playerButtonAction = null;
		}
	}

	public void PlaneswalkerPressed()
	{
		OnPlaneswalkerPressed.Invoke();
	}

	/// <summary>
	/// If the view has been destroyed, Unity's null comparison on _unknownPlaneswalkerImage ends
	/// the callback. A null texture starts a second request for the plain art, handled by
	/// OnImageLoaded. Otherwise the texture is shown cropped: GetClippedRect gets the image's own
	/// width/height aspect, the fixed 2.0063694f and the serialized ratio and focus, then the
	/// rect's y is replaced by _planeswalkerOffset.
	/// </summary>
	private void OnAlphaImageLoaded(Texture2D texture, string artId, PRIDEREN.Data.SeriesType series)
	{
		if (_unknownPlaneswalkerImage == null)
		{
			return;
		}
		if (texture == null)
		{
			_artRequest = new ArtManager.Texture2DRequest(artId, ArtManager.GetPlaneswalkerArtPath(series, artId), loadMissing: false, OnImageLoaded);
			return;
		}
		_unknownPlaneswalkerImage.gameObject.SetActive(value: false);
		_planeswalkerImage.gameObject.SetActive(value: true);
		_planeswalkerImage.texture = texture;
		Rect rect = _planeswalkerImage.rectTransform.rect;
		Rect clippedRect = ArtManager.GetClippedRect(rect.width / rect.height, 2.0063694f, _planeswalkerRatio, _planeswalkerFocus);
		clippedRect.y = _planeswalkerOffset;
		_planeswalkerImage.uvRect = clippedRect;
		_artRequest = null;
	}

	/// <summary>
	/// Fallback callback: shows the plain art with the full 0,0,1,1 uv rect, or keeps the unknown
	/// image when the texture is null, and clears the request either way.
	/// </summary>
	private void OnImageLoaded(Texture2D texture)
	{
		if (!(_unknownPlaneswalkerImage == null))
		{
			_unknownPlaneswalkerImage.gameObject.SetActive(texture == null);
			_planeswalkerImage.gameObject.SetActive(texture != null);
			_planeswalkerImage.texture = texture;
			_planeswalkerImage.uvRect = new Rect(0f, 0f, 1f, 1f);
			_artRequest = null;
		}
	}

	/// <summary>
	/// Hides both portrait images whatever the value, so after false no portrait shows until a
	/// later Setup or load callback turns one on.
	/// </summary>
	public void SetFetching(bool value)
	{
		_fetching.SetActive(value);
		_unknownPlaneswalkerImage.gameObject.SetActive(value: false);
		_planeswalkerImage.gameObject.SetActive(value: false);
	}

	public void SetScoreVisible(bool value)
	{
		if (m_pContentScore != null)
		{
			m_pContentScore.gameObject.SetActive(value);
		}
	}

	private void OpenPlayerPopup(string sAccountId)
	{
		GameUtility.DisplayPlayerProfile(sAccountId);
	}
}
