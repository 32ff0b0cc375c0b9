/*
 * Accordion root that requires a layout group, a content size fitter and a toggle group on the
 * same object. It keeps the ToggleGroup's allowSwitchOff in step with SecondClickCloseElement, so
 * a second click on an open element can switch it off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lorrorio.UI
{
    [RequireComponent(typeof(HorizontalOrVerticalLayoutGroup))]
    [RequireComponent(typeof(ContentSizeFitter))]
    [RequireComponent(typeof(ToggleGroup))]
    public class UIAccordion : MonoBehaviour
    {
        public enum Transition
        {
            Instant,
            Tween
        }

        public bool OnlyOneElementOpen = false;
        [SerializeField]
        private bool _secondClickCloseElement = true;

        public Transition TransitionType = Transition.Instant;

        private ToggleGroup _toggleGroup;

        /// <summary>
        /// Setting this before Start only stores the value, and Start then copies it to the
        /// ToggleGroup.
        /// </summary>
        public bool SecondClickCloseElement
        {
            set
            {
                if (_toggleGroup != null)
                {
                    _toggleGroup.allowSwitchOff = value;
                }
                _secondClickCloseElement = value;
            }
            get
            {
                return _secondClickCloseElement;
            }
        }

        void Start()
        {
            _toggleGroup = GetComponent<ToggleGroup>();
            if (_toggleGroup != null)
            {
                _toggleGroup.allowSwitchOff = _secondClickCloseElement;
            }
        }
    }
}
