/*
 * Keeps a planeswalker list view in step with the user's collection, an optional filter controller
 * and profile events. Setup subscribes RefreshList to filter changes and model rebuilds and
 * subscribes the selection handler to the dispatcher, then refreshes once; Destroy removes the
 * same listeners, so the two calls must be paired. RefreshList gathers the planeswalkers, filters
 * and sorts them and pushes them to the view, while a selection updates both the user profile and
 * the view.
 */
using System;
using System.Collections.Generic;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.View;
using UnityEngine;

namespace PRIDEREN.Controller
{
    public class PlaneswalkerSelectionController : MonoBehaviour
    {
        public Model.Planeswalker CurrentPlaneswalker { get; private set; }

        public PwDeckFilterController FilterController { get; set; }

        public IPlaneswalkerEventDispatcher EventDispatcher { get; set; }

        public UserProfileEventDispatcher UserProfileEventDisptacher { get; set; }

        public UGUIPlaneswalkerListView PlaneswalkerSelectionView { get; set; }

        /// <summary>
        /// Both dispatcher properties must be assigned before this runs, since only
        /// FilterController is checked for null.
        /// </summary>
        public void Setup()
        {
            if (FilterController != null)
            {
                FilterController.OnFilterChanged.AddListener(RefreshList);
            }

            EventDispatcher.OnSelectPlaneswalkerEvent.AddListener(OnSelectPlaneswalker);
            UserProfileEventDisptacher.AddListener(UserProfileEvents.RebuildModels, RefreshList);
            RefreshList();
        }

        public void Destroy()
        {
            if (FilterController != null)
            {
                FilterController.OnFilterChanged.RemoveListener(RefreshList);
            }

            EventDispatcher.OnSelectPlaneswalkerEvent.RemoveListener(OnSelectPlaneswalker);
            UserProfileEventDisptacher.RemoveListener(UserProfileEvents.RebuildModels, RefreshList);
        }

        private void RefreshList()
        {
            if (PlaneswalkerSelectionView == null)
            {
                return;
            }

            // Without a filter controller the collection toggle counts as off.
            bool showCollection = FilterController != null && FilterController.View.CollectionToggle.isOn;
            Collection userCollection = ApplicationContextProxy.UserProfile.Collection;

            // The toggle drives the first argument and its inverse drives the fourth, so exactly
            // one of the two is true.
            List<Planeswalker> planeswalkers = userCollection.GetPlaneswalkers(showCollection, false, false, !showCollection);

            // With a filter controller, the filter and its sorting rewrite the list in place
            // through ref; otherwise the list falls back to the local A to Z order.
            if (FilterController != null)
            {
                FilterController.GetCurrentFilter().Apply(ref planeswalkers);
                FilterController.ApplySorting(ref planeswalkers);
            }
            else
            {
                Sort(planeswalkers, SortingType.AZ);
            }

            if (planeswalkers.Count > 0)
            {
                // The current planeswalker comes from the profile rather than from the filtered
                // list, so it need not be one of the listed entries.
                CurrentPlaneswalker = ApplicationContextProxy.UserProfile.CurrentPlaneswalker;
            }
            else
            {
                CurrentPlaneswalker = null;
            }

            PlaneswalkerSelectionView.ShowPlaneswalkerList(planeswalkers);
        }

        private void OnSelectPlaneswalker(Planeswalker planeswalker)
        {
            CurrentPlaneswalker = planeswalker;
            ApplicationContextProxy.UserProfile.SetCurrentPlaneswalker(CurrentPlaneswalker);
            PlaneswalkerSelectionView.SetCurrentPlaneswalker(CurrentPlaneswalker);
        }

        private static void Sort(List<Planeswalker> planeswalkers, SortingType sortType)
        {
            if (planeswalkers == null)
            {
                return;
            }

            switch (sortType)
            {
                case SortingType.AZ:
                {
                    planeswalkers.Sort((x, y) =>
                    {
                        int ret = 0;
                        // Unlocked entries sort before locked ones, and names are compared only
                        // within the same lock state; for example, unlocked Zed comes before
                        // locked Ann.
                        if (x.Locked != y.Locked)
                        {
                            ret = x.Locked ? 1 : -1;
                        }

                        return ret == 0 ? String.Compare(x.LocalizedName, y.LocalizedName) : ret;
                    });
                    break;
                }

                case SortingType.ZA:
                {
                    planeswalkers.Sort((x, y) =>
                    {
                        int ret = 0;
                        if (x.Locked != y.Locked)
                        {
                            ret = x.Locked ? 1 : -1;
                        }

                        return ret == 0 ? String.Compare(y.LocalizedName, x.LocalizedName) : ret;
                    });
                    break;
                }
            }
        }

        private enum SortingType
        {
            AZ,
            ZA
        }
    }
}
