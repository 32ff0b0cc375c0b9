/*
 * Turns press, release and toggle input into select, unselect and hold events that each carry the
 * item's data object. OnPress records the unscaled time. OnRelease compares the elapsed time with
 * the hold threshold and treats a short press as a tap, which plays the select tween and fires
 * onSelect, and a long one as a hold, which fires onSelectHold only. OnValueChanged maps its bool
 * to either the select or the unselect tween and event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lorrorio.Tween;

namespace Lorrorio.UI
{
    public class SelectEvent : UnityEvent<object> { }

    public class UISelectItem : MonoBehaviour
    {
        private SelectEvent _onSelect = new SelectEvent();
        private SelectEvent _onUnselect = new SelectEvent();
        private SelectEvent _onSelectHold = new SelectEvent();

        [SerializeField, ShowName]
        private TweenGroup _selectTween,_unselectTween;

        /// <summary>
        /// Written by OnPress and read by OnRelease, so a release is measured from the last press;
        /// before any press it is 0.
        /// </summary>
        private float m_fHoldStartTime;
        [SerializeField]
        private float m_fHoldMinTime = 0.5f;

        public SelectEvent onSelect
        {
            get { return _onSelect; }
        }

        public SelectEvent onUnselect
        {
            get { return _onUnselect; }
        }

        public SelectEvent onSelectHold
        {
            get { return _onSelectHold; }
        }

        public object data
        { get; set; }

        public void OnPress()
        {
            m_fHoldStartTime = Time.unscaledTime;
        }

        public void OnRelease()
        {
            float fNow = Time.unscaledTime;

            // Example with the default 0.5: pressed at 10.0 and released at 10.3 gives 0.3, a
            // select; released at 10.5 gives exactly 0.5, a hold. Unscaled time keeps this
            // independent of Time.timeScale.
            if (fNow - m_fHoldStartTime < m_fHoldMinTime)
            {
                // Tweens play only while the object is active in the hierarchy, but the event
                // fires either way.
                if (_selectTween != null && base.gameObject.activeInHierarchy)
                {
                    _selectTween.PlayGroup();
                }
                _onSelect.Invoke(data);
            }
            else
            {
                _onSelectHold.Invoke(data);
            }
        }

        public void OnValueChanged(bool state)
        {
            if (state)
            {
                if (_selectTween != null && base.gameObject.activeInHierarchy)
                {
                    _selectTween.PlayGroup();
                }
                _onSelect.Invoke(data);
            }
            else
            {
                if (_unselectTween != null && base.gameObject.activeInHierarchy)
                {
                    _unselectTween.PlayGroup();
                }
                _onUnselect.Invoke(data);
            }
        }
    }
}
