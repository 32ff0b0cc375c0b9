/*
 * Runs one step of an encounter tutorial as a coroutine. It may first run a start action that
 * forces the panning hand view, then shows a popup from the scene's TutorialPopupFactory, may lock
 * camera input, and waits for the dismissal that the data chooses. CompleteCurrentPopup and
 * CompleteEvent tear the step down, advance the encounter's TutorialIndex, and can chain straight
 * into a Timer-triggered CurrentTutorial. The waiting loop and the completion coroutine share the
 * _completedPopupSequence flag, and every coroutine runs on CoroutineHelper.Instance.
 */
using UnityEngine;
using System.Collections;
using Lorrorio.Core;
using PRIDEREN.Data;
using System;
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Service;
using Lorrorio.UI;
using PRIDEREN.View;
using PRIDEREN.Context;
using Opencoding.Console;

namespace PRIDEREN.Model
{
    public class EncounterTutorialEvent
    {
        private Encounter _encounter;
        public Encounter Encounter
        {
            get { return _encounter; }
            set { _encounter = value; }
        }
        private EncounterTutorialEventData _data;
        public EncounterTutorialEventData Data { get { return _data; } }
        /// <summary>
        /// Holds the created popup; CreateTutorialPopup builds one only while this is null, and
        /// CompleteEvent destroys it.
        /// </summary>
        private GameObject _popup;
        private int _counter;
        public int Counter
        {
            get { return _counter; }
            set { _counter = value; }
        }
        /// <summary>
        /// Set true by CompleteCurrentPopup, or at once for popups that need no dismissal; the
        /// Approval and Delay branches of CreateTutorialPopup poll it every frame.
        /// </summary>
        private bool _completedPopupSequence = false;

        /// <summary>
        /// Whether camera input was already locked before this popup, so CompleteEvent does not
        /// undo a lock it did not make.
        /// </summary>
        private bool _inputPreviouslyLocked = false;
        private bool _hasShownPopup = false;
        public bool ShownPopup
        {
            get { return _hasShownPopup; }
            set { _hasShownPopup = value; }
        }

        public EncounterTutorialEvent(EncounterTutorialEventData data)
        {
            _data = data;
        }

        public static EncounterTutorialEvent Create(EncounterTutorialEventData data)
        {
            return new EncounterTutorialEvent(data);
        }

