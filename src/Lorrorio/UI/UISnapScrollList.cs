/*
 * Snaps a ScrollRect so that one of its UISnapableComponent children sits at the scroll rect's
 * pivot. It can also drive a tween on every child according to how close that child is to the
 * pivot. RebuildChildren collects the snapable children. When not dragging and AutoSnap is set,
 * LateUpdate picks the nearest child once the scroll has slowed down and eases the normalized
 * position toward it. Meanwhile it scales the ScrollRect's velocity down as the remaining distance
 * shrinks. Drag begin and end, whether received directly or forwarded, pause snapping and cancel
 * any centering in progress.
 */
using Lorrorio.Core.Extensions;
using Lorrorio.Tween;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lorrorio.UI
{
	[AddComponentMenu("Lorrorio/UI/List/UISnapScrollList")]
    [RequireComponent(typeof(ScrollRect))]
    public class UISnapScrollList : UIBehaviour,
		IBeginDragHandler,
        IEndDragHandler
    {
        /// <summary>
        /// Distance, in world units, from the pivot at which CenteredElementTween reaches time 0.
        /// </summary>
        [SerializeField]
        private float tweenDistance = 10;

        /// <summary>
        /// AutoSnap waits until the scroll speed falls below this. A value of zero or less snaps
        /// regardless of speed.
        /// </summary>
        [SerializeField]
        private float velocityMin = 10;

        /// <summary>
        /// Fraction of the remaining gap covered per second: each frame the position lerps by
        /// centerSpeed times deltaTime.
        /// </summary>
        [SerializeField]
        private float centerSpeed = 1;
        
        public bool AutoSnap;
        
		[ShowName]
		public TweenGroup OnSnapTween;

		[ShowName]
        public TweenGroup CenteredElementTween;

		// Internal use only
        private ScrollRect _scroll;
        private RectTransform _scrollTransform;
        /// <summary>
        /// Holds one slot per UISnapableComponent found. Slots for components that are not snapable
        /// stay null, and every loop skips them.
        /// </summary>
        private RectTransform[] _childrenTransforms;
        private int _previousChildrenCount;

        private bool _dragging;
        private RectTransform _target;
        private Vector2 _normalizedTargetPosition;
        /// <summary>
        /// Scroll position when centering started; speedMul measures progress from here.
        /// </summary>
        private Vector2 _normalizedOrigin;
        /// <summary>
        /// ScrollRect velocity captured when centering started, then decayed each frame.
        /// </summary>
        private Vector2 _velocity;

        public bool IsDragging { get { return _dragging; } }

        public RectTransform[] ChildrenTransforms { get { return _childrenTransforms; } }
        public float TweenDistance { get { return tweenDistance; } }
        public Vector2 NormalizedTargetPosition { get { return _normalizedTargetPosition; } }

        /// <summary>
        /// For Editor Script only
        /// </summary>
        public bool IsSnapping { get { return null != _target; } }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _dragging = true;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _dragging = false;
            // Clears the target so that the next LateUpdate, now not dragging, chooses a fresh
            // snap target if AutoSnap is set.
            _target = null;
        }
        
        protected override void Awake()
        {
            base.Awake();

            _scroll = gameObject.GetComponent<ScrollRect>();
            _scrollTransform = (RectTransform)transform;
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();

            RebuildChildren();
        }
        
        protected override void Start()
        {
            RebuildChildren();

            base.Start();
        }
        
        public void LateUpdate()
        {
            if (_dragging == false)
            {
                // ReSharper disable once UseNullPropagation
                if (null == _target)
                {
                    // Snap the target that is closest to the middle of the view.
                    if (AutoSnap)
                    {
                        // Snapping runs once the list is slow enough, when velocityMin is zero or
                        // less, or when the child count differs from the one last recorded.
                        if (_scroll.velocity.magnitude < velocityMin || velocityMin <= 0.0f || _previousChildrenCount != ChildrenTransforms.Length)
                        {
                            var countChanged = _previousChildrenCount != ChildrenTransforms.Length;
                            // The count is recorded before the rebuild, so the comparison below
                            // detects children that the rebuild itself added or removed.
                            _previousChildrenCount = ChildrenTransforms.Length;
                            RebuildChildren();

                            // A list already resting on its nearest element is left alone.
                            Transform nearest;
                            GetNearestElement(out nearest);
                            // A changed count forces recentering even when the list already rests
                            // on an element.
                            if (ChildrenTransforms.Length > 0 && (countChanged || !IsAtElement(nearest as RectTransform)))
                            {
                                CenterOnNearestElement();
                            }

                            // If the rebuild changed the count, the target just chosen is dropped.
                            // The next frame then sees the new count as a change and snaps again
                            // against the fresh child list.
                            if (_previousChildrenCount != ChildrenTransforms.Length)
                            {
                                _target = null;
                            }
                        }
                    }
                }
                else
                {
                    // Recomputed every frame, because the target moves in normalized terms if the
                    // content resizes.
                    _normalizedTargetPosition = GetChildNormalizedPosition(_target);

                    // Lerp towards that target
                    if (Mathf.Abs(_normalizedTargetPosition.sqrMagnitude - _scroll.normalizedPosition.sqrMagnitude) > 0.001f)
                    {
                        // At a centerSpeed of 1 and 60 fps, this covers about 1.7% of the
                        // remaining gap each frame, an easing that slows as it nears the target.
                        _scroll.normalizedPosition = Vector2.Lerp(_scroll.normalizedPosition, _normalizedTargetPosition, centerSpeed * Time.deltaTime);

                        // Designer's Note: A good centering velocity should speed constant - which is calculated in accordance with the "normalized" distance to the target
                        _velocity -= _velocity * (1.0f - _scroll.decelerationRate) * Time.deltaTime;

                        // speedMul is 1 minus the squared distance travelled over the squared
                        // total distance. For an origin of 0, a target of 1 and a current position
                        // of 0.5, that is 1 − 0.25 = 0.75, so velocity fades to zero on arrival.
                        float speedMul = (1.0f - Mathf.Clamp01((_normalizedOrigin - _scroll.normalizedPosition).sqrMagnitude / (_normalizedOrigin - _normalizedTargetPosition).sqrMagnitude));
                        
                        _scroll.velocity = _velocity * speedMul;
                    }
                    else
                    {
                        // Within tolerance, the list is placed exactly on the target and all
                        // motion is cleared, which ends centering.
                        _scroll.normalizedPosition = _normalizedTargetPosition;
                        _scroll.velocity = Vector3.zero;
                        _velocity = Vector3.zero;
                        _target = null;
                    }
                }
            }

            if (null != CenteredElementTween)
            {
                // Each child is tweened in turn by retargeting every tween parameter at it. The
                // tween time is 1 at the pivot and falls linearly to 0 at tweenDistance. For
                // example, with tweenDistance 10, a child 4 units away gets 0.6.
                for (var i = 0; i < _childrenTransforms.Length; i++)
                {
                    if (_childrenTransforms[i] != null)
                    {
                        var dist = Vector3.Distance(transform.position, _childrenTransforms[i].position);

                        foreach (var parameter in CenteredElementTween.tweenParameter)
                        {
                            parameter.target = _childrenTransforms[i];
                        }
                        
                        var updateAmount = Mathf.Clamp01(1 - dist / tweenDistance);
                        CenteredElementTween.UpdateTime(updateAmount);
                    }
                }
            }
        }

        public void CenterOnNearestElement()
        {
            Transform centeredChild;
            GetNearestElement(out centeredChild);
            // If there are no snapable children, the nearest is null and CenterOnElement does
            // nothing.
            CenterOnElement(centeredChild as RectTransform);
        }

        public void CenterOnElement(RectTransform target)
        {
            if (null == target) { return; }

            _target = target;
            // Origin and velocity are stored for the speed falloff in LateUpdate. The element is
            // told it is centered as soon as centering starts, not when it arrives.
            _normalizedOrigin = _scroll.normalizedPosition;
            _normalizedTargetPosition = GetChildNormalizedPosition(target);
            _velocity = _scroll.velocity;
            
            var uiSnapableElement = target.GetComponent<UISnapableComponent>();
            if (uiSnapableElement != null)
            {
                uiSnapableElement.CallOnElementCentered();
            }
        }

        public void CenterOnElementInstant(RectTransform target)
        {
            if (null == target)
            {
                return;
            }

            _normalizedTargetPosition = GetChildNormalizedPosition(target);
            _scroll.normalizedPosition = _normalizedTargetPosition;
            _scroll.velocity = Vector3.zero;
            _velocity = Vector3.zero;
            // Clearing the target stops LateUpdate from lerping after the jump.
            _target = null;

            var uiSnapableElement = target.GetComponent<UISnapableComponent>();
            if (uiSnapableElement != null)
            {
                uiSnapableElement.CallOnElementCentered();
            }
        }

        public void RebuildChildren()
        {
            if (null != _scroll)
            {
                // Includes inactive children, so hidden entries keep their slots.
                UISnapableComponent[] components = _scroll.content.GetComponentsInChildren<UISnapableComponent>(true);
                _childrenTransforms = new RectTransform[components.Length];

                for (var i = 0; i < components.Length; i++)
                {
                    if (components[i].Snapable)
                    {
                        _childrenTransforms[i] = components[i].GetComponent<RectTransform>();
                    }
                }
            }
        }

        /// <summary>
        /// Get the nearest children based on distance and velocity
        /// Work only for static list, not infinite list, infinite list use a another algorithm
        /// </summary>
        public Vector2 GetNearestElement(out Transform centeredChild)
        {
            centeredChild = null;
            if (_childrenTransforms == null)
            {
                return Vector2.zero;
            }
            var distance = float.MaxValue;
            var normalized = Vector2.zero;

            // Search the child currently being closest to center for the content.
            for (var i = 0; i < _childrenTransforms.Length; i++)
            {
                if (_childrenTransforms[i] != null)
                {
                    var childPos = GetChildNormalizedPosition(_childrenTransforms[i]);
                    // Each child is compared with the current position after shifting it by a
                    // quarter of the normalized velocity, so a moving list favours children in the
                    // direction of travel. Because the comparison is strict, a tie keeps the
                    // earlier child.
                    var childDist = (_scroll.normalizedPosition - (childPos + GetNormalizedVelocity() * 0.25f)).sqrMagnitude;

                    // If the child is closer to the center, use that instead.
                    if (childDist < distance)
                    {
                        distance = childDist;
                        normalized = childPos;
                        centeredChild = _childrenTransforms[i];
                    }
                }
            }
            
            // The chosen child's normalized position, or zero when no non-null child exists.
            return normalized;
        }

        private bool IsAtElement(RectTransform child)
        {
            // Compares the squared lengths of the two positions within 0.001, the same test
            // LateUpdate uses to finish centering.
            return null != child && Mathf.Abs(GetChildNormalizedPosition(child).sqrMagnitude - _scroll.normalizedPosition.sqrMagnitude) <= 0.001f;
        }

        private Vector2 GetNormalizedVelocity()
        {
            // Converts pixels per second into content fractions per second. For example, 500 px/s
            // across content 2000 wide gives 0.25, which adds a look-ahead of 0.0625 in
            // GetNearestElement.
            return new Vector2(_scroll.velocity.x / _scroll.content.rect.size.x, _scroll.velocity.y / _scroll.content.rect.size.y);
        }

        // Returns the normalized position of the supplied child in _scroll.normalizedPosition.
        private Vector2 GetChildNormalizedPosition(RectTransform child)
        {
            // The child's centre and the scroll rect's pivot are both expressed in the scroll
            // rect's local space. The snap point is therefore this object's pivot, not a separate
            // viewport.
            var childLocalPoint = GetWorldPointInWidget(_scrollTransform, GetWidgetWorldPoint(child, new Vector2(0.5f, 0.5f)));
            var viewportLocalPosition = GetWorldPointInWidget(_scrollTransform, GetWidgetWorldPoint(_scrollTransform, _scrollTransform.pivot));
	        var result = viewportLocalPosition - childLocalPoint;
   			result.z = 0f;
	
			// Apply reverse locked axes.
			if (!_scroll.horizontal)  
				result.x = 0f;
			if (!_scroll.vertical)
				result.y = 0f;

	        // The pixel offset is divided by the scrollable range, which is content size minus the
	        // scroll rect's size. An axis with no range yields 0.
	        var normalizedPosition = new Vector2(
	            _scroll.content.rect.size.x == _scrollTransform.rect.size.x ? 0f : result.x / (_scroll.content.rect.size.x - _scrollTransform.rect.size.x),
	            _scroll.content.rect.size.y == _scrollTransform.rect.size.y ? 0f : result.y / (_scroll.content.rect.size.y - _scrollTransform.rect.size.y));
			
	        // Example: content 1000 wide, scroll rect 200 wide, child 400 px right of the pivot.
	        // That gives result.x = −400 and an offset of −0.5, so from 0.2 the target becomes
	        // 0.7.
	        var finalNormalizedPosition = _scroll.normalizedPosition - normalizedPosition;
	        
			if (_scroll.movementType != ScrollRect.MovementType.Unrestricted)
	        {
		        // Clamped to 0–1 unless the ScrollRect is Unrestricted, so children near the ends
		        // map to the nearest reachable position.
		        finalNormalizedPosition.x = Mathf.Clamp01(finalNormalizedPosition.x);
		        finalNormalizedPosition.y = Mathf.Clamp01(finalNormalizedPosition.y);
	        }

	        return finalNormalizedPosition;
	    }

		private Vector3 GetWidgetWorldPoint(RectTransform target, Vector2 pivot)
		{
			//output the node's world using the pivot as reference
			var pivotOffset = new Vector3(
				(pivot.x - target.pivot.x) * target.rect.size.x,
				(pivot.y - target.pivot.y) * target.rect.size.y,
				0f);
			// The pivot difference times the size is added to localPosition, which sits at the
			// target's own pivot. For example, pivot (0,0) with size 100×50, asked for (0.5,0.5),
			// shifts by (50,25).
			var localPosition = target.localPosition + pivotOffset;
			// The result is converted through the parent, so the target must have one.
			return target.parent.TransformPoint(localPosition);
		}

		private Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
		{
			return target.InverseTransformPoint(worldPoint);
		}
    }
}
