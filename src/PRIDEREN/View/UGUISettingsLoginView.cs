/*
 * Settings panel for social sign-in. It has a Facebook button whose caption, colour and profile
 * area follow the profile's HasFacebook flag, and a game-services button that either shows
 * achievements or starts sign-in. Update polls both states each frame, and _isFacebookLoggedIn
 * holds the last Facebook state seen, so the work for a change runs only once. On a Facebook login
 * it asks the Graph API for the picture address and the name. The picture callback starts a
 * coroutine that downloads the image and only then shows the profile area.
 */
using Facebook.Unity;
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Service;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUISettingsLoginView : MonoBehaviour
    {
        // Private Fields

        [SerializeField]
        private LoginMenuEventDispatcher _eventDispatcher;

        [SerializeField]
        private Text _facebookButtonText;

        [SerializeField]
        private Button _facebookButton;

        [SerializeField]
        private Color _facebookDisabledColor;

        [SerializeField]
        private RawImage _facebookImage;

        [SerializeField]
        private Text _facebookName;

        [SerializeField]
        private GameObject _facebookProfileRoot;

        [SerializeField]
        private Text _googlePlayButtonText;

        [SerializeField]
        private GameObject _googlePlayParent;

        /// <summary>
        /// Last Facebook state seen by Update. Awake sets it to false, so a profile that is already
        /// linked goes through the login branch on the first frame.
        /// </summary>
        private bool _isFacebookLoggedIn;

        // Unity Lifecycle
        private void Awake() 
		{
			// Awake puts the panel in its logged-out form, and Update switches it over once it
			// sees a linked profile.
			_facebookButtonText.text = Localization.GetString("Settings_Login_Facebook");
            _facebookButton.image.color = Color.white;
			_facebookProfileRoot.SetActive(false);
			_isFacebookLoggedIn = false;
			_facebookProfileRoot.SetActive(false);
        }

        // Public Methods

        public void OnClickFacebook()
        {
            // Looks up the scene's SettingsContext on each click. If none exists, or it is still
            // processing a Facebook action, the click is dropped, so repeated taps do not queue
            // more events.
            SettingsContext settingsControl = GameObject.FindObjectOfType<SettingsContext>();
            if(settingsControl != null && !settingsControl.IsProcessingFacebook)
            {
                _eventDispatcher.TriggerEvent(LoginMenuEvents.Facebook);
            }
        }

        public void OnClickGooglePlay()
        {
            // When already signed in, a tap opens achievements. Otherwise it turns authentication
            // on and starts sign-in, and OnAuthentication receives the result.
            if(SingletonBehaviour<GameServicesManager>.Instance.IsLoggedIn())
            {
                SingletonBehaviour<GameServicesManager>.Instance.ShowAchievements();
            }
            else
            {
                SingletonBehaviour<GameServicesManager>.Instance.SetAuthentication(true);
                SingletonBehaviour<GameServicesManager>.Instance.Authenticate(OnAuthentication);
            }
        }

        private void OnAuthentication(bool success)
        {
            
        }

		// Unity Lifecycle
        private void Update()
		{
			// Runs only on the change to linked, so the two Graph API requests are sent once per
			// change and not every frame.
			if (ApplicationContextProxy.UserProfile.HasFacebook && !_isFacebookLoggedIn)
			{
				_facebookButtonText.text = Localization.GetString("Settings_Logout_Facebook");
                _facebookButton.image.color = _facebookDisabledColor;

                // With redirect=false the picture endpoint returns JSON holding data.url instead
                // of the image itself, and ProfilePhotoCallback reads that url.
                FB.API("/me/picture?redirect=false", HttpMethod.GET, ProfilePhotoCallback);
                FB.API("me?fields=name", HttpMethod.GET, UserCallback);

				_isFacebookLoggedIn = true;
			}
			else if (!ApplicationContextProxy.UserProfile.HasFacebook && _isFacebookLoggedIn)
			{
				// Stopping coroutines cancels a picture download that is still running, so it
				// cannot show the profile area after logout.
				StopAllCoroutines();
				_facebookButtonText.text = Localization.GetString("Settings_Login_Facebook");
                _facebookButton.image.color = Color.white;
                _facebookProfileRoot.SetActive(false);
				_isFacebookLoggedIn = false;
			}

            // Each branch checks the caption first, so the text and SetAuthentication(false) are
            // applied only when the sign-in state changes. For example, when signed out with the
            // login caption already showing, neither branch runs.
            if(_googlePlayButtonText.text != Localization.GetString("General_Achievements") && SingletonBehaviour<GameServicesManager>.Instance.IsLoggedIn())
            {
                _googlePlayButtonText.text = Localization.GetString("General_Achievements");
            }
            else if(_googlePlayButtonText.text != Localization.GetString("Settings_Login_Title") && !SingletonBehaviour<GameServicesManager>.Instance.IsLoggedIn())
            {
                _googlePlayButtonText.text = Localization.GetString("Settings_Login_Title");
                SingletonBehaviour<GameServicesManager>.Instance.SetAuthentication(false);
            }
        }

        private void UserCallback(IGraphResult result)
        {
            // On an error or a cancel, the name shown before is kept.
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                _facebookName.text = result.ResultDictionary["name"] as string;
            }
        }

        private void ProfilePhotoCallback(IGraphResult result)
		{
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                // The picture response nests the address as data then url, which is why it is read
                // in two steps.
                IDictionary data = result.ResultDictionary["data"] as IDictionary;
                var url = data["url"] as string;

                // Start the coroutine to fetch the picture
                StartCoroutine(this.fetchProfilePic(url));
            }
        }
        
		private IEnumerator fetchProfilePic(string url)
		{
			WWW www = new WWW(url);
			// Yielding the WWW object waits until the download ends, so the texture is read only
			// after that.
			yield return www;

			// Set the fb_pic image to the main Texture2D of the WWW call
			_facebookImage.texture = www.texture;
			// The profile area is shown only after the picture is in place, so it never appears
			// with an empty image.
			_facebookProfileRoot.SetActive(true);
		}
    }
}
