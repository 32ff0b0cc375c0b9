/*
 * Wraps a UISelectionList of planeswalkers. ShowPlaneswalkerList fills the list and caches each
 * item view, and selections from the list are raised again as OnPlaneswalkerSelected.
 * SetCurrentPlaneswalker records the current model and its item transform. Show uses that
 * transform to center a snap-scroll list through a coroutine run on the shared CoroutineHelper.
 * Update hides the list while a current planeswalker is set but nothing is selected, and shows it
 * again once a selection exists. Clicking an item button closes the whole view and reports the
 * current planeswalker.
 */
using System.Collections.Generic;
using Lorrorio.UI;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PRIDEREN.Model;
using PRIDEREN.Events;
using System.Collections;

namespace PRIDEREN.View
{
    public class UGUIPlaneswalkerListView : MonoBehaviour
    {
        #region properties
        [SerializeField]
        protected UISelectionList _selectionList;

        /// <summary>
        /// Transform of the item set by a list selection or by SetCurrentPlaneswalker.
        /// CenterOnCurrentPlaneswalker scrolls to it.
        /// </summary>
        protected Transform SelectedPlaneswalker;
        protected Planeswalker CurrentPlaneswalker;

        public SelectPlaneswalkerEvent OnPlaneswalkerSelected = new SelectPlaneswalkerEvent();
        #endregion properties

        /// <summary>
        /// Item views cached by ShowPlaneswalkerList and refreshed by UpdatePlaneswalkerInfos.
        /// </summary>
        readonly List<UGUIPlaneswalkerSelectionItemView> _views = new List<UGUIPlaneswalkerSelectionItemView>();

        private Coroutine _centerCoroutine;
        
        void Start()
        {
            _selectionList.OnItemSelected.AddListener(PlaneswalkerSelected);
        }

        void OnDestroy()
        {
            // Removes the listener added in Start, so the list no longer calls into a destroyed
            // view.
            _selectionList.OnItemSelected.RemoveListener(PlaneswalkerSelected);
        }

        protected virtual void Update()
        {
            if (_selectionList == null)
            {
                return;
            }

            // With a current planeswalker but no selected item, the current one is dropped and the
            // list hidden. The list comes back once an item is selected again.
            if(null != CurrentPlaneswalker && _selectionList.GetSelectedItem() == null)
            {
                CurrentPlaneswalker = null;
                _selectionList.gameObject.SetActive(false);
            }
            else if(!_selectionList.gameObject.activeSelf && _selectionList.GetSelectedItem() != null)
            {
                _selectionList.gameObject.SetActive(true);
            }
        }

        public virtual void ShowPlaneswalkerList(List<Planeswalker> planeswalkers)
        {
            // The cache is cleared before Replace, so it only ever holds views for the new items.
            _views.Clear();
                
            _selectionList.Replace(planeswalkers);

            var items = _selectionList.GetItems();
            foreach (var uiSelectionListItem in items)
            {
                UGUIPlaneswalkerSelectionItemView pwItem = uiSelectionListItem.GetComponent<UGUIPlaneswalkerSelectionItemView>();
                _views.Add(pwItem);
                var pwItemButton = pwItem.TriggerButton;
                
                if (pwItemButton != null)
                {
                    // Each trigger button needs an EventTrigger component. The button is disabled
                    // from the start to the end of a drag, so scrolling over it is not taken as a
                    // click.
                    var trigger = pwItemButton.GetComponent<EventTrigger>();
                    var onBeginDragEntry = new EventTrigger.Entry {eventID = EventTriggerType.BeginDrag};
                    onBeginDragEntry.callback.AddListener((eventData) => { pwItemButton.enabled = false; });
                    trigger.triggers.Add(onBeginDragEntry);

                    var onEndDragEntry = new EventTrigger.Entry {eventID = EventTriggerType.EndDrag};
                    onEndDragEntry.callback.AddListener((eventData) => { pwItemButton.enabled = true; });
                    trigger.triggers.Add(onEndDragEntry);
                    // A click closes the view and reports CurrentPlaneswalker, not the clicked
                    // item's model.
                    pwItemButton.onClick.AddListener(HidePlaneswalkerList);
                }
            }
        }

        public void ClearPlaneswalkerList()
        {
            _views.Clear();
            _selectionList.Replace(new List<Planeswalker>());
        }

        public void HidePlaneswalkerList()
        {
            gameObject.SetActive(false);
            // Listeners get null if no current planeswalker was set.
            OnPlaneswalkerSelected.Invoke(CurrentPlaneswalker);
        }

        protected void PlaneswalkerSelected(object data)
        {
            SelectedPlaneswalker = _selectionList.GetSelectedItem();
            // Data that is not a Planeswalker becomes null, and listeners get null.
            // CurrentPlaneswalker is not changed by a selection.
            var planewalker = data as Planeswalker;
            
            OnPlaneswalkerSelected.Invoke(planewalker);
        }
        
        public void Show()
        {
            // The coroutine runs on the CoroutineHelper instance rather than on this object, so
            // deactivating this view does not stop it. Hide does.
            _centerCoroutine = CoroutineHelper.Instance.StartCoroutine(CenterOnCurrentPlaneswalker());
        }

        public void Hide()
        {
            if (_centerCoroutine != null)
            {
                CoroutineHelper.Instance.StopCoroutine(_centerCoroutine);
                _centerCoroutine = null;
            }
        }

        public IEnumerator CenterOnCurrentPlaneswalker()
        {
            // If the list is inactive, the coroutine ends at once without centering.
            if(_selectionList.gameObject.activeInHierarchy)
            {
                // Waits frame by frame until the snap list reports it is active. If the list has
                // no UISnapScrollList, the wait ends immediately and no centering happens.
                while (_selectionList != null && _selectionList.GetComponent<Lorrorio.UI.UISnapScrollList>() != null && !_selectionList.GetComponent<Lorrorio.UI.UISnapScrollList>().IsActive())
                {
                    yield return null;
                }

                if (  _selectionList != null 
                    && _selectionList.GetComponent<Lorrorio.UI.UISnapScrollList>() != null)
                {
                    // SelectedPlaneswalker becomes null here if it is not a RectTransform.
                    _selectionList.GetComponent<Lorrorio.UI.UISnapScrollList>().CenterOnElement(SelectedPlaneswalker as RectTransform);
                }
            }
        }
        
        public virtual void SetCurrentPlaneswalker(Planeswalker planeswalker)
        {
            // A planeswalker that is not in the list leaves the previous SelectedPlaneswalker in
            // place, but it still becomes CurrentPlaneswalker.
            if (_selectionList.GetItem(planeswalker) != null)
            {
                SelectedPlaneswalker = _selectionList.GetItem(planeswalker).transform;
            }

            CurrentPlaneswalker = planeswalker;
        }

        public Planeswalker GetCurrentPlaneswalker()
        {
            return CurrentPlaneswalker;
        }

        public virtual void UpdatePlaneswalkerInfos()
        {
            for (int i = 0; i < _views.Count; i++)
            {
                // Unity's null check also skips item views that have been destroyed.
                if (_views[i] != null)
                {
                    _views[i].RefreshData();
                }
            }
        }
    }
}
