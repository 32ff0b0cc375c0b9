/*
 * Shows an integer amount from the user profile in a TextMeshPro label, a legacy Text label, or
 * both, and each subclass picks the amount through GetCurrency. Start subscribes to the currency's
 * OnInfoUpdated event and OnDestroy unsubscribes, so a currency change rewrites the labels.
 * OnEnable also refreshes, so a view that is turned back on does not keep showing an old number.
 */
using PRIDEREN.Service;
using TMPro;
using UnityEngine;

using UnityEngine.UI;

namespace PRIDEREN.View
{
    public abstract class BaseCurrencyView : MonoBehaviour
    {
        // Serialized Fields
        [SerializeField] 
        private TextMeshProUGUI _text;

        // UnityLegacy
        [SerializeField]
        private Text _text2;

        // Unity Lifecycle
        private void Reset()
        {
            // Reset runs in the editor when the component is added or reset. It picks up whichever
            // label type sits on the same GameObject, and the missing one stays null.
            _text = GetComponent<TextMeshProUGUI>();

            _text2 = GetComponent<Text>();
        }
        
        private void Start()
        {
            ApplicationContextProxy.UserProfile.Currency.OnInfoUpdated += OnCurrencyUpdated;

            // Draws the current value at once, since no update event may arrive for a while.
            OnCurrencyUpdated();
        }

        void OnEnable()
        {
            OnCurrencyUpdated();
        }

        private void OnDestroy()
        {
            // Skips unsubscribing when the application context no longer exists, so the proxy is
            // not read after it is gone.
            if (ApplicationContextProxy.Exists)
            {
                ApplicationContextProxy.UserProfile.Currency.OnInfoUpdated -= OnCurrencyUpdated;
            }
        }

        // Private Methods
        private void OnCurrencyUpdated()
        {
            // Each label is written only when it is assigned and the currency object exists, and
            // GetCurrency is called once per label.
            if (null != _text && null != ApplicationContextProxy.UserProfile.Currency )
            {
                _text.text = string.Format("{0}", GetCurrency());
            }
            
            if (_text2 != null && ApplicationContextProxy.UserProfile.Currency != null)
            {
                _text2.text = string.Format("{0}", GetCurrency());
            }
        }

        // Public Methods
        public abstract int GetCurrency();
    }
}
