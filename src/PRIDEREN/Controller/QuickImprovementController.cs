/*
 * Drives a quick-improvement view for deck building: Start hides the view, and both the cancel
 * path and the close-and-edit path end in Close. The view and event dispatcher are plain
 * properties, so they must be set before Start runs, because Start calls Hide on the view without
 * a null check.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Events;
using PRIDEREN.Service;
using Lorrorio.Core;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
    public class QuickImprovementController : MonoBehaviour
    {
        public UGUIDeckBuildingQuickImprovementView QuickImprovementView { get; set; }
        public DeckBuildingEventDispatcher EventDispatcher { get; set; }

        private List<CollectionCard> _deck;

        /* Events handlers */ //--------------------------------------------------------------

        public void Start()
        {
            QuickImprovementView.Hide();
        }

        public void OnDestroy()
        {
        }

        /* View delegates */ //--------------------------------------------------------------

        private void OnQuickEditDeck()
        {
        }

        private void OnValidateReplace(CollectionCard cardReplaced, CollectionCard cardAdded)
        {
            if (cardReplaced != null && cardAdded != null)
            {
            }

        }

        private void OnCancel()
        {
            // Cancel only closes the view; it follows the same path as CloseAndEdit.
            Close();
        }

        /* Private methods */ //--------------------------------------------------------------

        private void CloseAndEdit()
        {
            Close();
        }

        private void Close()
        {
        }

    }
}
