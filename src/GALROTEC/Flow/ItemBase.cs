/*
 * Base for UI list items on a RectTransform that receive pointer events from the EventSystem. A
 * click is reported to the owning container first and only then to the subclass hook OnClick.
 * Enter and exit go straight to their hooks. Container, Index and Selected are set from outside
 * this class.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GALROTEC.Flow
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class ItemBase : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {

        public RectTransform RTransform
        {
            get
            {
                return this.transform as RectTransform;
            }
        }

        public IContainer Container
        {
            get;
            set;
        }

        public int Index
        {
            get;
            set;
        }

        public bool Selected
        {
            get;
            set;
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            // Container must be assigned before the first click, or this throws a
            // NullReferenceException.
            Container.OnItemClicked(this, eventData);
            OnClick(eventData);
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            OnEnter(eventData);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            OnExit(eventData);
        }

        protected virtual void OnClick(PointerEventData eventData) { }
        protected virtual void OnEnter(PointerEventData eventData) { }
        protected virtual void OnExit(PointerEventData eventData) { }
    }
}
