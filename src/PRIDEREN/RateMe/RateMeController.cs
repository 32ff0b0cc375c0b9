/*
 * Drives a rate-the-app panel. The star slider's selection enables the validate button, and
 * Validate sends the player by rating to either an apology view or a store prompt. GoToStore and
 * ContactUs mark this version as rated, open the store link or the feedback email view, and send
 * an analytics event with the star count. Both then switch to the thank-you view through
 * ShowThankYou, while TrackNotNow only records a deferral with rating 0.
 */
namespace PRIDEREN.RateMe
{
    using PRIDEREN.Service;
    using PRIDEREN.View;
    using UnityEngine;
    using UnityEngine.UI;

    public class RateMeController : MonoBehaviour
    {
        [SerializeField]
        private UGUIZendeskEmailView _emailView;
        [SerializeField]
        private StarSlider _starSlider;
        [SerializeField]
        private Button _validateButton;

        [SerializeField]
        private GameObject _starsRoot;

        [SerializeField]
        private GameObject _sorryMessage;

        [SerializeField]
        private GameObject _gotToStoreMessage;

        [SerializeField]
        private GameObject _mainFlowRoot;

        [SerializeField]
        private GameObject _thankyouMessage;

        [SerializeField]
        private GameObject _alert;
        
        /// <summary>
        /// Resets to the star-picking state; the listener receives the slider's starting selection
        /// only if it is registered before the slider's own Start fires the event.
        /// </summary>
        private void Start()
        {
            _starSlider.OnSelectStar.AddListener(OnSelectStar);
            
            _mainFlowRoot.SetActive(true);
            _thankyouMessage.SetActive(false);

            _starsRoot.SetActive(true);
            _sorryMessage.SetActive(false);
            _gotToStoreMessage.SetActive(false);
            _alert.SetActive(false);
        }

        private void OnDestroy()
        {
            _starSlider.OnSelectStar.RemoveListener(OnSelectStar);
        }

        public void Validate()
        {
            // Zero stars means nothing was picked, so the alert is shown and the star view stays
            // open.
            if(_starSlider.CurrentIndex == 0)
            {
                _alert.SetActive(true);
                return;
            }

            _starsRoot.SetActive(false);

            // Ratings 1 to 3 get the apology view and 4 or more get the store prompt, e.g. 3 stars
            // shows _sorryMessage.
            if (_starSlider.CurrentIndex < 4)
            {
                _sorryMessage.SetActive(true);
            }
            else
            {
                _gotToStoreMessage.SetActive(true);
            }
        }

        private void OnSelectStar(int index)
        {
            if (index > 0)
            {
                _validateButton.interactable = true;
            }
            else
            {
                // Selecting index 0 or below hides the alert and leaves the button unchanged.
                _alert.SetActive(false);
            }
        }

        public void TrackNotNow()
        {
            MixpanelManager.Instance.TrackRateMe(MixpanelManager.RateMeType.Later, 0);
        }

        public void GoToStore()
        {
            ApplicationContextProxy.UserProfile.HasRatedThisVersion();

            Application.OpenURL(Lorrorio.Unity.BuildTools.BuildInfo.StoreUrl);

            MixpanelManager.Instance.TrackRateMe(MixpanelManager.RateMeType.Rate_me, _starSlider.CurrentIndex);

            ShowThankYou();
        }

        public void ContactUs()
        {
            ApplicationContextProxy.UserProfile.HasRatedThisVersion();

            _emailView.Show(ZendeskDestination.Feedback);

            MixpanelManager.Instance.TrackRateMe(MixpanelManager.RateMeType.Contact_us, _starSlider.CurrentIndex);

            ShowThankYou();
        }

        private void ShowThankYou()
        {
            ApplicationContextProxy.UserProfile.HasRatedThisVersion();

            _mainFlowRoot.SetActive(false);

            _thankyouMessage.SetActive(true);
        }



    }
}
