using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using Lorrorio.Tween;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using Lorrorio.Core.Generic;
using TMPro;
using Lorrorio.Localization;
using System.Text.RegularExpressions;
using PRIDEREN.Data;


namespace PRIDEREN.View
{

/// <summary>
/// Card for a single activity-log message: localized title and text, optional expiry countdown,
/// background and picture with spinners, and two call-to-action buttons.
/// </summary>
public class ActivityLogWidgetMessageGeneric : ActivityLogWidgetViewBase
{
	#region Inspector Properties

	[SerializeField]
	private TextMeshProUGUI _description;

	[SerializeField]
	private TextMeshProUGUI _title;

	[SerializeField]
	private Text _timer;

	[SerializeField]
	private RawImage _background;

	[SerializeField]
	private LoadingIndicator _backgroundLoading;

	[SerializeField]
	private Image _picture;

	[SerializeField]
	private LoadingIndicator _pictureLoading;

	[SerializeField]
	private Button _callToAction1;

	[SerializeField]
	private Button _callToAction2;

	[SerializeField]
	private Text _callToAction1Text;

	[SerializeField]
	private Text _callToAction2Text;

	[SerializeField]
	private Button _removeButton;
	#endregion

	#region Public Properties
	public Button RemoveButton
	{
		get { return _removeButton; }
	}
	public RawImage Background
	{
		get { return _background; }
	}
	public Button CallToAction1
	{
		get { return _callToAction1; }
	}
	public Text CallToAction1Text
	{
		get { return _callToAction1Text; }
	}
	public Button CallToAction2
	{
		get { return _callToAction2; }
	}
	public Text CallToAction2Text
	{
		get { return _callToAction2Text; }
	}
	#endregion

	#region Private Properties
	private ActivityLogMessageData _messageData;
	private UnityAction action1;
	private UnityAction action2;
	private int _loadVersion;
	/// <summary>
	/// MaxValue means "no expiry": Update skips the countdown and never destroys the card while it
	/// holds.
	/// </summary>
	private DateTime _expirationDate = DateTime.MaxValue;
	#endregion
	#region Public Methods

	public override void Awake()
	{
		base.Awake();
		// By default, the timer is not shown unless it is set. The visibility may change later
		_timer.gameObject.SetActive(false);

		// Start everything spinning until content is loaded
		StartPictureLoading();
		StartBackgroundLoading();
	}

	// Update is called once per frame
	void Update ()
	{
		// Handle expiration time
		if (_expirationDate != DateTime.MaxValue)
		{
			// Measured against NetworkTime rather than the device clock, so the countdown follows
			// the same time source every frame.
			TimeSpan duration = _expirationDate.Subtract(NetworkTime.UtcTime());
			if (duration <= TimeSpan.Zero)
			{
				// An expired card removes its whole GameObject, not just hides it.
				Destroy(gameObject);
			}
			// Only updating the timer if it is not expired
			else
			{
				// Rebuilt from scratch every frame, so the pieces below are appended to an empty
				// string.
				_timer.text = string.Empty;

				if (duration.Days > 0)
				{
					_timer.text += string.Format(Localization.GetString("General_Days"), duration.Days);
					// We want an extra space only if there will be something after
					if (duration.Hours > 0 || duration.Minutes > 0)
					{
						_timer.text += ", ";
					}
				}
				if (duration.Hours > 0)
				{
					_timer.text += string.Format(Localization.GetString("General_Hours"), duration.Hours);
					// We want an extra space only if there will be something after
					if (duration.Minutes > 0)
					{
						_timer.text += ", ";
					}
				}
				// Partial minutes round up so the display never reads zero while time remains: 2h
				// 4m 10s shows "2 hours, 5 minutes". Exact minutes are not bumped: 4m 0s shows 4.
				// A final 30 seconds shows as 1 minute.
				if (duration.Minutes > 0 || (duration.Minutes == 0 && duration.Seconds > 0))
				{
					if (duration.Seconds > 0)
					{
						_timer.text += string.Format(Localization.GetString("General_Minutes"), duration.Minutes + 1);
					}
					else
					{
						_timer.text += string.Format(Localization.GetString("General_Minutes"), duration.Minutes);
					}
				}
			}
		}
	}

	public void DeactivateTextArea()
	{
		// Hides the description's parent container, so anything else under that parent is hidden
		// with it.
		_description.transform.parent.gameObject.SetActive(false);
	}

	public void SetDescription(string description)
	{
		// Order matters: the key is localized first, then <loc=...> tags inside the result are
		// resolved, then <pname> is filled in, so a nested loc string may itself contain <pname>.
		string locDescription = Localization.GetString(description);
		locDescription = FindAndReplaceLocKey(locDescription);
		locDescription = FindAndReplaceNameKey(locDescription);
		_description.text = locDescription;
	}

