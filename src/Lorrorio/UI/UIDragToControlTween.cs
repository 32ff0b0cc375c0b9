/*
 * Drives a TweenGroup's normalized time from pointer drags. Drag events are forwarded in through
 * typed or object overloads. Each drag delta becomes a fraction of this rect's size, is added to
 * the current time, and is clamped to [0,1] or to one half by the block flags. On release with
 * AutoComplete on, the tween plays from the current time to the starting time, 0 or 1, whichever
 * is nearest on that side of the threshold. WaitForAutoComplete then raises events and, after a
 * delay, allows another drag. An optional ScrollRect shares vertical drags: CheckScrollPosition
 * sets _pauseDrag to decide whether the scroll view or the tween takes the drag.
 */
using Lorrorio.Tween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Lorrorio.UI {
    [AddComponentMenu("Lorrorio/UI/List Element/UIDragToControlTween")]
    [RequireComponent(typeof(TweenGroup))]
    public class UIDragToControlTween : UIBehaviour
    {

        [ShowName]
        public TweenGroup TweenToDrag;

        public bool Vertical;
        [Tooltip("Inverse or not the swipe direction. Horizontal : false => from right to left, true => from left to right. Vertical : true => from bottom to top, false => from top to bottom")]
        public bool Inverse = false;
        [Tooltip("Whether or not the tween will finish on drag end")]
        public bool AutoComplete = true;
        [Tooltip("[0.0 - 1.0] value frome witch the tween will either complete or revert")]
        public float AutoCompleteTreshold = 0.5f;
        public float AutoCompleteSpeed = 10f;
        public float DelayBeforeDraggingAgain;

        public float DragSensitivity = 1f;
        [SerializeField]
        private float _startingTweenTime;
        [SerializeField]
        private bool _inertia;

        [ShowName]
        public TweenGroup OnAutoCompleteStart;

        [ShowName]
        public TweenGroup OnAutoCompleteOver;

        public bool ReverseOnComplete;

        [SerializeField]
        private ScrollRect _scrollAndDrag;
        [SerializeField]
        private RectTransform _listChildren;
        [SerializeField]
        private float _elasticThreshold;

        [SerializeField]
        private UnityEvent _onDragBegin;
        [SerializeField]
        private UnityEvent _onBackToOriginalPosition;
        [SerializeField]
        private UnityEvent _onCompleted;

        /// <summary>
        /// Read only by CheckScrollPosition, to decide which end of the tween counts as the resting
        /// end.
        /// </summary>
        public bool TweenIsPlayingReverse = true;

        [HideInInspector]
        public bool m_bBlockLeft = false;

        [HideInInspector]
        public bool m_bBlockRight = false;

        /// <summary>
        /// Inverse as it was at Start; the drag sign is taken from this, not from the live Inverse.
        /// </summary>
        private bool _originInverseFlag;
        private Vector2 _originPosition;
        private RectTransform _rectTransform;
        private float _currentTweenTime;
        private TweenGroup _currentTween;

        /// <summary>
        /// Set by CheckScrollPosition; when true, drags leave the tween alone and a release waits
        /// instead of snapping.
        /// </summary>
        private bool _pauseDrag;
        private bool _isDragging = false;

        public ScrollRect ScrollAndDrag {
            get { return _scrollAndDrag; }
            set { _scrollAndDrag = value; }
        }

        public RectTransform ListChildren {
            get { return _listChildren; }
            set { _listChildren = value; }
        }

        public TweenGroup CurrentTween {
            get { return _currentTween; }
        }

        public float CurrentTweenTime {
            get { return _currentTweenTime; }
        }

        protected override void Awake() {
            base.Awake();
            _currentTween = TweenToDrag;
            _rectTransform = transform as RectTransform;
        }

        protected override void Start() {
            _originInverseFlag = Inverse;
            _currentTweenTime = _startingTweenTime;
            _isDragging = false;
            base.Start();
        }

        public void OnBeginDragForwarded(PointerEventData eventData) {
            OnBeginDragged(eventData);
        }

        public void OnDragForwarded(PointerEventData eventData) {
            OnDragged(eventData);
        }

        public void OnEndDragForwarded(PointerEventData eventData) {
            OnEndDragged(eventData);
        }

        /// <summary>
        /// Arguments that are not PointerEventData are ignored silently.
        /// </summary>
        public void OnBeginDragForwarded(object eventDataObject) {
            PointerEventData eventData = eventDataObject as PointerEventData;

            if(eventData != null) {
                OnBeginDragged(eventData);
            }
        }

        public void OnDragForwarded(object eventDataObject) {
            PointerEventData eventData = eventDataObject as PointerEventData;

            if (eventData != null) {
                OnDragged(eventData);
            }
        }

        /// <summary>
        /// Like a normal drag, but moves the tween even while _pauseDrag is set.
        /// </summary>
        public void OnForceDragForwarded(object eventDataObject) {
            PointerEventData eventData = eventDataObject as PointerEventData;

            if (eventData != null) {
                OnForceDragged(eventData);
            }
        }

        public void OnEndDragForwarded(object eventDataObject) {
            PointerEventData eventData = eventDataObject as PointerEventData;

            if(eventData != null) {
                OnEndDragged(eventData);
            }
        }

        /// <summary>
        /// Unlike ResetParentAndPosition, this also pushes the time to TweenToDrag so it is shown
        /// at once.
        /// </summary>
        public void ResetTweenTime() {
            _currentTweenTime = _startingTweenTime;
            TweenToDrag.UpdateTime(_currentTweenTime);
        }

        public void ResetParentAndPosition(PointerEventData eventData) {
            ResetParentAndPosition();
        }

        /// <summary>
        /// Resets fields only; the tween's displayed state changes on the next UpdateTweenTime or
        /// playback.
        /// </summary>
        public void ResetParentAndPosition() {
            _currentTweenTime = _startingTweenTime;
            _currentTween = TweenToDrag;
            Inverse = _originInverseFlag;
        }
        
        /// <summary>
        /// Example: with m_bBlockLeft set, 0.3 becomes 0.5. With both flags set, every value ends
        /// at 0.5, since the second clamp is applied last.
        /// </summary>
        public void UpdateTweenTime(float newTime)
        {
            if (m_bBlockLeft)
            {
                newTime = Mathf.Clamp(newTime, 0.5f, 1f);
            }

            if (m_bBlockRight)
            {
                newTime = Mathf.Clamp(newTime, 0, 0.5f);
            }

            _currentTweenTime = Mathf.Clamp01(newTime);

            _currentTween.UpdateTime(_currentTweenTime);
        }

        private void OnBeginDragged(PointerEventData eventData) {
            // Only the end of WaitForAutoComplete, or a release with AutoComplete off, clears
            // _isDragging, so begin events before then are ignored.
            if (enabled && !_isDragging) {
                // Updates Inverse from the time at which this drag starts.
                CheckReverse();
                if (!IsATweenPlaying()) {
                    CheckScrollPosition(eventData);
                }

                _onDragBegin.Invoke();
                _isDragging = true;
            }

        }

        private void OnDragged(PointerEventData eventData)
        {
            if (!IsATweenPlaying() && enabled) {
                CheckScrollPosition(eventData);
                if (!_pauseDrag) {
                    // Example: rect width 200 and delta.x 20 give 0.1. The sign is flipped unless
                    // Inverse was true at Start, so from time 0.5 at sensitivity 1 the result is
                    // 0.4.
                    Vector2 currentNormalizedDifference = GetCurrentNormalizedDifference(eventData);
                    float offsetTime = Vertical ? currentNormalizedDifference.y : currentNormalizedDifference.x;
                    
                    if(!_originInverseFlag) {
                        offsetTime *= -1;
                    }

                    float tweenTime = _currentTweenTime + offsetTime * DragSensitivity;
                    UpdateTweenTime(tweenTime);
                }
            }
        }

        private void OnForceDragged(PointerEventData eventData) {
            if (!IsATweenPlaying() && enabled) {
                CheckScrollPosition(eventData);
                
                Vector2 currentNormalizedDifference = GetCurrentNormalizedDifference(eventData);
                float offsetTime = Vertical ? currentNormalizedDifference.y : currentNormalizedDifference.x;

                if (!_originInverseFlag) {
                    offsetTime *= -1;
                }

                float tweenTime = _currentTweenTime + offsetTime * DragSensitivity;
                UpdateTweenTime(tweenTime);
            }
        }

        private void OnEndDragged(PointerEventData eventData)
        {
            if (enabled) {
                // The scroll check runs again here, so a release can change _pauseDrag before the
                // branch below.
                CheckScrollPosition(eventData);

                if (!_pauseDrag) {
                    if (AutoComplete) 
                    {
                        // Below the threshold, the tween snaps to the starting time if that is
                        // closer than 0, else to 0. Example: start 0.2, current 0.3 gives 0.1 <
                        // 0.3, so it returns to 0.2; with start 0 it goes to 0.
                        if (_currentTweenTime < AutoCompleteTreshold) {
                            if (Mathf.Abs(_startingTweenTime - _currentTweenTime) < _currentTweenTime) {
                                CompleteTween(_startingTweenTime);
                            }
                            else {
                                CompleteTween(0f);
                            }
                        }
                        else {
                            // Above the threshold, the comparison is against the distance to 1.
                            // Example: start 0, current 0.7 gives 0.7 < 0.3 false, so it completes
                            // to 1.
                            if (Mathf.Abs(_currentTweenTime - _startingTweenTime) < (1f - _currentTweenTime)) {
                                CompleteTween(_startingTweenTime);
                            }
                            else {
                                CompleteTween(1f);
                            }
                        }
                    }
                    else {
                        // Without auto-complete the drag ends at once, with no events or delay.
                        _isDragging = false;
                    }
                }
                else {
                    // The coroutine keeps the current time, waits for playback, then raises the
                    // end events and delay as usual.
                    StartCoroutine(WaitForAutoComplete(_currentTweenTime));
                }
            }
            
        }

        /// <summary>
        /// At either end of the tween (within 0.01), Inverse is set to the start-time value or its
        /// opposite.
        /// </summary>
        private void CheckReverse() {
            if (ReverseOnComplete) {
                if (_currentTweenTime < 0.01f) {
                    Inverse = _originInverseFlag;
                }
                else if (_currentTweenTime > 0.99f) {
                    Inverse = !_originInverseFlag;
                }
            }
        }

        /// <summary>
        /// Acts only when the drag has vertical movement. For horizontal tweens, blockDrag stays
        /// false, so the scroll view is disabled and the tween drag is not paused.
        /// </summary>
        private void CheckScrollPosition(PointerEventData eventData) {
            if (_scrollAndDrag != null) {
                if (eventData.delta.y != 0) {
                    bool blockDrag = false;
                    if (Vertical) {
                        // A content area shorter than its viewport cannot scroll, so the tween
                        // keeps the drag.
                        if (_scrollAndDrag.content.rect.height < ((RectTransform)_scrollAndDrag.transform).rect.height) {
                            blockDrag = false;
                        }
                        else if (eventData.delta.y > 0) {

                            // && binds before ||, so this tests whether the tween rests at its
                            // resting end: 0 going forward or 1 in reverse. It then yields to
                            // scrolling unless the list is already at the bottom.
                            if (_currentTweenTime <= 0 && !TweenIsPlayingReverse || _currentTweenTime >= 1 && TweenIsPlayingReverse) {
                                blockDrag = !Mathf.Approximately(_scrollAndDrag.verticalNormalizedPosition, 0);
                            }
                        }
                        else {
                            if (_currentTweenTime <= 0 && !TweenIsPlayingReverse || _currentTweenTime >= 1 && TweenIsPlayingReverse) {
                                blockDrag = !Mathf.Approximately(_scrollAndDrag.verticalNormalizedPosition, 1);
                            }
                        }
                    }

                    // The scroll view is enabled exactly when the tween drag is paused, so only
                    // one of them responds.
                    _scrollAndDrag.enabled = blockDrag;
                    _pauseDrag = blockDrag;

                    if (Vertical && _listChildren != null) {
                        // Example: viewport height 400 and threshold 0.1 give a floor of 40; a
                        // list below it is moved back to 40 and the tween drag resumes.
                        if (_listChildren.localPosition.y < (_scrollAndDrag.transform as RectTransform).rect.height * _elasticThreshold) {
                            _listChildren.localPosition = new Vector3(_listChildren.localPosition.x, (_scrollAndDrag.transform as RectTransform).rect.height * _elasticThreshold, _listChildren.localPosition.z);
                            _pauseDrag = false;
                        }
                    }
                }
            }
            else {
                // With no scroll view, drags are never paused.
                _pauseDrag = false;
            }
        }

        /// <summary>
        /// Uses exact comparisons, which hold after auto-complete because WaitForAutoComplete
        /// assigns the stop time exactly; at intermediate times nothing happens.
        /// </summary>
        public void ToggleTween() {
            if (IsNotStarted()) {
                CompleteTween();
            }
            else if (IsFinished()) {
                CompleteTween(0);
            }
        }

        public bool IsFinished() {
            return _currentTweenTime == 1;
        }

        public bool IsNotStarted() {
            return _currentTweenTime == 0;
        }

        /// <summary>
        /// Ignored while TweenToDrag plays or the current tween's object is inactive. The start
        /// group plays only when completing to 1.
        /// </summary>
        public void CompleteTween(float stopTime = 1f)
        {
            if (!IsATweenPlaying() && _currentTween.gameObject.activeSelf)
            {
                if(stopTime == 1 && OnAutoCompleteStart != null && OnAutoCompleteStart.gameObject.activeSelf) {
                    OnAutoCompleteStart.PlayGroup();
                }
                _currentTween.PlayGroup(_currentTweenTime, stopTime, AutoCompleteSpeed);
                StartCoroutine(WaitForAutoComplete(stopTime));
            }
        }

        /// <summary>
        /// Same as CompleteTween(1), except that this check tests the current tween only.
        /// </summary>
        public void FinishTween() {
            if(!IsATweenPlaying() && _currentTween.gameObject.activeSelf) {
                if (OnAutoCompleteStart != null && OnAutoCompleteStart.gameObject.activeSelf) {
                    OnAutoCompleteStart.PlayGroup();
                }
                _currentTween.PlayGroup(_currentTweenTime, 1, AutoCompleteSpeed);
                StartCoroutine(WaitForAutoComplete(1));
            }
        }

        public void RevertTween() {
            if (!IsATweenPlaying() && _currentTween.gameObject.activeSelf) {
                _currentTween.PlayGroup(_currentTweenTime, 0, AutoCompleteSpeed);
                StartCoroutine(WaitForAutoComplete(0));
            }
        }

        /// <summary>
        /// Sets the time to the target up front, so CurrentTweenTime reports the destination while
        /// playback runs.
        /// </summary>
        private IEnumerator WaitForAutoComplete(float stopTime) {
            _currentTweenTime = stopTime;
            while (_currentTween.IsPlaying) {
                yield return null;
            }
            CheckReverse();
            if (OnAutoCompleteOver != null && OnAutoCompleteOver.gameObject.activeSelf) {
                OnAutoCompleteOver.PlayGroup();
            }

            // Exact equality, so only stop times passed as _startingTweenTime itself count as
            // returning; others raise _onCompleted.
            if (stopTime == _startingTweenTime) {
                _onBackToOriginalPosition.Invoke();
            }
            else {
                _onCompleted.Invoke();
            }
            // New begin events stay ignored until this delay ends and _isDragging is cleared.
            yield return new WaitForSeconds(DelayBeforeDraggingAgain);
            _isDragging = false;
        }

        /// <summary>
        /// The result is in fractions of this rect's size, so the same pointer motion moves the
        /// tween less on larger elements.
        /// </summary>
        private Vector2 GetCurrentNormalizedDifference(PointerEventData eventData) {
            Vector2 delta = eventData.delta;
            Vector2 currentNormalizedDifference = new Vector2(delta.x / _rectTransform.rect.width, delta.y / _rectTransform.rect.height);
            return currentNormalizedDifference;
        }

        /// <summary>
        /// Checks TweenToDrag specifically, whatever _currentTween refers to.
        /// </summary>
        private bool IsATweenPlaying() {
            return TweenToDrag.IsPlaying;
        }

    }
}
