/*
 * Shows or hides a locked overlay for a product and, when it is locked, fills in the unlock
 * message and wires a call-to-action button. SetLocked toggles the locked content first. It then
 * reads the product's unlock call-to-action, replaces the button's listeners with a callback from
 * the activity log widget factory, and localizes both labels. When the unlock text holds a {0}
 * slot and the call-to-action goes to an event, that event's localized name is fetched from the
 * game event database and put into the slot.
 */
using System;
using UnityEngine;
using Solmevio.Utils;
using PRIDEREN.Data;
using PRIDEREN.Model;
using TMPro;
using Lorrorio.Localization;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class ProductLockedView : AutoReferenceMonoBehaviour
    {
        [SerializeField]
        private GameObject m_pLockedContent;
        [SerializeField]
        private TextMeshProUGUI m_labelLocked;
        [SerializeField]
        private Button m_buttonLockedCTA;
        [SerializeField]
        private TextMeshProUGUI m_labelLockedCTA;

        /// <summary>
        /// Unlocking only hides the content: labels and button listeners from an earlier locked
        /// call stay in place. pProduct is read only when bLocked is true.
        /// </summary>
        public void SetLocked(bool bLocked, Product pProduct)
        {
            // Make sure we show locked state.
            if (m_pLockedContent != null)
            {
                m_pLockedContent.SetActive(bLocked);
            }

            // Add Text/Callback.
            if (bLocked == true)
            {
                CallToActionData pCallToAction = pProduct.UnlockCallToAction;

                // Earlier listeners are cleared first, so the button only ever holds the
                // callback for the current product.
                if (m_buttonLockedCTA != null)
                {
                    m_buttonLockedCTA.onClick.RemoveAllListeners();
                }

                // With no call-to-action, the button is left with no listener, since they were
                // just removed, and the CTA label keeps its previous text.
                if (pCallToAction != null)
                {
                    if (m_buttonLockedCTA != null)
                    {
                        m_buttonLockedCTA.onClick.AddListener(ActivityLogWidgetFactory.Instance.CreateCallToActionCallback(pCallToAction, string.Empty, string.Empty, null, ReferralType.None));
                    }

                    if (m_labelLockedCTA != null)
                    {
                        m_labelLockedCTA.text = Localization.GetString(pCallToAction.Text);
                    }
                }

                if (m_labelLocked != null)
                {
                    string strText = Localization.GetString(pProduct.UnlockTextKey);

                    // Substitution needs a {0} slot, a call-to-action and the GoToEvent type,
                    // whose Argument holds the event id. For example, "Win in {0}" with an event
                    // whose name localizes to "Cup" becomes "Win in Cup".
                    if (strText.Contains("{0}") == true && pCallToAction != null && pCallToAction.Type == CallToActionType.GoToEvent)
                    {
                        var pGameEventDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>();

                        if (pGameEventDatabase != null)
                        {
                            string strEventId = pCallToAction.Argument;
                            Entity pGameEvent = pGameEventDatabase.GetGameEvent(strEventId);

                            if (pGameEvent != null)
                            {
                                // If the database or the event is missing, the label shows the
                                // text with its {0} slot unfilled.
                                strText = string.Format(strText, Localization.GetString(pGameEvent.Name));
                            }
                        }
                    }

                    m_labelLocked.text = strText;
                }
            }
        }
    }
}