	public void SetTitle(string title)
	{
		string locTitle = Localization.GetString(title);
		locTitle = FindAndReplaceLocKey(locTitle);
		locTitle = FindAndReplaceNameKey(locTitle);
		_title.text = locTitle;
	}

	public void SetTimerExpiration(string timer)
	{
		if (string.IsNullOrEmpty(timer))
		{
			_expirationDate = DateTime.MaxValue;
		}
		else
		{
			_timer.gameObject.SetActive(true);
			// Parsed and converted to UTC to match the UTC network time Update compares against. A
			// malformed string throws here.
			_expirationDate = DateTime.Parse(timer).ToUniversalTime();
		}
	}

	public void SetData(ActivityLogMessageData data)
	{
		_messageData = data;
	}

	public ActivityLogMessageData GetData()
	{
		return _messageData;
	}

	/// <summary>
	/// Spins the background while the image loads. The spinner is stopped on both paths, even when
	/// the download returns no texture.
	/// </summary>
	public IEnumerator DownloadBackground(string URL)
	{
		// Make sure background is spinning
		StartBackgroundLoading();
		int version = _loadVersion;

		Texture2D tex = null;

		// Check for http: or https: in the URL, if it's there then download via http. Otherwise assume it is a background art asset that exists locally
		// Example: we won't use web to download "url(Background-010)" but we will to download an http(s) address ending in "Background-010"
		if (URL.Contains("http:") || URL.Contains("https:"))
		{
			TaskEnumerator<Texture2D> request = ArtUtilities.DoLoadFromTempOrDownload(URL).ToTaskEnumerator();
			yield return StartCoroutine(request);

			// Content was unloaded meanwhile.
			if (version != _loadVersion)
			{
				yield break;
			}

			tex = request.Data;

			if (_background != null && tex != null)
			{
				_background.texture = tex;
			}
		}
		else
		{
			// The local path does not wait for the request here, so the spinner stops right after
			// it is issued.
			ArtManager.RequestRawImageSprite(URL, _background, Constants.kBackgroundSubPath + URL);
		}

		// Image loaded, stop loading animation.
		StopBackgroundLoading();
	}

	public IEnumerator DownloadPicture(string URL)
	{ 
		StartPictureLoading();
		int version = _loadVersion;
		TaskEnumerator<Texture2D> request = ArtUtilities.DoLoadFromTempOrDownload(URL).ToTaskEnumerator();
		yield return StartCoroutine(request);

		// Content was unloaded meanwhile.
		if (version != _loadVersion)
		{
			yield break;
		}

		if (request.Data != null)
		{
			Texture2D tex = request.Data;
			// Pivot (0,0) puts the sprite origin at its bottom-left corner.
			_picture.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0f, 0f));
			_picture.material.mainTexture = tex;
		}

