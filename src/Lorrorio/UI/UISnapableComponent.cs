using UnityEngine;
using UnityEngine.Events;

namespace Lorrorio.UI
{
    /// <summary>
    /// Marks a child of a UISnapScrollList that the list may snap to, and tells when the list
    /// centers on it.
    /// </summary>
    public class UISnapableComponent : MonoBehaviour
    {
        [SerializeField]
        private bool _snapable = true;
        [SerializeField]
        private UnityEvent _onElementCentered = new UnityEvent();

        public bool Snapable { get { return _snapable; } set { _snapable = value; } }

        public UnityEvent OnElementCentered { get { return _onElementCentered; } }

        /// <summary>
        /// Has the snap list this element is in center on it.
        /// </summary>
        public void CenterViewOnElement()
        {
            var list = GetComponentInParent<UISnapScrollList>();
            if (list != null)
            {
                list.CenterOnElement(transform as RectTransform);
            }
        }

        public void CallOnElementCentered()
        {
            _onElementCentered.Invoke();
        }
    }
}
