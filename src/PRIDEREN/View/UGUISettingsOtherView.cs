/*
 * Settings panel for credits and support. Start adds the button listeners and shows a badge with
 * the count of updated support requests from HelpshiftkManager; the badge is hidden when the count
 * is zero. The support button opens help-center tickets when a configuration flag allows it, and
 * otherwise opens a web page whose address comes from configuration.
 */
using Lorrorio.Core;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUISettingsOtherView : MonoBehaviour
    {
        // Public Fields
        public Button creditsButton;
        public Button supportButton;
        public GameObject supportNotification;

        // Unity Lifecycle
        private void Start()
        {
            if (creditsButton != null)
            {
                creditsButton.onClick.AddListener(OnCredits);
            }

            if (supportButton != null)
            {
                supportButton.onClick.AddListener(OnSupport);
            }

            if (supportNotification != null)
            {
                // The badge text is set even while the badge is hidden. GetComponentInChildren
                // with true also searches inactive children, so the text is found either way.
                supportNotification.SetActive(SingletonBehaviour<HelpshiftkManager>.Instance.UpdatedRequests > 0);
                supportNotification.GetComponentInChildren<TextMeshProUGUI>(true).text = SingletonBehaviour<HelpshiftkManager>.Instance.UpdatedRequests.ToString();
            }
        }

        // Private Methods

        private void OnCredits()
        {
        }

        private void OnSupport()
        {
            bool helpshiftEnabled = false;
            // A missing flag defaults to false, which sends the user to the configured web page.
            helpshiftEnabled = GameUtility.GetConfigurationValueBool(Constants.kHelpshiftEnabledKey, false);

            if (helpshiftEnabled)
            {
                SingletonBehaviour<HelpshiftkManager>.Instance.OpenHelpCenterTickets();
            }
            else
            {
                string webpage = GameUtility.GetConfigurationValueString(Constants.kHelpshiftSiteKey, null);
                Application.OpenURL(webpage);
            }
        }
    }
}
