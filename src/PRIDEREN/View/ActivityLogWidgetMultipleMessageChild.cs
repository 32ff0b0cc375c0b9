using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using Lorrorio.Tween;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.View
{
/// <summary>
/// One entry of a grouped card: holds its message data and shows only that message's background.
/// </summary>
public class ActivityLogWidgetMultipleMessageChild : ActivityLogWidgetViewBase
{
	#region Inspector Properties
	[SerializeField]
	private RawImage _background;

	[SerializeField]
	private LoadingIndicator _backgroundLoading;
	#endregion

	#region Public Properties
	public ActivityLogMessageData MessageData
	{
		get { return _messageData; }
	}
	public RawImage Background
	{
		get { return _background; }
	}
	#endregion

	#region Private Properties
	private ActivityLogMessageData _messageData;
	private int _loadVersion;
	#endregion

	/// <summary>
	/// Same flow as the single card: only strings containing http: or https: are downloaded, others
	/// are requested as local background art. The spinner stops on both paths.
	/// </summary>
	public IEnumerator DownloadBackground(string URL)
	{
		// Make sure background is spinning
		StartBackgroundLoading();
		int version = ++_loadVersion;

		Texture2D tex = null;

		// Check for http: or https: in the URL, if it's there then download via http. Otherwise assume it is a background art asset that exists locally
		// Example: we won't use web to download "url(Background-010)" but we will to download an http(s) address ending in "Background-010"
		if (URL.Contains("http:") || URL.Contains("https:"))
		{
			TaskEnumerator<Texture2D> request = ArtUtilities.DoLoadFromTempOrDownload(URL).ToTaskEnumerator();
			yield return StartCoroutine(request);

			// Content was unloaded or another load started meanwhile.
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
			ArtManager.RequestRawImageSprite(URL, _background, Constants.kBackgroundSubPath + URL);
		}

		// Image loaded, stop loading animation.
		StopBackgroundLoading();
	}

	public void SetData (ActivityLogMessageData data)
	{
		_messageData = data;
	}

	public void StartBackgroundLoading()
	{
		_backgroundLoading.SetSpinning(true);
		_backgroundLoading.gameObject.SetActive(true);
	}

	public void StopBackgroundLoading()
	{
		_backgroundLoading.SetSpinning(false);
		_backgroundLoading.gameObject.SetActive(false);
	}

	public override void LoadContent()
	{
		base.LoadContent();
		if (_messageData.Background != null && !string.IsNullOrEmpty(_messageData.Background))
		{
			// Runs on this component, so the download stops if the child is disabled or destroyed.
			StartCoroutine(DownloadBackground(_messageData.Background));
		}
		else
		{
			StopBackgroundLoading();
		}
	}

	/// <summary>
	/// Leaves the spinner running so the child looks unloaded until LoadContent runs again.
	/// </summary>
	public override void UnloadContent()
	{
		base.UnloadContent();
		_loadVersion++;
		_background.texture = null;

		// The animation is started at load and stopped only when the download is complete. We want to make sure we don't stop the animation.
		// So we start it upon unload.
		StartBackgroundLoading();
	}
}
}
