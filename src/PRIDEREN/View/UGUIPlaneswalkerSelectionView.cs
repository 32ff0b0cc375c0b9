/*
 * Lists planeswalkers through the inherited selection list and keeps the item views it builds so
 * their data can be refreshed later. ShowPlaneswalkerList replaces the list contents, gathers each
 * item's UGUIPlaneswalkerSelectionItemView into _views and wires each item's trigger button to
 * select that item's data. UpdatePlaneswalkerInfos then refreshes every stored view. Selection
 * events go to PlaneswalkerSelected, which is subscribed in Start and removed in OnDestroy.
 */
using Lorrorio.Localization;
using Lorrorio.UI;
using PRIDEREN.Model;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIPlaneswalkerSelectionView : UGUIPlaneswalkerListView
    {
        [SerializeField]
        private CanvasGroup _canvas;
 
        /// <summary>
        /// Rebuilt on every ShowPlaneswalkerList call; CurrentViewCount reports its size.
        /// </summary>
        private readonly List<UGUIPlaneswalkerSelectionItemView> _views = new List<UGUIPlaneswalkerSelectionItemView>();

        public int CurrentViewCount { get { return _views.Count; } }

        private void Start()
        {
            
             _selectionList.OnItemSelected.AddListener(PlaneswalkerSelected);
        }

  
       private void OnDestroy()
       {
           _selectionList.OnItemSelected.RemoveListener(PlaneswalkerSelected);
       }

        /// <summary>
        /// The empty override means the base class's Update body does not run for this view.
        /// </summary>
        protected override void Update()
        {
            
        }

        /// <summary>
        /// Clearing both flags stops the group from being clicked and lets raycasts pass through to
        /// whatever lies behind it.
        /// </summary>
        public void EnableInputs(bool isEnabled)
        {
            _canvas.interactable = isEnabled;
            _canvas.blocksRaycasts = isEnabled;
        }

        public override void ShowPlaneswalkerList(List<Planeswalker> planeswalkers)
        {
            // Cleared before Replace so no view from a previous list stays in _views.
            _views.Clear();
            _selectionList.Replace(planeswalkers);
            List<UISelectionListItem> items = _selectionList.GetItems();

            foreach(UISelectionListItem item in items)
            {
                UGUIPlaneswalkerSelectionItemView itemView = item.GetComponent<UGUIPlaneswalkerSelectionItemView>();

                itemView.IncludeEmptyDecks = true;
                
                _views.Add(itemView);

                if(itemView.TriggerButton != null)
                {
                    AddListener(itemView.TriggerButton, item.data);
                }
            }
        }

        void AddListener(Button button, object data)
        {
            // Existing listeners are removed first, so showing the list again does not stack
            // several select handlers on one button.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                _selectionList.SelectItem(data);
            });
        }


        public override void UpdatePlaneswalkerInfos()
        {
            for(int i = 0; i < _views.Count; ++i)
            {
                if(_views[i] != null)
                {
                    UGUIPlaneswalkerSelectionItemView view = _views[i].GetComponent<UGUIPlaneswalkerSelectionItemView>();
                    view.RefreshData();
                }
            }
        }
    }
}
