/*
 * Shows a guild alert or confirmation: SetTitle and SetMainText pick localization keys, and the
 * Format methods pass arguments to the localized texts. Awake binds the confirm/cancel group to
 * PopupNeedsConfirmation and the OK button to PopupNeedsDismiss. Callers reach the buttons through
 * the read-only properties to attach handlers.
 */
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    /// <summary>
    /// Confirmation and informative popup view for guild. Main usage are alerts dialogs.
    /// </summary>
    public class GuildPopupView : GuildViewBase
    {
        [SerializeField]
        private GameObject _confirmCancelButtons;

        public Button _confirmButton;
        public Button _cancelButton;
        public Button _okButton;

        [SerializeField]
        private LocalizedTextMeshProUGUI _popupTitle;

        [SerializeField]
        private LocalizedText _popupMessage;

        public Button ConfirmButton { get { return _confirmButton; } }
        public Button CancelButton { get { return _cancelButton; } }
        public Button OkButton { get { return _okButton; } }

        public void SetTitle(string p)
        {
            _popupTitle.SetTextKey(p);
        }

        public void FormatTitle(params object[] args)
        {
            _popupTitle.FormatText(args);
        }

        public void SetMainText(string p)
        {
            _popupMessage.SetTextKey(p);
        }

        public void FormatMainText(params object[] args)
        {
            _popupMessage.FormatText(args);
        }

        public void Awake()
        {
            ShouldBeEnabled[_confirmCancelButtons] = () => { return TopController.PopupNeedsConfirmation; };
            ShouldBeEnabled[_okButton.gameObject] = () => { return TopController.PopupNeedsDismiss; };
            // Applies the button visibility at once, so the popup matches the controller flags
            // from its first frame.
            UpdateView();
        }
    }
}
