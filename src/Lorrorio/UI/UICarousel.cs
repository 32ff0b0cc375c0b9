/*
 * Lays out child RectTransforms along a circular arc and moves them with a scrollable focus value
 * in the 0 to 1 range. The layout pass gathers children into CarouselItem entries, gives each a
 * relative position from its size and spacing, and then places every item on the arc by its offset
 * from the focus, pushing a normalized value to any UICarouselElement. Dragging changes the focus
 * directly; releasing hands the last speed to Update, which brakes it and then snaps to the
 * closest item through a coroutine task. All movement goes through SetCurrentDragState, which
 * stops a running snap when leaving Snapping and raises OnDragStateChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using Lorrorio.Tween;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Lorrorio.UI
{
    public class CarouselElementEvent : UnityEvent<RectTransform>
    {
    }

    public class CarouselDragEvent : UnityEvent<UICarousel.DragState>
    {
    }

    public class UICarousel : UnityEngine.UI.LayoutGroup, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum Orientation
        {
            Horizontal,
            Vertical
        }

        public enum DragState
        {
            Dragging,
            Slowing,
            Snapping,
            Idle
        }

        /// <summary>
        /// Chooses the value each UICarouselElement receives from GetNormalizedDist.
        /// </summary>
        public enum NormalizedDistanceType
        {
            Arc,
            DistanceToCenter,
            /// <summary>
            /// Actually represents the percentage of the distance to runner up or next (-1, 0, or 1) based on if interpolating from left or from right:
            ///
            /// -+0+---------- (runner up) --------+1+- (closest) ---+
            /// </summary>
            DistanceToFocus
        }

        public readonly CarouselElementEvent OnElementWrapped = new CarouselElementEvent();
        public readonly CarouselElementEvent OnElementFocused = new CarouselElementEvent();
        /// <summary>
        /// Raised from SetLayoutHorizontal, only while playing, when the item nearest the focus
        /// becomes a different one.
        /// </summary>
        public readonly CarouselElementEvent OnClosestElementChanged = new CarouselElementEvent();
        public readonly CarouselDragEvent OnDragStateChanged = new CarouselDragEvent();

        [SerializeField] private Orientation _orientation;
        [SerializeField] private Vector2 _offset;
        [SerializeField] private float _spacing;

        /// <summary>
        /// Radius of the arc; together with _angle it sets the arc length that the content is
        /// fitted to.
        /// </summary>
        [Range(1, 360)] [SerializeField] private float _radius;

        [SerializeField] private float _angle;
        [SerializeField] private NormalizedDistanceType _normalizedDistanceType;
        [SerializeField] private AnimationCurve _relativePosMultiplier = new AnimationCurve(
            new Keyframe(0f, 1f) {outTangent = 0f, inTangent = 0f},
            new Keyframe(1f, 1f) {outTangent = 0f, inTangent = 0f}
        );

        /// <summary>
        /// When positive, the focus may run past 0 or 1 by up to this many content units, scaled by
        /// the view ratio, with growing resistance; zero or less clamps the focus to the 0 to 1
        /// range.
        /// </summary>
        [SerializeField] private float _springRange = -1;

        [Header("Intertia")]
        [Range(0, 1)]
        [SerializeField] private float _inertiaBrake = 0.1f;

        /// <summary>
        /// Once the inertia speed falls below this, the carousel snaps to the closest item.
        /// </summary>
        [SerializeField] private float _minSnapInertia = 1;
        [SerializeField] private float _inertiaSnapTime;

        private readonly List<CarouselItem> _items = new List<CarouselItem>();

        private Vector3 _worldOrigin;

        // Lerping between 0 (left) to 1 (right) of the whole arc going in the order items were placed
        private float _currentFocus = 0.5f;

        private CarouselItem _currentClosest;
        private float _contentSize;
        /// <summary>
        /// Content span divided by the arc length, so it converts focus distances into fractions of
        /// the arc.
        /// </summary>
        private float _arcRelativeView;

        private bool _needsRebuild;

        private DragState _currentDragState;
        private float _dragSpeed;

        private static readonly Vector3 Up = Vector3.up;
        private static readonly Vector3 Right = Vector3.right;
        private static readonly Vector3 Back = Vector3.back;
        private static readonly Vector3 Front = Vector3.forward;

        #region editor

        /// <summary>
        /// Draws the arc as two polylines, shifted by ±spread along the rotation axis, from
        /// -angle/2 to +angle/2 around the given origin.
        /// </summary>
        private static void DrawArc(Vector3 origin, float spread, float radius, float angle, Orientation orientation,
            int pointCount = 16)
        {
            var perp = orientation == Orientation.Horizontal ? Up : Right;
            var horizontalOffset = perp * spread;

            for (int i = 0; i < pointCount; i++)
            {
                float cAngle0 = (float) (i) / pointCount * angle - angle / 2;
                float cAngle1 = (float) (i + 1) / pointCount * angle - angle / 2;

                var p0 = Quaternion.Euler(perp * cAngle0) * Back * radius + origin;
                var p1 = Quaternion.Euler(perp * cAngle1) * Back * radius + origin;

                Gizmos.DrawLine(p0 + horizontalOffset, p1 + horizontalOffset);
                Gizmos.DrawLine(p0 - horizontalOffset, p1 - horizontalOffset);
            }
        }

        #endregion

        #region debug

        private void OnDrawGizmosSelected()
        {
            // Shifting the centre forward by the radius makes the drawn arc pass through
            // _worldOrigin at its middle, where GetPosition puts a centred item.
            var origin = _worldOrigin + Front * _radius;

            DrawArc(origin, 15, _radius, _angle, _orientation, 45);
        }

        #endregion

        private void Update()
        {
            switch (_currentDragState)
            {
                // Only the Slowing state needs per-frame work; dragging follows pointer events and
                // snapping runs in its own coroutine.
                case DragState.Slowing:

                    if (Mathf.Abs(_dragSpeed) < _minSnapInertia)
                    {
                        GoToElement(GetClosest(), _inertiaSnapTime);
                    }
                    else
                    {
                        // Scaled by deltaTime × 30, so at 60 fps with a brake of 0.1 the speed
                        // loses 0.1 × 0.5 = 5% per frame.
                        _dragSpeed -= _inertiaBrake * _dragSpeed * Time.deltaTime * 30;
                        ApplyDrag();
                    }

                    break;
            }
        }

        public void GoToIndex(int index, float time = -1)
        {
            if (_items.Count > 0)
            {
                // Out-of-range indexes go to the nearest end, e.g. 7 with three items becomes 2;
                // an empty carousel does nothing.
                index = Mathf.Clamp(index, 0, _items.Count - 1);
                GoToElement(_items[index], time);
            }
        }

        private void GoToElement(CarouselItem item, float time = -1)
        {
            if (_currentDragState != DragState.Snapping)
            {
                SetCurrentDragState(DragState.Snapping);
            }

            // A snap that is already running is stopped so that only one coroutine moves the
            // focus.
            if (_snapTask  != null)
            {
                _snapTask.Stop();
            }
            
            _dragSpeed = 0;
            _snapTask = CoreTask.Wrap(ExecuteSnap(item, time));
            if (_snapTask.Prime())
            {
                CoroutineHelper.Instance.StartCoroutine(_snapTask);
            }
        }

        private CoreTask _snapTask;
        public void GoToTransform(Transform t, float time = -1)
        {
            var rectTransform = (RectTransform) t;
            if (rectTransform == null)
            {
                return;
            }

            // _items is built from rectChildren in the same order, so this index selects the
            // matching item.
            var i = rectChildren.IndexOf(rectTransform);

            if (i >= 0)
            {
                GoToIndex(i, 0);
            }
            else
            {
                Debug.LogError("Could not find tranform in children");
            }
        }

        private CarouselItem GetClosest()
        {
            var _closest = (CarouselItem) null;
            GetClosestRunnerUp(out _closest);

            return _closest;
        }
        
        /// <summary>
        /// Scans once, keeping the two items whose relative positions are nearest the focus; the
        /// nearest is returned through closest and the second is the return value. With focus 0.5
        /// and items at 0, 0.4 and 0.7, closest is 0.4 and the runner-up 0.7. With one item the
        /// runner-up is null; with none both are null.
        /// </summary>
        private CarouselItem GetClosestRunnerUp(out CarouselItem closest)
        {
            if (_items.Count == 1)
            {
                closest = _items[0];
                return null;
            }
            
            float closestDist = float.MaxValue;
            float runnerUpDist = float.MaxValue;

            CarouselItem closestItem = null;
            CarouselItem runnerUpItem = null;

            for (int i = 0; i < _items.Count; i++)
            {
                var item = _items[i];
                var dist = Mathf.Abs(item.RelativePosition - _currentFocus);

                if (dist < closestDist)
                {
                    // The former closest drops to runner-up before being replaced, so the
                    // second-best distance is never lost.
                    if (closestDist < runnerUpDist)
                    {
                        runnerUpDist = closestDist;
                        runnerUpItem = closestItem;
                    }

                    closestDist = dist;
                    closestItem = item;
                }
                else if (dist < runnerUpDist)
                {
                    runnerUpDist = dist;
                    runnerUpItem = item;
                }
            }

            closest = closestItem;

            return runnerUpItem;
        }

        #region layout

        protected override void OnTransformChildrenChanged()
        {
            base.OnTransformChildrenChanged();
            // Children changing, enabling and resizing only set this flag; the items are rebuilt
            // on the next horizontal layout pass.
            _needsRebuild = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _needsRebuild = true;
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            _needsRebuild = true;
        }

        /// <summary>
        /// The base call fills rectChildren, which GatherItems reads, so it has to come first.
        /// </summary>
        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            if (_needsRebuild)
            {
                GatherItems();
                _needsRebuild = false;
            }
        }

        private void GatherItems()
        {
            _items.Clear();
            for (var i = 0; i < rectChildren.Count; i++)
            {
                var t = rectChildren[i];
                var carouselItem = new CarouselItem
                {
                    Transform = t,
                    Element = t.GetComponent<UICarouselElement>()
                };

                _items.Add(carouselItem);
            }

            CalculateItemRelativeSizes();
        }

        /// <summary>
        /// Gives each item its centre's position as a fraction of the span from the first centre to
        /// the last: three 100-wide items with spacing 10 give a total of 300 + 20 - 50 - 50 = 220
        /// and positions 0, 110/220 = 0.5 and 1. With one item the total is just the spacing and
        /// its position 0/spacing; a zero spacing gives 0/0, which the NaN check turns into 0.
        /// </summary>
        public void CalculateItemRelativeSizes()
        {
            UpdateOffset();

            var totalSize = 0f;
            for (var i = 0; i < _items.Count; i++)
            {
                totalSize += _items[i].GetSize(_orientation);
            }

            if (_items.Count > 1)
            {
                totalSize += (_items.Count - 1) * _spacing;
            }
            else
            {
                totalSize += _spacing;
            }

            if (_items.Count > 0)
            {
                var pos = -_items[0].GetSize(_orientation) / 2;
                totalSize += pos - _items[_items.Count - 1].GetSize(_orientation) / 2;

                for (var i = 0; i < _items.Count; i++)
                {
                    var _i = _items[i];
                    pos += _i.GetSize(_orientation) / 2;

                    _items[i].RelativePosition = pos / totalSize;
                    if (float.IsNaN(_items[i].RelativePosition))
                    {
                        _items[i].RelativePosition = 0;
                    }

                    pos += _i.GetSize(_orientation) / 2;
                    pos += _spacing;
                }
            }

            // Arc length 2πr × angle/360 in local units, divided by the lossy scale on the layout
            // axis (x for Horizontal, y for Vertical). With radius 100, angle 90 and scale 1 it is
            // about 157, so a 220 span gives a view ratio of about 1.4.
            var carouselEntireArc = 2 * Mathf.PI * _radius * (_angle / 360) / transform.lossyScale[(int) _orientation];
            _contentSize = totalSize;
            _arcRelativeView = totalSize / carouselEntireArc;

            SetDirty();
        }

        /// <summary>
        /// Picks the arc's centre point in world space from the rect's corners and the child
        /// alignment, then adds _offset and keeps this object's z.
        /// </summary>
        private void UpdateOffset()
        {
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);

            // GetWorldCorners lists bottom-left first and top-right third, so Lower alignments use
            // corners[0].y and Upper alignments corners[2].y.
            var topLeft = corners[0];
            var bottomRight = corners[2];
            var mid = (topLeft + bottomRight) / 2;

            switch (childAlignment)
            {
                case TextAnchor.LowerCenter:
                    _worldOrigin = new Vector3(mid.x, topLeft.y);
                    break;
                case TextAnchor.LowerLeft:
                    _worldOrigin = new Vector3(topLeft.x, topLeft.y);
                    break;
                case TextAnchor.LowerRight:
                    _worldOrigin = new Vector3(bottomRight.x, topLeft.y);
                    break;
                case TextAnchor.MiddleCenter:
                    _worldOrigin = new Vector3(mid.x, mid.y);
                    break;
                case TextAnchor.MiddleLeft:
                    _worldOrigin = new Vector3(topLeft.x, mid.y);
                    break;
                case TextAnchor.MiddleRight:
                    _worldOrigin = new Vector3(bottomRight.x, mid.y);
                    break;
                case TextAnchor.UpperCenter:
                    _worldOrigin = new Vector3(mid.x, bottomRight.y);
                    break;
                case TextAnchor.UpperLeft:
                    _worldOrigin = new Vector3(topLeft.x, bottomRight.y);
                    break;
                case TextAnchor.UpperRight:
                    _worldOrigin = new Vector3(bottomRight.x, bottomRight.y);
                    break;
            }

            _worldOrigin += (Vector3) _offset;
            _worldOrigin.z = transform.position.z;
        }

        public override void CalculateLayoutInputVertical()
        {
        }

        public override void SetLayoutHorizontal()
        {
            for (var i = 0; i < _items.Count; i++)
            {
                var item = _items[i];
                // Maps the item's distance from the focus onto the arc, with 0.5 as the centre;
                // with focus 0.5, ratio 1.4 and item at 1 this gives 1.2, clamped to 1, so items
                // past the arc's ends stack at the ends.
                var relativePos = (item.RelativePosition - _currentFocus) * _arcRelativeView + 0.5f;
                relativePos = Mathf.Clamp01(relativePos);
                if (float.IsNaN(relativePos))
                {
                    relativePos = 0.5f;
                }

                var multiplier = _relativePosMultiplier.Evaluate(relativePos);
                // The curve scales the distance from the centre; the default curve is flat at 1
                // and leaves positions unchanged.
                relativePos = (relativePos - 0.5f)* multiplier + 0.5f;

                
                var pos = GetPosition(_worldOrigin, _radius, _angle, relativePos, _orientation);
                item.Transform.position = pos;
                if (item.Element != null)
                {
                    item.Element.UpdateNormalizedPosition(GetNormalizedDist(relativePos, item));
                }
            }

            var closest = GetClosest();
            if (closest != _currentClosest)
            {
                _currentClosest = closest;
                if (Application.isPlaying && closest != null)
                {
                    // closest is null when there are no items, so the event is skipped then.
                    OnClosestElementChanged.Invoke(closest.Transform);
                }
            }
        }

        /// <summary>
        /// Arc passes the arc position through; DistanceToCenter gives 1 in the middle and 0 at
        /// both ends, e.g. 0.75 becomes 0.5; DistanceToFocus gives values only to the two items
        /// nearest the focus and 0 to every other item.
        /// </summary>
        private float GetNormalizedDist(float normalizedPos, CarouselItem item)
        {
            switch (_normalizedDistanceType)
            {
                case NormalizedDistanceType.Arc:
                    return normalizedPos;
                case NormalizedDistanceType.DistanceToCenter:
                    return 1 - Mathf.Abs((normalizedPos - 0.5f) * 2);
                case NormalizedDistanceType.DistanceToFocus:
                    var runnerUp = (CarouselItem) null;
                    // The out variable named runnerUp receives the closest item, and the returned
                    // runner-up is stored in closest.
                    var closest = GetClosestRunnerUp(out runnerUp);

                    var itemIsClosest = item == runnerUp;
                    var itemIsRunnerUp = item == closest;
                    var doItemsProxysExist = itemIsClosest || itemIsRunnerUp;

                    if (!doItemsProxysExist)
                    {
                        return 0;
                    }
                    
                    var otherPos = closest != null ? closest.RelativePosition : item.GetSize(_orientation) + _spacing;
                    // With the closest at 0.5, the runner-up at 1.0 and the focus at 0.6, the gap
                    // is 0.5, so the closest gets 1 - 0.1/0.5 = 0.8 and the runner-up 1 - 0.4/0.5
                    // = 0.2.
                    var distFromClose = Mathf.Abs(runnerUp.RelativePosition - _currentFocus) / Mathf.Abs(runnerUp.RelativePosition - otherPos);
                    if (itemIsClosest)
                    {
                        return Mathf.Clamp01(1 - distFromClose);    
                    }
                    else
                    {
                        var distFromRunnerUp = Mathf.Abs(closest.RelativePosition - _currentFocus)/ Mathf.Abs(runnerUp.RelativePosition - closest.RelativePosition);
                        return Mathf.Clamp01(1 - distFromRunnerUp);
                    }
            }

            return 0;
        }

        /// <summary>
        /// Rotates the forward vector by normalizedPosition × angle - angle/2 around Up
        /// (horizontal) or Right (vertical), scales it by the radius and keeps only x and y, so
        /// items stay on the origin's z plane. At 0.5 the offset is zero; with angle 90 at 1 it is
        /// sin 45° × radius ≈ 0.71 × radius.
        /// </summary>
        private static Vector3 GetPosition(Vector3 origin, float radius, float angle, float normalizedPosition,
            Orientation orientation)
        {
            // Axis of arc rotation
            var perp = orientation == Orientation.Horizontal ? Up : Right;

            // Offset angle
            var point = (normalizedPosition * angle) - angle / 2;

            var dirFromOrigin = Quaternion.Euler(perp * point) * Front * radius;
            return new Vector3(dirFromOrigin.x + origin.x, dirFromOrigin.y + origin.y, origin.z);
        }

        public override void SetLayoutVertical()
        {
        }

        #endregion

        #region drag

        /// <summary>
        /// Setting the same state again raises no event; leaving Snapping stops and drops the snap
        /// task.
        /// </summary>
        private void SetCurrentDragState(DragState newState)
        {
            if (newState == _currentDragState)
            {
                return;
            }

            
            if (_currentDragState == DragState.Snapping)
            {
                _snapTask.Stop();
                _snapTask = null;
            }

            _currentDragState = newState;
            OnDragStateChanged.Invoke(newState);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            SetCurrentDragState(DragState.Dragging);
            eventData.Use();
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (_currentDragState != DragState.Dragging)
            {
                return;
            }

            // Horizontal delta is negated so dragging right lowers the focus; the latest delta is
            // kept as the speed later used for inertia.
            _dragSpeed = (_orientation == Orientation.Horizontal) ? -eventData.delta.x : eventData.delta.y;
            ApplyDrag();
            eventData.Use();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // The speed from the last drag event carries into Slowing, where Update brakes it.
            SetCurrentDragState(DragState.Slowing);
            eventData.Use();
            SetLayoutHorizontal();
        }

        
        
        /// <summary>
        /// Moves the focus to the item in a straight line over time seconds when _inertiaSnapTime
        /// is positive; with a time of zero or less, such as the default -1, the loop is skipped
        /// and the focus jumps at once. It then raises OnElementFocused and sets the state to Idle.
        /// </summary>
        private IEnumerator ExecuteSnap(CarouselItem toItem, float time)
        {
            var initalFocus = _currentFocus;

            if (_inertiaSnapTime > 0)
            {
                var t = 0f;
                while (t < time)
                {
                    _currentFocus = Mathf.Lerp(initalFocus, toItem.RelativePosition, t / time);
                    SetLayoutHorizontal();
                    yield return null;
                    t += Time.deltaTime;
                }
            }

            _currentFocus = toItem.RelativePosition;
            OnElementFocused.Invoke(toItem.Transform);
            SetLayoutHorizontal();

            SetCurrentDragState(DragState.Idle);
        }

        
        private void ApplyDrag()
        {
            var dragSpeed = _dragSpeed;
            // Dividing by the content span converts pixels into focus units, e.g. a 22-pixel drag
            // over a 220 span moves the focus by 0.1.
            dragSpeed /= _contentSize;

            if (_springRange > 0)
            {
                if (_currentFocus < 0
                    && dragSpeed < 0)
                {
                    // Movement further outward is scaled from 1 down to 0 as the overshoot nears
                    // the spring limit; writing the reduced speed back also slows the inertia.
                    dragSpeed *= Mathf.Lerp(1, 0,
                        (-_currentFocus) / ((_springRange / _contentSize) * _arcRelativeView));
                    _dragSpeed = dragSpeed * _contentSize;
                }
                else if (_currentFocus > 1
                         && dragSpeed > 0)
                {
                    dragSpeed *= Mathf.Lerp(1, 0,
                        (_currentFocus - 1) / ((_springRange / _contentSize) * _arcRelativeView));
                    _dragSpeed = dragSpeed * _contentSize;
                }
            }

            _currentFocus += dragSpeed;

            if (_springRange <= 0)
            {
                _currentFocus = Mathf.Clamp01(_currentFocus);
            }

            SetLayoutHorizontal();
        }

        /// <summary>
        /// Class for modifying state while iterating over collection
        /// </summary>
        private class CarouselItem
        {
            /// <summary>
            /// Centre position as a fraction of the span from the first item (0) to the last (1).
            /// </summary>
            public float RelativePosition;
            public RectTransform Transform;
            public UICarouselElement Element;

            public float GetSize(Orientation orientation)
            {
                if (orientation == Orientation.Horizontal)
                {
                    return Transform.rect.width;
                }

                return Transform.rect.height;
            }
        }

        #endregion
    }
}