		/// <summary>
		/// Sends the sub-step only for tutorial encounters that have a plane, and only when both
		/// the encounter and this event name a tracker.
		/// </summary>
		void TrackTutorialSubStepEvent()
		{
			if(Encounter != null && Encounter.IsTutorial && Encounter.Plane != null 
				&& !String.IsNullOrEmpty(Encounter.MixpanelTracker) && !String.IsNullOrEmpty(_data.MixpanelTracker))
			{
				MixpanelManager.Instance.TrackTutorialSubStep(Encounter.MixpanelTracker, _data.MixpanelTracker);
			}
		}
        public IEnumerator CreateTutorialPopup()
        {
            // Instant popups are never shown: the step completes at once, including its completion
            // action and any chaining.
            if (_data.DismissType == EncounterTutorialPopupDismissType.Instant)
            {
                yield return CoroutineHelper.Instance.StartCoroutine(CompleteCurrentPopup());
                yield break;
            }

            // The start action runs to completion before the popup appears; it is only waited on
            // when Prime returns true.
            CoreTask resultTask = CoreTask.Wrap(ExecuteAction(_data.ActionOnStart));
            if( resultTask.Prime() )
            {
                yield return CoroutineHelper.Instance.StartCoroutine( resultTask );
            }

            _hasShownPopup = true;

            // The popup, input lock and hand scroll below only happen when no popup existed on
            // entry.
            if (_popup == null)
            {
                TutorialPopupFactory _popupFactory = UnityEngine.Object.FindObjectOfType<TutorialPopupFactory>();
                if (_popupFactory != null)
                {
                    _popup = _popupFactory.CreateTutorialPopup(_data.PopupTypeIndex);
                }

                if (_popup != null)
                {
                    TrackTutorialSubStepEvent();

                    if (TutorialController.Instance != null)
                        TutorialController.Instance.IsShowingPopup = true;

                    if (_data.BlockInputs != null)
                    {
                        if (_data.BlockInputs.Contains(EncounterTutorialBlockInputData.Hand))
                        {
                            CameraController cameraController = UnityEngine.Object.FindObjectOfType<CameraController>();
                            // Remember the lock state so CompleteEvent can leave an earlier lock
                            // in place.
                            _inputPreviouslyLocked = cameraController.InputIsLocked;
                            if (!_inputPreviouslyLocked)
                            {
                                cameraController.LockInput();
                            }
                        }
                    }

                    UGUITutorialPopupGenericView popupView = _popup.GetComponentInChildren<UGUITutorialPopupGenericView>();
                    if (popupView != null)
                    {
                        // Title and text use the encounter's localized parameters, so _encounter
                        // must be set before this coroutine runs.
                        popupView.SetTitle(_data.Title, _encounter.Data.LocalizedParams);
                        popupView.SetText(_data.Text, _encounter.Data.LocalizedParams);

                        UGUITutorialPointToSupportView pointToSupportView = popupView as UGUITutorialPointToSupportView;
                        if (pointToSupportView != null)
                        {
                            pointToSupportView.SetCardId(_data.CardToPoint);
                        }
                    }

                    // Approval: the view's Completed event starts OnApproval, and its completion
                    // sets the flag this loop waits on.
                    if (_data.DismissType == EncounterTutorialPopupDismissType.Approval && popupView != null)
                    {
                        _completedPopupSequence = false;
                        popupView.HasApprovalPopup = true;
                        popupView.Completed.AddListener(OnApprovalClicked);
                        
                        while (!_completedPopupSequence)
                            yield return null;
                    }
                    else if (_data.DismissType == EncounterTutorialPopupDismissType.Delay)
                    {
                        _completedPopupSequence = false;
                        // Delay: after CoroutineUtility.WaitForUserInput returns with
                        // DismissDelay, completion is started separately. The loop then waits for
                        // the flag, which is set only after any chained tutorial has finished.
                        yield return CoroutineHelper.Instance.StartCoroutine(CoroutineUtility.WaitForUserInput(0, (float)_data.DismissDelay));

                        CoroutineHelper.Instance.StartCoroutine(CompleteCurrentPopup());

                        while (!_completedPopupSequence)
                            yield return null;
                    }
                    else
                    {
                        // Other dismiss types leave the popup on screen until something calls
                        // CompleteEvent or CompleteCurrentPopup.
                        _completedPopupSequence = true;
                    }
                }

				if (_data.ScrollPlayerHandToTop)
				{
					var playerHandScrollRect = GameContext.Instance.GetLeftCardHandView().GetComponent<UnityEngine.UI.ScrollRect>();
					if (playerHandScrollRect != null) {
						// A vertical normalized position of 1 puts a Unity ScrollRect at its top.
						playerHandScrollRect.verticalNormalizedPosition = 1;
					}
				}
            }
        }

        /// <summary>
        /// An event listener cannot yield, so the completion coroutine is started on the shared
        /// helper.
        /// </summary>
        private void OnApprovalClicked()
        {
            CoroutineHelper.Instance.StartCoroutine(OnApproval());
        }

        private IEnumerator OnApproval()
        {
            yield return CoroutineHelper.Instance.StartCoroutine(CompleteCurrentPopup());
            
            // When this step was triggered by opening planeswalker info and DismissMoreInfo is
            // set, the fullscreen planeswalker view is hidden after completion.
            if (_data.DismissMoreInfo && _data.DismissTriggerType == EncounterTutorialEventType.OnPlaneswalkerInfoClicked)
            {
                UGUIPlaneswalkerFullscreenView fullscreenWalkerView = UnityEngine.Object.FindObjectOfType<UGUIPlaneswalkerFullscreenView>();
                if (fullscreenWalkerView != null)
                {
                    fullscreenWalkerView.Hide();
                }
            }
        }

