/*
 * Shows the loop-prevention turn timer as a shrinking bar that fades in only once the remaining
 * turn time reaches a configured threshold, with a paused marker while the countdown is not
 * running. OnEnable resets the widgets, reads the threshold and may start a coroutine that freezes
 * time and shows a one-off tutorial with the countdown held, half a second past the threshold.
 * Update reads the same system through GameController each frame, and when a running countdown is
 * over it plays the end sound and stops it. Both paths do nothing inside tutorial encounters.
 */
using System.Collections;
using PRIDEREN.Controller;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.LoopPrevention;
using PRIDEREN;
using PRIDEREN.Utilities;

namespace PRIDEREN.View
{
    public class LoopPreventionSystemView : MonoBehaviour
    {
        //========================================================
        //		Constants
        //========================================================
        private const string LoopPreventionMaxTimeToEnableViewKey = "loop_prevention_max_time_to_enable_view";

        //========================================================
        //		System members
        //========================================================
        #region System members
        [Header("UI")]
        [SerializeField]
        private RectTransform m_pRemainingTime;
        [SerializeField]
        private GameObject m_pPaused;
        [SerializeField]
        private CanvasGroup m_pCanvasGroup;

        /// <summary>
        /// Remaining-time threshold in seconds, read from configuration in OnEnable with 0 passed
        /// as the default.
        /// </summary>
        private float m_fMaxTimeToEnableView;

        [SerializeField]
        private float m_fMaxRemainingTimeWidth = 200f;

        [Header("Animation")]
        [SerializeField]
        private float m_fMaxFadeSpeed = 2f;
        #endregion System members

        //========================================================
        //		MonoBehaviour Methods
        //========================================================
        #region MonoBehaviour Methods
        protected virtual void OnEnable()
        {
            m_pRemainingTime.gameObject.SetActive(true);
            m_pCanvasGroup.alpha = 0f;
            m_pPaused.gameObject.SetActive(false);
            m_fMaxTimeToEnableView = GameUtility.GetConfigurationValueFloat(LoopPreventionMaxTimeToEnableViewKey, 0);

            if (CanShowLoopPreventionTutorial())
            {
                StartCoroutine(LoopPreventionTutorialUpdate());
            }
        }

        protected virtual void Update()
        {
            if (ApplicationContextProxy.Encounter.IsTutorial)
                return;

            LoopPreventionSystem pLoopPreventionSystem = GetLoopPreventionSystem();
            if (pLoopPreventionSystem != null)
            {
                float lfRemainingTime = pLoopPreventionSystem.GetRemainingTurnTime();

                // Above the threshold the bar is kept at full width, so it starts shrinking from
                // full once shown, and the view fades out.
                if (lfRemainingTime > m_fMaxTimeToEnableView)
                {
                    m_pRemainingTime.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_fMaxRemainingTimeWidth);

                    m_pCanvasGroup.alpha = Mathf.MoveTowards(m_pCanvasGroup.alpha, Mathf.Epsilon, Time.unscaledDeltaTime * m_fMaxFadeSpeed);
                    return;
                }

                bool lbIsCountdownRunning = pLoopPreventionSystem.IsCountdownRunning();
                m_pPaused.gameObject.SetActive(!lbIsCountdownRunning);

                // The factor goes from 0 at the threshold to 1 at zero time. With a threshold of
                // 10 and 2.5 seconds left it is 0.75, giving a width of about 50 from the default
                // 200. A threshold of 0 makes InverseLerp return 0, keeping the bar full.
                float lfTimeAbsoluteFactor = Mathf.InverseLerp(m_fMaxTimeToEnableView, 0f, lfRemainingTime);
                float lfWidthToSet = Mathf.Lerp(m_fMaxRemainingTimeWidth, Mathf.Epsilon, lfTimeAbsoluteFactor);
                m_pRemainingTime.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lfWidthToSet);