		// Image loaded, stop loading animation.
		StopPictureLoading();
	}

	/// <summary>
	/// Clears the texture so the color alone fills the RawImage.
	/// </summary>
	public void SetBackgroundToSolidColor(ColorData backgroundSolidColor)
	{
		_background.texture = null;
		_background.color = new Color(backgroundSolidColor.Red, backgroundSolidColor.Green, backgroundSolidColor.Blue, backgroundSolidColor.Alpha);
	}

	/// <summary>
	/// The picture spinner is optional and null-checked; the background spinner is assumed to be
	/// assigned.
	/// </summary>
	public void StartPictureLoading()
	{
		if (_pictureLoading != null)
		{
			_pictureLoading.SetSpinning(true);
			_pictureLoading.gameObject.SetActive(true);
		}
	}
	public void StartBackgroundLoading()
	{
		_backgroundLoading.SetSpinning(true);
		_backgroundLoading.gameObject.SetActive(true);
	}

	public void StopPictureLoading()
	{
		if (_pictureLoading != null)
		{
			_pictureLoading.SetSpinning(false);
			_pictureLoading.gameObject.SetActive(false);
		}
	}

	public void StopBackgroundLoading()
	{
		_backgroundLoading.SetSpinning(false);
		_backgroundLoading.gameObject.SetActive(false);
	}

	public void OnClickAction1()
	{
		if (action1 != null)
		{
			action1();
		}
	}

	public void OnClickAction2()
	{
		if (action2 != null)
		{
			action2();
		}
	}

	/// <summary>
	/// The action is stored even when the button is hidden, and a null action makes the click do
	/// nothing. A text key under the server marker wins over a locale match, and failing both the
	/// map's first entry is used. An empty map throws at First().
	/// </summary>
	public void SetCallToAction1(CallToActionData data, UnityAction action)
	{
		if (data == null || data.Type == CallToActionType.None)
			_callToAction1.gameObject.SetActive(false);
		else
		{
			if (data.TextLocalizationMap != null)
			{
				var userLocale = Localization.GetLocale();
				if (data.TextLocalizationMap.ContainsKey(Constants.kServerMessageLocMarker))
				{
					// Server specific message.
					_callToAction1Text.text = Localization.GetString(data.TextLocalizationMap[Constants.kServerMessageLocMarker]);
				}
				else if (data.TextLocalizationMap.ContainsKey(userLocale))
				{
					// Localized (matching user locale) message.
					_callToAction1Text.text = data.TextLocalizationMap[userLocale];
				}
				else
				{
					// Use the first message in the map.
					_callToAction1Text.text = data.TextLocalizationMap.First().Value;
				}
			}
			else if (data.Text != null)
			{
				_callToAction1Text.text = Localization.GetString(data.Text);
			}
			_callToAction1.gameObject.SetActive(true);
		}
		action1 = action;
	}

	public void SetCallToAction2(CallToActionData data, UnityAction action)
	{
		if (data == null || data.Type == CallToActionType.None)
			_callToAction2.gameObject.SetActive(false);
		else
		{
			if (data.TextLocalizationMap != null)
			{
				var userLocale = Localization.GetLocale();
				if (data.TextLocalizationMap.ContainsKey(Constants.kServerMessageLocMarker))
				{
					// Server specific message.
					_callToAction2Text.text = Localization.GetString(data.TextLocalizationMap[Constants.kServerMessageLocMarker]);
				}
				else if (data.TextLocalizationMap.ContainsKey(userLocale))
				{
					// Localized (matching user locale) message.
					_callToAction2Text.text = data.TextLocalizationMap[userLocale];
				}
				else
				{
					// Use the first message in the map.
					_callToAction2Text.text = data.TextLocalizationMap.First().Value;
				}
			}
			else if (data.Text != null)
			{
				_callToAction2Text.text = Localization.GetString(data.Text);
			}
			_callToAction2.gameObject.SetActive(true);
		}
		action2 = action;
	}

	/// <summary>
	/// Downloads run on CoroutineHelper rather than this component, so they keep running even if
	/// this card's GameObject is disabled.
	/// </summary>
	public override void LoadContent()
	{
		base.LoadContent();

		// Check for closeable
		if (_removeButton != null)
			_removeButton.gameObject.SetActive(_messageData.ShowRemoveButton);

		// Check for image or background
		// If URL specified
		if (_messageData.Picture != null && !string.IsNullOrEmpty(_messageData.Picture))
		{
			CoroutineHelper.Instance.StartCoroutine(DownloadPicture(_messageData.Picture));
		}
		else
		{
			// Stop native spinning done by UTA
			StopPictureLoading();
		}
		if (_messageData.Background != null && !string.IsNullOrEmpty(_messageData.Background))
		{
			CoroutineHelper.Instance.StartCoroutine(DownloadBackground(_messageData.Background));
		}
		else
		{
			StopBackgroundLoading();
		}
	}

	public override void UnloadContent()
	{
		base.UnloadContent();
		_loadVersion++;
		_background.texture = null;
		if(_picture != null)
		{
			_picture.sprite = null;
		}

		// The animation is started at load and stopped only when the download is complete. We want to make sure we don't stop the animation.
		// So we start it upon unload.
		StartPictureLoading();
		StartBackgroundLoading();
	}
	#endregion
	/// <summary>
	/// Replaces every &lt;loc=key&gt; tag with the localized string for key. For example "Win
	/// &lt;loc=Gold_Name&gt;" becomes "Win " plus the text for Gold_Name. Keys allow only letters,
	/// digits and underscore.
	/// </summary>
	private string FindAndReplaceLocKey(string pString)
	{
		string locPattern = "\\<loc=([A-Za-z0-9_]*)\\>";
		Regex reg = new Regex(locPattern);
		string myString = pString;
		MatchCollection matches = reg.Matches(myString);

		for (int i = 0; i < matches.Count; ++i)
		{
			string replace = Regex.Replace(matches[i].Value, locPattern, "$1");
			replace = Localization.GetString(replace);
			// string.Replace swaps every copy of the tag, so a repeated tag is already handled by
			// its first match.
			myString = myString.Replace(matches[i].Value, replace);
		}
		return myString;
	}

	// This function finds the name key and replaces it 
	private string FindAndReplaceNameKey(string pString)
	{
		string namePattern = "\\<pname\\>";
		Regex reg = new Regex(namePattern);
		string myString = pString;
		Match match = reg.Match(myString);

		// Only the first match is checked, but Replace then swaps every <pname> in the string. An
		// empty username falls back to the localized generic player name.
		if (match.Value != string.Empty)
		{
			var replace = string.IsNullOrEmpty(ApplicationContextProxy.UserProfile.Username) ? Localization.GetString("PlayerProfile_Player") : ApplicationContextProxy.UserProfile.Username;
			myString = myString.Replace(match.Value, replace);
		}
		return myString;
	}
}
}
