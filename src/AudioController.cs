/*
 * Keeps the music and sound-effect mute state in step with saved player preferences and with an
 * Android plugin that checks for other audio. On singleton wake it fetches the current Unity
 * activity, then fetches the plugin instance on the Android UI thread. Start then queries the
 * plugin and writes a default of on for any setting with no saved value. SetMX and SetSFX apply
 * the mute through MasterAudio and store the requested value as bool text under the enum name.
 * IsMXOn and IsSFXOn read that text back and report off whenever other sounds were flagged.
 */
using UnityEngine;
using Lorrorio.Core;
using DarkTonic.MasterAudio;
using PRIDEREN.Events;
using PRIDEREN.Service;

public class AudioController : SingletonBehaviour<AudioController> {

  /// <summary>
  /// The member names double as the PlayerPrefs keys, so renaming a member leaves the saved setting
  /// under its old key.
  /// </summary>
  public enum AudioTypes
  {
    SFX,
    MX
  }

  AndroidJavaObject _unityActivityContext;
  AndroidJavaObject _muteCheck;
  /// <summary>
  /// Holds the plugin's CheckOtherSoundsPlaying result. While it is true, SetMX and SetSFX mute
  /// whatever value is requested, and both Is...On getters return false.
  /// </summary>
  bool _soundDisabled;

  override protected void OnSingletonAwake() {

    if (_unityActivityContext == null) {
      using (AndroidJavaClass _unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
        _unityActivityContext = _unityClass.GetStatic<AndroidJavaObject>("currentActivity");
      }
    }

    if (_muteCheck == null) {
      _unityActivityContext.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
        using (AndroidJavaClass MCclass = new AndroidJavaClass("com.lorrorio.mutecheck.MuteCheck")) {
          if(MCclass != null) {
            _muteCheck = MCclass.CallStatic<AndroidJavaObject>("instance");
          }
        }
      }));
    }
  }

  void Start() {

    CheckOtherSoundsPlaying();

    if(!PlayerPrefs.HasKey(AudioTypes.MX.ToString()))
      SetMX(true);

    if(!PlayerPrefs.HasKey(AudioTypes.SFX.ToString()))
      SetSFX(true);  
  }

  public void CheckOtherSoundsPlaying() {

    _unityActivityContext.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
      _soundDisabled = _muteCheck.Call<bool>("CheckOtherSoundsPlaying", _unityActivityContext);
    }));

    // A missing key defaults to the text of true, so the saved preference is re-applied unchanged
    // and only the forced mute can differ.
    SetMX(PlayerPrefs.GetString(AudioTypes.MX.ToString(), true.ToString()) == true.ToString());
    SetSFX(PlayerPrefs.GetString(AudioTypes.SFX.ToString(), true.ToString()) == true.ToString());
  }

  public void CheckMuteSound() {

    _unityActivityContext.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
      OnMuteCheck(_muteCheck.Call<bool>("IsGameAudioMuted", _unityActivityContext).ToString());
    }));
  }

  public void SetMX(bool isOn) {
    if(!isOn || _soundDisabled)
      MasterAudio.MuteAllPlaylists();
    else
      MasterAudio.UnmuteAllPlaylists();

    // The requested value is saved even when _soundDisabled forced a mute, so the player's own
    // choice is kept apart from the forced state.
    PlayerPrefs.SetString(AudioTypes.MX.ToString(), isOn.ToString());
    PlayerPrefs.Save();
  }

  public bool IsMXOn() {
    bool b = false;

    if(!_soundDisabled) {
      if (PlayerPrefs.HasKey(AudioTypes.MX.ToString())) {
        string isOn = PlayerPrefs.GetString(AudioTypes.MX.ToString());
        bool.TryParse(isOn, out b); 
      }
    }

    return b;
  }

  public bool IsSFXOn() {
    bool b = false;

    if(!_soundDisabled) {
      if (PlayerPrefs.HasKey(AudioTypes.SFX.ToString())) {
        string isOn = PlayerPrefs.GetString(AudioTypes.SFX.ToString());
        bool.TryParse(isOn, out b);  
      }
    }
    
    return b;
  }

  public void SetSFX(bool isOn) {
    if(!isOn || _soundDisabled)
      MasterAudio.MuteBus("SFX");
    else
      MasterAudio.UnmuteBus("SFX");

    PlayerPrefs.SetString(AudioTypes.SFX.ToString(), isOn.ToString());
    PlayerPrefs.Save();
  }
  
  public void OnHeadphonesUnplugged() {}

  public void OnMuteCheck(string muted) {}

  void OnApplicationPause(bool paused) {}
}