                // Fades use unscaled time, so they keep moving while the tutorial has timeScale at
                // 0. At or below zero time the view fades back out.
                if (lfRemainingTime > 0f)
                {
                    m_pCanvasGroup.alpha = Mathf.MoveTowards(m_pCanvasGroup.alpha, 1f, Time.unscaledDeltaTime * m_fMaxFadeSpeed);
                }
                else
                {
                    m_pCanvasGroup.alpha = Mathf.MoveTowards(m_pCanvasGroup.alpha, Mathf.Epsilon, Time.unscaledDeltaTime * m_fMaxFadeSpeed);
                }

                // This needs a running countdown, so a held or already stopped countdown never
                // triggers the end sound.
                if (lbIsCountdownRunning && pLoopPreventionSystem.IsCountdownOver())
                {
                    Lorrorio.Core.SingletonBehaviour<GameSFXFactory>.Instance.PlayEndCountdown();
                    pLoopPreventionSystem.StopCountdown("Countdown Over");
                    Debug.Log("Countdown Over");
                }
            }
        }

        /// <summary>
        /// Polls every frame while the component is enabled. Its trigger point is half a second
        /// below the view threshold, for example 9.5 for a threshold of 10.
        /// </summary>
        private IEnumerator LoopPreventionTutorialUpdate()
        {
            while (enabled)
            {
                LoopPreventionSystem pLoopPreventionSystem = GetLoopPreventionSystem();

                if (pLoopPreventionSystem != null)
                {
                    float fMaxTimeToEnableView = m_fMaxTimeToEnableView - 0.5f;
                    float fRemainingTime = pLoopPreventionSystem.GetRemainingTurnTime();

                    if (fRemainingTime <= fMaxTimeToEnableView)
                    {
                        // Freezes scaled time and hides particles for the tutorial. Both are
                        // restored below even when the tutorial task is not valid or fails to
                        // prime.
                        Time.timeScale = 0.0f;
                        GameController.Instance.SetParticleVisibility(false);

                        Lorrorio.Core.CoreTask pShowTutorialTask = Lorrorio.Core.CoreTask.Wrap(GameController.Instance.TutorialController.ShowLoopPreventionSystemTutorial());
                        if (pShowTutorialTask.IsValid() && pShowTutorialTask.Prime())
                        {
                            // The countdown is held under the same reason string that
                            // StartCountdown later uses, so the turn timer is stopped for as long
                            // as the tutorial task runs.
                            pLoopPreventionSystem.StopCountdown("LoopPreventionLock");
                            yield return StartCoroutine(pShowTutorialTask);
                            pLoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
                        }
                        Time.timeScale = 1.0f;

                        GameController.Instance.SetParticleVisibility(true);

                        // Exits once the tutorial is marked as completed; otherwise
                        // the loop keeps polling.
                        if (!CanShowLoopPreventionTutorial())
                        {
                            yield break;
                        }
                    }
                }

                yield return null;
            }
        }
        #endregion MonoBehaviour Methods

        //========================================================
        //		Private Methods
        //========================================================
        #region Private Methods
        private LoopPreventionSystem GetLoopPreventionSystem()
        {
            // Returns null when no GameController exists, which both Update and the tutorial loop
            // treat as nothing to do this frame.
            if(GameController.Instance != null)
            {
                return GameController.Instance.LoopPreventionSystem;
            }

            return null;
        }

        private bool CanShowLoopPreventionTutorial()
        {
            // Tutorial encounters never show it. Otherwise it shows until the profile's completed
            // contextual tutorials contain the enum name LoopPreventionSystem.
            if (ApplicationContextProxy.Encounter.IsTutorial)
                return false;

            Model.UserProfile lUserProfile = ApplicationContextProxy.ApplicationContext.UserProfile;
            System.Collections.Generic.List<string> lContextualTutorialList = lUserProfile.Tutorials.CompletedContextualTutorials;

            return !lContextualTutorialList.Contains(ContextualTutorials.LoopPreventionSystem.ToString());
        }
        #endregion Private Methods
    }
}
