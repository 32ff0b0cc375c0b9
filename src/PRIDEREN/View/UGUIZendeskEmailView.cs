/*
 * Modal panel that asks for an email before a support action. Show picks the title and the visible
 * buttons for the chosen destination and fills in the last email stored in PlayerPrefs. Each
 * action button trims the input and passes it to ValidateEmail. A valid address is saved, the
 * panel hides, and the action gets the profile's metadata. An invalid one raises an error popup
 * through the main menu dispatcher and leaves the panel open.
 */
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;

using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIZendeskEmailView : MonoBehaviour
    {
        // Serialized Fields
        [SerializeField]
        private MainMenuEventDispatcher _mainMenuEventDispatcher;

        public TextMeshProUGUI titleText;
        public Button sendFeedback;
        public Button newRequestButton;
        public Button requestListButton;
        public Button closeButton;
        public InputField emailInput;
        public GameObject root;

        private static Action<ICustomerMetadata> cti;

        // Unity Lifecycle
        private void Awake()
        {
            // The panel starts hidden, and listeners are added only once, here. Buttons that are
            // not assigned get no listener.
            root.SetActive(false);

            if (newRequestButton != null)
            {
                newRequestButton.onClick.AddListener(OnCreateRequest);
            }

            if (requestListButton != null)
            {
                requestListButton.onClick.AddListener(OnOpenRequestList);
            }

            if (sendFeedback != null)
            {
                sendFeedback.onClick.AddListener(OnSendFeedback);
            }

            if (closeButton != null)
            {
                closeButton.onClick.AddListener(Hide);
            }
        }

        // Public Methods
        public void Show(ZendeskDestination destination)
        {
            string lastEmail = PlayerPrefs.GetString("ZendeskEmail", string.Empty);
            if (!string.IsNullOrEmpty(lastEmail))
            {
                emailInput.text = lastEmail;
            }

            // Feedback shows only the send button, and HelpCenter shows only the request list.
            // CreateRequest shows the new-request button, plus the request list when an email was
            // saved before. For example, CreateRequest with no saved email shows just the
            // new-request button.
            sendFeedback.gameObject.SetActive(destination == ZendeskDestination.Feedback);
            requestListButton.gameObject.SetActive(destination == ZendeskDestination.HelpCenter || (destination == ZendeskDestination.CreateRequest && !string.IsNullOrEmpty(lastEmail)));

            newRequestButton.gameObject.SetActive(destination == ZendeskDestination.CreateRequest);

            // A destination not listed here keeps whatever title was set before.
            switch (destination)
            {
                case ZendeskDestination.HelpCenter:
                    titleText.text = Localization.GetString("Settings_HelpCenter");
                    break;
                case ZendeskDestination.CreateRequest:
                    titleText.text = Localization.GetString("Settings_SendEmail");
                    break;
                case ZendeskDestination.Feedback:
                    titleText.text = Localization.GetString("RateMe_Feedback_Title");
                    break;
            }

            root.SetActive(true);
        }

        public void Hide()
        {
            root.SetActive(false);
        }

        private void OnOpenRequestList()
        {
            string email = emailInput.text.Trim();
            // The lambda ignores the metadata, so the request list opens once the email passes
            // validation and has been saved.
            ValidateEmail(email, (metadata) =>
            {
                Lorrorio.Core.SingletonBehaviour<HelpshiftkManager>.Instance.OpenHelpCenterTickets();
            });

        }

        private void OnCreateRequest()
        {
            string email = emailInput.text.Trim();
            // The manager's CreateRequest is bound as the next step and receives the profile
            // metadata after validation.
            ValidateEmail(email, Lorrorio.Core.SingletonBehaviour<HelpshiftkManager>.Instance.CreateRequest);
        }

        private void OnSendFeedback()
        {
            string email = emailInput.text.Trim();
            ValidateEmail(email, Lorrorio.Core.SingletonBehaviour<HelpshiftkManager>.Instance.SendFeedback);
        }
        

        // Private Methods
        private void ValidateEmail(string email, Action<ICustomerMetadata> nextStep)
        {
            // The pattern needs a local part of word characters and the listed symbols, in
            // dot-separated pieces. After the @ it needs either dotted labels ending in two or
            // more letters, or four dot-separated groups of one to three digits. A new Regex is
            // built on each call.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[\\w!#$%&'*+\\-/=?\\^_`{|}~]+(\\.[\\w!#$%&'*+\\-/=?\\^_`{|}~]+)*@((([\\-\\w]+\\.)+[a-zA-Z]{2,})|(([0-9]{1,3}\\.){3}[0-9]{1,3}))$");
            if (regex.IsMatch(email))
            {
                // The email is saved before hiding and going on, so Show fills it in next time and
                // CreateRequest then also offers the request list.
                PlayerPrefs.SetString("ZendeskEmail", email);
                PlayerPrefs.Save();
                Hide();

                // Set customer metadata to send to Zendesk ticket
                var metadata = ApplicationContextProxy.UserProfile.Metadata;
                nextStep.Invoke(metadata);
            }
            else
            {
                // The Parameter must be set before TriggerEvent, because the popup is built from
                // it.
                _mainMenuEventDispatcher.Parameter = new GenericPopupParameters
                {
                    Layout = "ErrorRetry",
                    Title = "General_ErrorRetry_Header",
                    Desc = "Settings_AskEmail_Text",
                    Button0 = "General_Done",
                };
                _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DisplayGenericPopup);
            }
        }
    }
}
