/*
 * A carousel page that shows one message string, written directly into its TextMeshPro label
 * through SetMessage.
 */
using UnityEngine;
using TMPro;

namespace PRIDEREN.View
{
    public class ActivityLogWidgetSingleResultView : ActivityLogWidgetViewBase
    {
        [SerializeField]
        private TextMeshProUGUI _message;

        /// <summary>
        /// Set message without animation
        /// </summary>
        public void SetMessage(string message)
        {
            _message.text = message;
        }
    }
}
