/*
 * Shows the profile id with a localized caption. When no id is known it shows a loading text or
 * nothing. With m_bTapToGuestId set, a click flips m_bViewGuest, and while that is on, Update
 * shows the guest id from the keychain in place of the caption. _displayedUserId holds the last id
 * shown, so Update refreshes only when the profile id differs from it.
 */
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    [RequireComponent(typeof(Text))]
    public class UGUIUserIdentifier : MonoBehaviour, IPointerClickHandler
    {
        // Serialized Fields

        [SerializeField]
        private Text _text;

        // Public Fields

        public bool m_bTapToGuestId = false;
        public bool m_bDisplayLoadingWhenNoId = false;

        // Private Fields

        private string _displayedUserId;
        /// <summary>
        /// Turned on and off by clicks, and read by Update every frame.
        /// </summary>
        private bool m_bViewGuest = false;

        // Unity Lifecycle
        protected void Start() 
        {
            UpdateUserID();
        }

        protected void OnEnable()
        {
            UpdateUserID();
        }

        private void Update()
        {
            // Guest mode rewrites the text every frame and stores the guest id in
            // _displayedUserId. When it is turned off, the next frame sees that the ids differ and
            // puts back the captioned profile id.
            if (true == m_bViewGuest)
            {
                string sGuestId = GetGuestId();

                _text.text = sGuestId;
                _displayedUserId = sGuestId;
            }
            else if (IsLogged() && _displayedUserId != ApplicationContextProxy.UserProfile.ProfileId)
            {
                UpdateUserID();
            }
        }

        // Private Methods

        private void UpdateUserID()
        {
            // When the context or profile is missing, the earlier _displayedUserId is kept, so an
            // id from before stays on screen.
            if (IsLogged())
            {
                _displayedUserId = ApplicationContextProxy.UserProfile.ProfileId;
            }

            // A null or empty id shows the loading text if m_bDisplayLoadingWhenNoId is set, and a
            // blank label otherwise.
            if (string.IsNullOrEmpty(_displayedUserId))
            {
                if (m_bDisplayLoadingWhenNoId)
                {
                    _text.text = Localization.GetString("General_Loading");
                }
                else
                {
                    _text.text = string.Empty;
                }
            }
            else
            {
                _text.text = string.Format("{0}: {1}", Localization.GetString("Settings_UserIdentifier"), _displayedUserId);
            }
        }

        private string GetGuestId()
        {
            string sGuestId;
            string sGuestPassword;

            // When nothing is found in the keychain, the guest id shows as an empty string.
            bool bFound = KeyChainBinding.GetKeyChainData(out sGuestId, out sGuestPassword, null);
            if (true == bFound)
            {
                return sGuestId;
            }

            return string.Empty;
        }

        private bool IsLogged()
        {
            // Exists is checked first, so UserProfile is not read when the context is gone.
            return ApplicationContextProxy.Exists && ApplicationContextProxy.UserProfile != null;
        }

        // IPointerClickHandler
        public void OnPointerClick(PointerEventData eventData)
        {
            // Events already used elsewhere are ignored. Marking the event used here stops other
            // handlers from acting on the same click.
            if (m_bTapToGuestId == true && eventData.used == false)
            {
                eventData.Use();
                this.m_bViewGuest = !this.m_bViewGuest;
            }
                
        }
    }
}
