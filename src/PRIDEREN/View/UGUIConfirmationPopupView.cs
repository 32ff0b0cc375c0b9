/*
 * Confirmation popup that collects its title, description, cost and currency through setters and
 * redraws at most once per frame in LateUpdate. The confirm button and ClosePopup only raise
 * Confirm or Close on the dispatcher, and whatever listens to those events acts on them.
 */
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.PresentationHelpers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIConfirmationPopupView : MonoBehaviour
    {
        #region Serialized
        [SerializeField] private TextMeshProUGUI _title;
        [SerializeField] private TextMeshProUGUI _description;
        [SerializeField] private TextMeshProUGUI _cost;
        [SerializeField] private Image _currency;
        [SerializeField] private Button _confirmButton;
        [SerializeField] private ConfirmationPopupEventDispatcher _eventDispatcher;
        #endregion
        #region Cache
        private string _titleValue;
        private string _descValue;
        private int _costValue;
        private CurrencyType _currencyType;
        /// <summary>
        /// Set by each Update* setter and cleared by UpdateView, so several setter calls in one
        /// frame cause a single redraw.
        /// </summary>
        private bool _dirty;
        #endregion

        #region Unity Methods
        private void Start()
        {
            _confirmButton.onClick.AddListener(() =>
            {
                _eventDispatcher.TriggerEvent(ConfirmationPopupEvents.Confirm);
            });
            // Draws once at start, so values set before Start appear even if nothing marks the
            // popup dirty afterwards.
            UpdateView();
        }

        private void LateUpdate()
        {
            if (_dirty)
            {
                UpdateView();
            }
        }
        #endregion
        #region Private Methods
        private void UpdateView()
        {
            // A null or empty title or description leaves the text already in the widget. Cost and
            // currency are written on every redraw, so an unset cost shows 0.
            if (!string.IsNullOrEmpty(_titleValue))
            {
                UIHelpers.Text_SetText(_title, _titleValue);
            }
            if (!string.IsNullOrEmpty(_descValue))
            {
                UIHelpers.Text_SetText(_description, _descValue);
            }
            UIHelpers.Text_SetText(_cost, _costValue);
            _currency.sprite = IconFactory.Instance.GetCurrencyIcon(_currencyType);
            _dirty = false;
        }
        #endregion
        #region Public Methods
        public void UpdateTitle(string title)
        {
            _titleValue = title;
            _dirty = true;
        }
        public void UpdateDescription(string desc)
        {
            _descValue = desc;
            _dirty = true;
        }
        public void UpdateCost(int cost)
        {
            _costValue = cost;
            _dirty = true;
        }
        public void UpdateCurrency(CurrencyType currency)
        {
            _currencyType = currency;
            _dirty = true;
        }
        public void ClosePopup()
        {
            _eventDispatcher.TriggerEvent(ConfirmationPopupEvents.Close);
        }
        #endregion
    }
}
