/*
 * Plays looping background music for menus, deck building and encounters. It uses two AudioSources
 * on one child object and crossfades between them. CreateMusic chooses which source receives the
 * new clip and sets signed fade rates, and Update applies those rates every frame through
 * FadeMusic until each fade finishes. The MX entry in PlayerPrefs controls both starting and
 * fading, while ToggleMusic resumes or stops playback.
 */
using Lorrorio.Core;
using System;
using UnityEngine;

public class GameMusicFactory : SingletonBehaviour<GameMusicFactory>
{
	[SerializeField]
	private AudioClip _musicMenus;
	[SerializeField]
	private AudioClip _musicDeck;
	[SerializeField]
	private AudioClip _musicEncounter;

	protected override void OnSingletonAwake ()
	{
		DontDestroyOnLoad (this.gameObject);
	}

	GameObject _audioSourceGO;
	AudioSource _audioSource;
	AudioSource _audioSource2;

	[Range(0.0f, 1.0f)]
	[SerializeField]
	float _musicVolume = 1;
	/// <summary>
	/// Signed fade rates, in volume per second, for each source. A positive rate fades in, a
	/// negative rate fades out, and zero means idle. At .5, a fade from 0 to a volume of 1 takes
	/// two seconds.
	/// </summary>
	float _musicFadeValue;
	float _secondMusicFadeValue;

	public void PlayMenuMusic()
	{
		CreateMusic (_musicMenus);
	}

	public void PlayDeckMusic()
	{
		CreateMusic (_musicDeck);
	}

	public void PlayEncounterMusic()
	{
		CreateMusic (_musicEncounter);
	}

	public void ToggleMusic(bool enabled)
	{
		if(_audioSource != null && _audioSource2 != null)
		{
			if (enabled) 
			{
				if(_audioSource.clip != null && _audioSource.isPlaying == false)
				{
					_audioSource.volume = 0;
					_audioSource.Play ();
					_musicFadeValue = .5f;
				}
				else if(_audioSource2.clip != null && _audioSource2.isPlaying == false)
				{
					_audioSource2.volume = 0;
					_audioSource2.Play ();
					_secondMusicFadeValue = .5f;
				}
			} 
			else 
			{
				_audioSource.Stop ();
				_audioSource2.Stop ();
			}
		}
	}

	public void Update()
	{
		if(_audioSource != null && _audioSource2 != null)
		{
			// The MX preference is stored as a bool's string and counts as on when unset. While it
			// is off, pending fade rates keep their values and resume when it is turned back on.
			if(PlayerPrefs.GetString(AudioController.AudioTypes.MX.ToString(), true.ToString()) == true.ToString())
			{
				if(_musicFadeValue != 0 && _audioSource.isPlaying)
				{
					FadeMusic (ref _musicFadeValue, _audioSource);
				}

				if(_secondMusicFadeValue != 0 && _audioSource2.isPlaying)
				{
					FadeMusic (ref _secondMusicFadeValue, _audioSource2);
				}
			}
		}
	}
		

	void CreateMusic(AudioClip clip)
	{
		if (_audioSourceGO == null) 
		{
			_audioSourceGO = new GameObject ("audioSource_MX");
			_audioSourceGO.transform.SetParent (this.transform);
			_audioSource = _audioSourceGO.AddComponent<AudioSource> ();
			_audioSource2 = _audioSourceGO.AddComponent<AudioSource> ();
		}

		// Example: the first source plays the menu clip and deck music is requested, so the deck
		// clip goes to the second source, which fades in while the first fades out. Requesting the
		// clip that is already playing matches neither branch, so nothing restarts.
		if((_audioSource.isPlaying && clip != _audioSource.clip) 
			|| (clip == _audioSource2.clip && !_audioSource2.isPlaying)) // For case where a sound was already playing and a new sound is wanted to be played in 
		{
			_audioSource2.clip = clip;
			if(PlayerPrefs.GetString(AudioController.AudioTypes.MX.ToString(), true.ToString()) == true.ToString())
			{
				_audioSource2.volume = 0;
				_audioSource2.loop = true;
				_audioSource2.Play ();
				_musicFadeValue = -.5f;
				_secondMusicFadeValue = .5f;
			}
		}
		else if((_audioSource2.isPlaying && clip != _audioSource2.clip) 
			|| ((clip == _audioSource.clip && !_audioSource.isPlaying) || (!_audioSource.isPlaying && !_audioSource2.isPlaying)))
		{
			_audioSource.clip = clip;
			if(PlayerPrefs.GetString(AudioController.AudioTypes.MX.ToString(), true.ToString()) == true.ToString())
			{
				_audioSource.volume = 0;
				_audioSource.loop = true;
				_audioSource.Play ();
				_musicFadeValue = .5f;

				if (_audioSource2.isPlaying) 
				{
					_secondMusicFadeValue = -.5f;
				}
			}
		}
	}

	void FadeMusic(ref float fadeValue, AudioSource audioSource)
	{
		audioSource.volume += fadeValue * Time.deltaTime;

		// A fade-out ends at volume .1 and clears the clip, so ToggleMusic will not resume that
		// source. From a volume of 1 at rate -.5, this takes 1.8 seconds.
		if (fadeValue < 0 && audioSource.volume < .1f) 
		{
			audioSource.Stop ();
			audioSource.clip = null;
			fadeValue = 0;
		} 
		else if (fadeValue > 0 && audioSource.volume > _musicVolume) 
		{
			audioSource.volume = _musicVolume;
			fadeValue = 0;
		}
	}
}
