using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GALROTEC.Flow
{
    /// <summary>
    /// What every container has, whatever its data: its content root, its position policy, and the
    /// drag and display modes, which the policy may impose over the serialized ones.
    /// </summary>
    public abstract class UIContainerBase : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _contentRoot;
        [SerializeField]
        private PositionPolicy _positioning;
        [SerializeField]
        private Overridable<UIDragMode> _drag = new Overridable<UIDragMode>();
        [SerializeField]
        private Overridable<UIContainerDisplayMode> _displayMode = new Overridable<UIContainerDisplayMode>();
        [SerializeField]
        private float _dragRate = 1f;
        [SerializeField, UnitDirection]
        private Vector2 _direction = Vector2.up;
        [SerializeField]
        private UISelectionMode _selection = UISelectionMode.SingleSelection;
        [SerializeField]
        private BorderClampStyle _borderClamp = BorderClampStyle.Elastic;
        [SerializeField]
        private float _elasticity = 0.1f;
        [SerializeField]
        private float _decelerationRate = 0.135f;
        [SerializeField]
        private float _snapThreshold = 100f;
        [SerializeField]
        private int _maxVisibleCount = int.MaxValue;
        [SerializeField]
        private IndexEvent _onIndexChanged = new IndexEvent();

        [System.Serializable]
        public class IndexEvent : UnityEvent<int> { }

        public RectTransform RTransform { get { return transform as RectTransform; } }

        /// <summary>
        /// The axis the content is dragged along.
        /// </summary>
        public Vector2 Direction { get { return _direction; } }

        public UISelectionMode Selection { get { return _selection; } set { _selection = value; } }

        public BorderClampStyle BorderClamp { get { return _borderClamp; } }

        /// <summary>
        /// Seconds the content takes to ease back or onto an item.
        /// </summary>
        public float Elasticity { get { return _elasticity; } }

        /// <summary>
        /// Share of the drag speed kept after one second of inertia.
        /// </summary>
        public float DecelerationRate { get { return _decelerationRate; } }

        /// <summary>
        /// Speed under which inertia ends and the content snaps onto an item.
        /// </summary>
        public float SnapThreshold { get { return _snapThreshold; } }

        public int MaxVisibleCount { get { return _maxVisibleCount; } }

        public IndexEvent OnIndexChanged { get { return _onIndexChanged; } }

        /// <summary>
        /// Set when the items must be placed again at the next LateUpdate.
        /// </summary>
        protected bool Invalidated { get; set; }

        /// <summary>
        /// Set when that update must also hand every item its data again.
        /// </summary>
        protected bool ForceAssign { get; set; }

        public void Invalidate(bool forceAssign)
        {
            Invalidated = true;
            ForceAssign = ForceAssign || forceAssign;
        }

        public RectTransform ContentRoot
        {
            get { return _contentRoot != null ? _contentRoot : transform as RectTransform; }
        }

        public PositionPolicy Positioning
        {
            get { return _positioning; }
            set
            {
                _positioning = value;
                RebindDrivenProperties();
            }
        }

        public UIDragMode Drag { get { return _drag.Get(); } }

        public UIContainerDisplayMode DisplayMode { get { return _displayMode.Get(); } }

        public float DragRate { get { return _dragRate; } set { _dragRate = value; } }

        /// <summary>
        /// Takes the drag and display modes that the policy imposes, if any.
        /// </summary>
        protected void RebindDrivenProperties()
        {
            _drag.Override = _positioning != null ? _positioning.Drag : null;
            _displayMode.Override = _positioning != null ? _positioning.DisplayMode : null;
        }

        public abstract void OnItemClicked(ItemBase item, PointerEventData eventData);
        public abstract void GoToElement(int index);
        public abstract void GoToElementImmediate(int index);
        public abstract void Previous();
        public abstract void PreviousImmediate();
        public abstract void Previous(int offset);
        public abstract void PreviousImmediate(int offset);
        public abstract void Next();
        public abstract void NextImmediate();
        public abstract void Next(int offset);
        public abstract void NextImmediate(int offset);
        public abstract int GetCurrentIndex();
        protected abstract void ResetVirtualElements();

        protected virtual void OnValidate()
        {
            RebindDrivenProperties();
        }
    }
}
