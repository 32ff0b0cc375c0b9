using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using UnityEngine;

/// <summary>
/// The game chat of scene_GameChat: it is in the channel of the player's guild (looked up again
/// whenever TimerToNextGuildCheck runs out) and keeps that channel's messages. System messages
/// carry a localization key and up to two parameters.
/// </summary>
public class GameChatController : MonoBehaviour
{
	private const float GuildCheckInterval = 30f;

	private readonly List<GameChatMessage> _messages = new List<GameChatMessage>();
	private string _channel;

	public static GameChatController Instance { get; private set; }

	/// Seconds until the player's guild is checked again; zero checks it on the next update.
	public float TimerToNextGuildCheck { get; set; }

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	private void Update()
	{
		TimerToNextGuildCheck -= Time.deltaTime;
		if (TimerToNextGuildCheck <= 0f)
		{
			TimerToNextGuildCheck = GuildCheckInterval;
			CheckGuild();
		}
	}

	/// Joins the channel of the player's current guild; leaving a guild leaves its channel and its
	/// messages.
	private void CheckGuild()
	{
		var guild = ApplicationContextProxy.UserProfile.PlayerGuild;
		string channel = guild != null ? guild.Id.ToString() : null;
		if (channel != _channel)
		{
			_channel = channel;
			_messages.Clear();
		}
	}

	public bool IsInChannel()
	{
		return !string.IsNullOrEmpty(_channel);
	}

	public void ClearMessages()
	{
		_messages.Clear();
	}

	public void PostSystemMessage(string key, string param, bool forceGuildRefresh, bool localOnly)
	{
		PostSystemMessage(key, new[] { param }, forceGuildRefresh, localOnly);
	}

	/// Posts a system message to the guild's channel: the key is localized when shown, with the
	/// first two parameters. forceGuildRefresh asks the readers to reload their guild data.
	public void PostSystemMessage(string key, string[] parameters, bool forceGuildRefresh, bool localOnly)
	{
		var profile = ApplicationContextProxy.UserProfile;
		_messages.Add(new GameChatMessage
		{
			msg = key,
			displayName = profile.Username,
			accountId = profile.ProfileId,
			timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
			isSystemMessage = true,
			systemMessageParam = parameters != null && parameters.Length > 0 ? parameters[0] : null,
			systemMessageParam2 = parameters != null && parameters.Length > 1 ? parameters[1] : null,
			forceGuildRefresh = forceGuildRefresh,
		});
	}

	/// Checks the player's guild now, waits until the chat is in its channel, then posts.
	public IEnumerator CheckGuildAndPost(string key, string param)
	{
		TimerToNextGuildCheck = 0f;
		while (!IsInChannel())
			yield return null;
		PostSystemMessage(key, param, true, false);
	}

	public static string GetLocalizedParam(string key)
	{
		return Localization.GetString(key);
	}
}