        /// <summary>
        /// Sets _completedPopupSequence only at the very end, after the completion action and any
        /// chained popup have run.
        /// </summary>
        public IEnumerator CompleteCurrentPopup()
        {
            CompleteEvent();

            CoreTask resultTask = CoreTask.Wrap(ExecuteAction(_data.ActionOnComplete));
            if (resultTask.Prime())
            {
                yield return CoroutineHelper.Instance.StartCoroutine(resultTask);
            }

            // CurrentTutorial is read after CompleteEvent has advanced TutorialIndex. Only a
            // Timer-triggered one is started here, and its whole popup sequence is awaited.
            if (_encounter.CurrentTutorial != null && _data.StartNextAfterDismiss && _encounter.CurrentTutorial.Data != null
                && _encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.Timer)
            {
                yield return CoroutineHelper.Instance.StartCoroutine(_encounter.CurrentTutorial.CreateTutorialPopup());
            }

            _completedPopupSequence = true;
            yield break;
        }

        /// <summary>
        /// Each call advances TutorialIndex by one, even when no popup exists.
        /// </summary>
        public void CompleteEvent()
        {
            if (_popup != null)
            {
                UnityEngine.Object.Destroy(_popup);
            }

            _encounter.TutorialIndex++;


            if (TutorialController.Instance != null)
                TutorialController.Instance.IsShowingPopup = false;

            if (_data.BlockInputs != null)
            {
                if (_data.BlockInputs.Contains(EncounterTutorialBlockInputData.Hand))
                {
                    CameraController cameraController = UnityEngine.Object.FindObjectOfType<CameraController>();
                    // Unlocks unless input was locked before the popup and is still locked. For
                    // example, if input was unlocked before, the condition is true and input is
                    // released.
                    if (!_inputPreviouslyLocked || !cameraController.InputIsLocked)
                    {
                        cameraController.UnlockInput();
                    }
                }
            }
        }

        public bool ShowingPopup()
        {
            return _popup != null;
        }

        /// <summary>
        /// Only the four hand actions do anything; any other action ends without yielding.
        /// </summary>
        public static IEnumerator ExecuteAction(EncounterTutorialActionType eActionType)
        {
            switch (eActionType)
            {
                case EncounterTutorialActionType.ShowHandPlayer:
                case EncounterTutorialActionType.ShowHandOpponent:
                case EncounterTutorialActionType.HideHand:
                case EncounterTutorialActionType.ShowGraveyardPlayer:
                    UIDragToControlTweenSwitch pDrag = null;
                    pDrag = GameContext.Instance.GetPanningZone();
                                    if( pDrag != null )
                    {                    
                        UIDragToControlTween pControl = pDrag.DragToControlTween;
                        if( pControl != null )
                        {                       
                            // The drag component is enabled only for the forced move and is
                            // restored to its previous state after the wait below.
                            bool bPrevEnabled = pDrag.enabled;
                            pControl.gameObject.SetActive(true);
                            pDrag.enabled = true;
                            if(eActionType == EncounterTutorialActionType.ShowHandPlayer)
                            {
                                pDrag.ForceToInverseTween();                         
                            }
                            else if (eActionType == EncounterTutorialActionType.ShowHandOpponent)
                            {
                                pDrag.ForceToNormalTween();     
                            }
                            else if (eActionType == EncounterTutorialActionType.HideHand)
                            {
                                pDrag.ForceToMiddle();   
                            }
                            else if (eActionType == EncounterTutorialActionType.ShowGraveyardPlayer)
                            {
                                // Waits one frame after moving the hand before showing the
                                // graveyard tab.
                                pDrag.ForceToInverseTween();   
                                yield return null;
                                // Display the tab
                                GameController.Instance.GetHumanPlayer().CardController.CardHandView.SetVisibleTab(LocationType.Graveyard, false);
                                    
                            }

                            //Wait for the drag to have happened at least once.
                            yield return new WaitForSeconds(0.3f);
                            pDrag.enabled = bPrevEnabled;                    
                        }
                    }

                    break;
            }
        }
    }
}
