/*
 * Handles orientation, canvas sizing and input locking for the board screen's UI. In portrait,
 * views move by forcing tweens on PanningZone and waiting until its current tween stops playing;
 * in landscape these moves do nothing, and the screen always counts as neutral. Start hooks the
 * fullscreen blocker and locks input. OnOrientationChange records the aspect and then calls
 * UnlockInput, which re-enables panning only in portrait and only when the tutorial is not
 * blocking hand input.
 */
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Data.Config;
using PRIDEREN.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lorrorio.Tween;
using Lorrorio.UI;
using PRIDEREN.Events;
using PRIDEREN.View;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{

    public class CameraController : MonoBehaviour
    {
        /// <summary>
        /// Canvas height kept fixed by ScaleCanvas; the width scales with the screen's aspect
        /// ratio.
        /// </summary>
        private static readonly float _referenceHeight = 1136;

        private Aspect _aspect;
        private EventTrigger _fullscreenBlocker;
        private bool _inputIsLocked;

        #region Accessors

        public UIDragToControlTweenSwitch PanningZone { get; set; }

        public UGUIMiniCardHandView PlayerMiniHandView { get; set; }

        public IFullscreenEventDispatcher fullscreenDispatcher { get; set; }

        public UGUIZoneView LeftZoneView { get; set; }

        public UGUIZoneView RightZoneView { get; set; }

        public Canvas MainCanvas { get; set; }

        public Aspect Aspect { get { return _aspect; } }

        public EventTrigger FullscreenBlocker { get { return _fullscreenBlocker; } set { _fullscreenBlocker = value; } }

        public bool InputIsLocked { get { return _inputIsLocked; } }
        #endregion

        /// <summary>
        /// Every trigger entry on the blocker gets the same handler. Input stays locked from here
        /// until UnlockInput runs, for example through OnOrientationChange.
        /// </summary>
        void Start()
        {
            foreach (var entry in FullscreenBlocker.triggers)
            {
                entry.callback.AddListener(OnBlockerTrigger);
            }

            LockInput();
        }

        void OnDestroy()
        {
        }

        /// <summary>
        /// The player argument is not used: in portrait this always pans to the left-hand view, and
        /// in landscape it does nothing.
        /// </summary>
        public IEnumerator GoToPlayerHand(Player player)
        {
            if (_aspect == Aspect.Portrait)
            {
                yield return StartCoroutine(GoToLeftHand());
            }
        }

        /// <summary>
        /// Tapping the blocker dismisses the fullscreen view and pans back to neutral.
        /// </summary>
        void OnBlockerTrigger(BaseEventData eventData)
        {
            fullscreenDispatcher.OnDismissFullscreenEvent.Invoke();
            StartCoroutine(GoToNeutral());
        }

        public IEnumerator GoToNeutral()
        {
            // Nothing moves when already at neutral or when animations are globally disabled.
            if (IsAtNeutral() || Constants.kDisableAnimation)
                yield break;

            if (_aspect == Aspect.Portrait)
            {
                // The tween is read again after ForceToMiddle so the second wait covers the new pan.
                var tweenToMiddle = PanningZone.CurrentControl == null ? null : PanningZone.CurrentControl.CurrentTween;

                // Any pan already in progress must finish before ForceToMiddle starts a new one.
                while (tweenToMiddle != null && tweenToMiddle.IsPlaying)
                    yield return null;

                PanningZone.ForceToMiddle();

                tweenToMiddle = PanningZone.CurrentControl == null ? null : PanningZone.CurrentControl.CurrentTween;

                while (tweenToMiddle != null && tweenToMiddle.IsPlaying)
                    yield return null;
            }
        }

        /// <summary>
        /// In portrait, neutral means the panning zone has no active control.
        /// </summary>
        public bool IsAtNeutral()
        {
            if (_aspect == Aspect.Landscape)
                return true;

            return PanningZone.CurrentControl == null;
        }

        #region Input lock

        /// <summary>
        /// Deactivates every descendant of the panning zone, inactive ones included, while keeping
        /// the zone object itself active. It then disables the zone component and locks the mini
        /// hand; this happens in both orientations.
        /// </summary>
        public void LockInput()
        {
            _inputIsLocked = true;

            Transform[] allChildren = PanningZone.GetComponentsInChildren<Transform>(true);
            foreach (Transform child in allChildren)
            {
                if (child != PanningZone.transform)
                    child.gameObject.SetActive(false);
            }

            PanningZone.enabled = false;
            PlayerMiniHandView.Lock(true);
        }

        /// <summary>
        /// The locked flag is cleared first, even when the method returns early. When a tutorial
        /// popup blocks hand input, the flag reads unlocked while the panning zone and hand stay
        /// disabled. In landscape, nothing is re-enabled here.
        /// </summary>
        public void UnlockInput()
        {
            _inputIsLocked = false;

            if (ApplicationContextProxy.Encounter != null && ApplicationContextProxy.Encounter.CurrentTutorial != null
                && ApplicationContextProxy.Encounter.CurrentTutorial.ShowingPopup()
                && ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs != null
                && ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs.Contains(EncounterTutorialBlockInputData.Hand))
            {
                return;
            }

            if (_aspect == Aspect.Portrait)
            {
                Transform[] allChildren = PanningZone.GetComponentsInChildren<Transform>(true);
                foreach (Transform child in allChildren)
                {
                    if (child != PanningZone.transform)
                        child.gameObject.SetActive(true);
                }

                PanningZone.enabled = true;
                PlayerMiniHandView.Lock(false);
            }
        }

        #endregion

        /// <summary>
        /// Waits out any running pan, forces the inverse tween, then waits for that tween to
        /// finish.
        /// </summary>
        IEnumerator GoToLeftHand()
        {
            if (_aspect == Aspect.Portrait)
            {
                var tween = PanningZone.CurrentControl == null ? null : PanningZone.CurrentControl.CurrentTween;

                while (tween != null && tween.IsPlaying)
                    yield return null;

                PanningZone.ForceToInverseTween();

                tween = PanningZone.CurrentControl == null ? null : PanningZone.CurrentControl.CurrentTween;

                while (tween != null && tween.IsPlaying)
                    yield return null;
            }
        }

        /// <summary>
        /// Mirror of GoToLeftHand that forces the normal tween instead.
        /// </summary>
        IEnumerator GoToRightHand()
        {
            if (_aspect == Aspect.Portrait)
            {
                var tween = PanningZone.CurrentControl == null ? null : PanningZone.CurrentControl.CurrentTween;

                while (tween != null && tween.IsPlaying)
                    yield return null;

                PanningZone.ForceToNormalTween();

                tween = PanningZone.CurrentControl == null ? null : PanningZone.CurrentControl.CurrentTween;

                while (tween != null && tween.IsPlaying)
                    yield return null;
            }
        }

        /// <summary>
        /// Screen anchoring of the side zones changes only when switching to landscape: left is
        /// anchored with false and right with true.
        /// </summary>
        public void OnOrientationChange(bool landscape)
        {
            _aspect = landscape ? Aspect.Landscape : Aspect.Portrait;

            if (landscape)
            {
                LeftZoneView.AnchorToScreen(false);
                RightZoneView.AnchorToScreen(true);
            }
           
            UnlockInput();
        }
        /// <summary>
        /// Finds every AnchorToScreen in the scene and refreshes it.
        /// </summary>
        private void RefreshScreenAnchor()
        {
            List<AnchorToScreen> anchorsToScreen = FindObjectsOfType<AnchorToScreen>().ToList();
            foreach (AnchorToScreen anchorToScreen in anchorsToScreen)
            {
                anchorToScreen.Refresh();
            }
        }
        /// <summary>
        /// Keeps the canvas height at 1136 and widens it by the screen's aspect ratio: a 1080x1920
        /// screen gives about 639 x 1136, and a 1920x1080 screen about 2020 x 1136.
        /// </summary>
        public void ScaleCanvas()
        {
            float width = (float)Screen.width / (float)Screen.height;
            Vector2 newCanvasSize = new Vector2((_referenceHeight * width), _referenceHeight);

            RectTransform rectTransform = (RectTransform)MainCanvas.transform;
            rectTransform.sizeDelta = newCanvasSize;
        }
    }
}
