/*
 * Runs a paged carousel of activity-log child widgets laid out under _list, whose parent carries a
 * UISnapScrollList and a ScrollRect. Children are appended with AddChild. RefreshCount then sets
 * up the paging dots and the single-child mode. Update advances the selection every
 * _delayBetweenCycle seconds unless the user is dragging, a selection is running, the view is
 * paused or there is only one child. Every selection goes through the DoSelect coroutine, which
 * fades pages out, snaps to the target, lets the subclass update its buttons through RefreshData,
 * fades in, and then rotates sibling order with Rebalance so the carousel can wrap. Dragging
 * aborts any running selection, and the drag end selects whichever page the snap list settled
 * nearest to.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.UI;
using UnityEngine;

namespace PRIDEREN.View
{
    public abstract class ActivityLogWidgetMultipleViewBase : ActivityLogWidgetViewBase
    {
        [SerializeField]
        protected RectTransform _list;

        [SerializeField]
        private float _delayBetweenCycle = 2.0f;
        [SerializeField]
        private float _fadeInDelay = 0.5f;

        [SerializeField]
        private PagingDotsView _pagingDotView;

        [SerializeField]
        private GameObject _blocker;

        private UISnapScrollList _snapScrollList;
        /// <summary>
        /// Kept in the order the children were added; _currentChildIndex and the paging dots index
        /// into this list, not into the sibling order under _list.
        /// </summary>
        private List<ActivityLogWidgetViewBase> _children = new List<ActivityLogWidgetViewBase>();
        protected int _currentChildIndex;
        private float _timeSinceLastCycle;
        /// <summary>
        /// Set while a DoSelect coroutine runs; it blocks a second DoSelect from starting and stops
        /// Update from counting toward the next cycle.
        /// </summary>
        private bool _selecting;
        private bool _paused;
        private bool _hasUniqueChild;

        public bool paused { get { return _paused; } set { _paused = value; } }

        private void Start()
        {
            // Cached here because Update, OnEndDrag and DoSelect all read it; the first selection
            // plays the fade-out just as an automatic cycle does.
            _snapScrollList = _list.parent.GetComponent<UISnapScrollList>();

            StartCoroutine(DoSelect(0, skipCycleOut: false));
        }

        public void AddChild(ActivityLogWidgetViewBase child)
        {
            _children.Add(child);
            child.transform.SetParent(_list, false);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            foreach (ActivityLogWidgetViewBase widget in _children)
            {
                widget.LoadContent();
            }
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            foreach (ActivityLogWidgetViewBase widget in _children)
            {
                widget.UnloadContent();
            }
        }

        public void RefreshCount()
        {
            if (_pagingDotView != null)
            {
                // Dots appear only with two or more pages, and the count comes from _list's
                // transform children rather than from _children.
                _pagingDotView.gameObject.SetActive(_list.childCount > 1);
                _pagingDotView.InitPageCount(_list.childCount);
            }

            _hasUniqueChild = _list.childCount == 1;

            if (_blocker != null)
            {
                _blocker.SetActive(_hasUniqueChild);
            }

            // With one page there is nothing to cycle: the blocker covers it, the ScrollRect is
            // disabled below so it cannot be dragged, and Update skips cycling. RefreshData is
            // also called directly, because DoSelect returns at once if another selection is
            // already running.
            if (_hasUniqueChild)
            {
                StartCoroutine(DoSelect(0, skipCycleOut: true));
                RefreshData(_children[0]);
            }
            _list.parent.GetComponent<UnityEngine.UI.ScrollRect>().enabled = !_hasUniqueChild;
        }

        private void Update()
        {
            //update if no interaction with prompt and no other selection runnning
            if (!_snapScrollList.IsDragging && !_selecting && !_paused && !_hasUniqueChild)
            {
                _timeSinceLastCycle += Time.deltaTime;
                // The timer is not reset here; it returns to zero at the end of DoSelect, and
                // _selecting keeps this branch from starting more coroutines in the meantime.
                if (_timeSinceLastCycle >= _delayBetweenCycle)
                {
                    StartCoroutine(DoSelect(_currentChildIndex + 1, skipCycleOut: false));
                }
            }
        }

        public void OnBeginDrag(UnityEngine.EventSystems.BaseEventData eventData)
        {
            // StopAllCoroutines ends any DoSelect before it reaches its last line, so _selecting
            // is cleared by hand; otherwise Update and every later DoSelect would stay blocked.
            _selecting = false;
            StopAllCoroutines();

            if (!_hasUniqueChild)
            {
                FadeOut();
                for (int i = 0; i < _children.Count; i++)
                {
                    _children[i].FadeOut();
                }
            }
        }

        public void OnEndDrag(UnityEngine.EventSystems.BaseEventData eventData)
        {
            Transform element;
            // Only the child whose transform is the nearest element is selected, and it skips the
            // fade-out because OnBeginDrag already faded the pages out.
            _snapScrollList.GetNearestElement(out element);

            for (int i = 0; i < _children.Count; i++)
            {
                if (element == _children[i].transform)
                {
                    StartCoroutine(DoSelect(i, skipCycleOut: true));
                }
            }
        }

        private IEnumerator DoSelect(int index, bool skipCycleOut = false)
        {
            // Only one selection may run at a time; a request made while one is running is
            // dropped, not queued.
            if(_selecting)
            {
                yield break;
            }
            _selecting = true;
            // Out-of-range indexes wrap: with 5 children, 5 becomes 0 and -1 becomes 4, which is
            // how SelectNext and SelectPrevious loop.
            if (index >= _children.Count)
            {
                index = 0;
            }
            else if (index < 0)
            {
                index = _children.Count - 1;
            }

            //check if element still  exist
            while (_children[index] == null)
            {
                // Destroyed widgets compare equal to null under Unity's object rules. They are
                // dropped from the list, the index is moved down when it lay before the current
                // page, and it is then wrapped again.
                _children.RemoveAt(index);
                if (index < _currentChildIndex)
                {
                    index--;
                }
                if (index >= _children.Count)
                {
                    index = 0;
                }
                else if (index < 0)
                {
                    index = _children.Count - 1;
                }
            }

            ActivityLogWidgetViewBase view = _children[index];
            UISnapableComponent snapable = view.GetComponent<UISnapableComponent>();

            if (!skipCycleOut)
            {
                //cycle out current view
                for (int i = 0; i < _children.Count; i++)
                {
                    _children[i].FadeOut();
                }
                // Waits for this view's own fade-out tween to finish before snapping, so the jump
                // happens while the pages are hidden.
                yield return StartCoroutine(_fadeOutTween.PlayAndWait());
            }

            //snap to current view
            snapable.CenterViewOnElement();

            //wait a bit to let it set
            yield return new WaitForSeconds(_fadeInDelay);

            RefreshData(view);

            _currentChildIndex = index;

            //cycle in only when not a unique widget
            if (!_hasUniqueChild)
            {
                for (int i = 0; i < _children.Count; i++)
                {
                    _children[i].FadeIn();
                }
                _fadeInTween.PlayGroup();
            }

            // Rebalance reorders siblings, so it waits until the snap animation has settled.
            while (_snapScrollList.IsSnapping)
            {
                yield return null;
            }

            Rebalance();

            // The cycle timer restarts only once the whole selection has finished.
            _timeSinceLastCycle = 0;

            //update paging dot
            if (_pagingDotView != null)
            {
                _pagingDotView.SelectPage(_currentChildIndex);
            }
            _selecting = false;
        }

        protected abstract void RefreshData(ActivityLogWidgetViewBase selectedChild);

        public void SelectNext()
        {
            StartCoroutine(DoSelect(_currentChildIndex + 1));
        }

        public void SelectPrevious()
        {
            StartCoroutine(DoSelect(_currentChildIndex - 1));
        }

        /// <summary>
        /// Moves the current child to the middle sibling slot by rotating _list's children, so
        /// pages sit on both sides and the carousel appears endless. The target slot is Count / 2
        /// for odd counts and Count / 2 - 1 for even counts: 5 children give slot 2, and 4 give
        /// slot 1. If the child sits at slot 4 with target 2, the first sibling is moved to the end
        /// twice.
        /// </summary>
        public void Rebalance()
        {
            //current index
            int currentIndex = _children.Count / 2 - (_children.Count % 2 == 0 ? 1 : 0);
            ActivityLogWidgetViewBase child = _children[_currentChildIndex];
            int siblingIndex = child.transform.GetSiblingIndex();

            while (siblingIndex != currentIndex)
            {
                if (siblingIndex > currentIndex)
                {
                    _list.GetChild(0).SetAsLastSibling();
                }
                else if (siblingIndex < currentIndex)
                {
                    _list.GetChild(_list.childCount - 1).SetAsFirstSibling();
                }
                siblingIndex = child.transform.GetSiblingIndex();
            }

            // Layout is rebuilt first so the reordered children have their new positions before
            // the list recenters on the child without animation.
            Canvas.ForceUpdateCanvases();
            _snapScrollList.CenterOnElementInstant(child.transform as RectTransform);
        }
    }
}
