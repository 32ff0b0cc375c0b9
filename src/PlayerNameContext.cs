/*
 * Prefills the player-name prompt and tracks its start and end through Mixpanel. Start records the
 * username step. A Facebook profile with an active login requests the user's name from the Graph
 * API and yields each frame until the callback sets requestFbDone, while a non-Facebook profile
 * gets "Guest". Only after that is the input focused and the name panel shown; UsernamePromptDone
 * records the login step.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Lorrorio.Core;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameContext : PresentationStateContext
{
    [SerializeField, PresentationStateContextField(0)]
    private GameObject _root;
    [SerializeField]
    public GameObject _nameRoot;
    [SerializeField, PresentationStateContextField(1)]
    private PlayerNameContext _self;
    [SerializeField]
    private InputField _input;
    bool requestFbDone;
    [SerializeField]
    string _mixpanelUsernameTrack = "O_T06";
    [SerializeField]
    string _mixpanelLoginTrack = "O_T07";
    public GameObject Root
    {
        get { return _root; }
    }

    IEnumerator Start()
    {
        SingletonBehaviour<MixpanelManager>.Instance.TrackTutorialStart(_mixpanelUsernameTrack);
        // Get the name of the user
        if (ApplicationContextProxy.UserProfile.HasFacebook)
        {
            // A Facebook profile that is not logged in leaves the input text unchanged.
            if (FB.IsLoggedIn)
            {
                requestFbDone = false;
                FB.API("/me?fields=name", Facebook.Unity.HttpMethod.GET, fbNameCallback);
                while (!requestFbDone) yield return null;
            }
        }
        else
        {
            _input.text = "Guest";
        }
        _input.ActivateInputField();
        _input.Select();

        _nameRoot.SetActive(true);
    }

    void fbNameCallback(IGraphResult result)
    {
        // The flag is set first so Start resumes even when the result is null or has no name.
        requestFbDone = true;
        if (result != null && result.ResultDictionary.ContainsKey("name"))
        {
            var username = result.ResultDictionary["name"].ToString();
            // Names longer than 12 characters are cut: a 15-character name keeps its first 12.
            if (username.Length > 12)
                username = username.Substring(0, 12);
            _input.text = username;
        }
    }

    public string GetUsernameInput()
    {
        return _input.text;
    }

    public void UsernamePromptDone()
    {
        SingletonBehaviour<MixpanelManager>.Instance.TrackTutorialStart(_mixpanelLoginTrack);
    }
}
