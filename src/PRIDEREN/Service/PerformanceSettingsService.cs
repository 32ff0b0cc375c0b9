/*
 * Applies a power saving preference stored in PlayerPrefs and sizes the art cache by device
 * memory. Power saving selects the lowest quality level and 30 fps. Without it, the highest level
 * is used and 60 fps is set, except on devices with 1024 MB or less. While power saving is on, a
 * coroutine polls every 0.1 s of real time whether anything counts as loading and drops the frame
 * rate to 15 while it does, restoring the earlier rate afterwards. The loading signals are a boot
 * loader object, named locks from loading trigger events, a running backend request, or the
 * loading scene.
 */
namespace PRIDEREN.Service
{
    using Solmevio.Trigger;
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Solmevio.Utils;
    using UnityEngine.SceneManagement;
    using System.Diagnostics;

	public class PerformanceSettingsService : MonoBehaviour, IService
	{
        private Coroutine m_pLoadingCheck;

        private const string m_sLoadingSceneName = "scene_loading";

        private bool m_bIsLoadingScene;
        private BootLoadingController m_pBootLoader;
        private OktLocker m_pLoading;
        private string m_sDebugReason;

		/// <summary>
		/// Applies the saved setting and art cache limits, then yields a single success.
		/// </summary>
		public IEnumerator<IServiceRequestStatus> InitializeSettings()
        {
            ApplyPowerSaving(IsPowerSaving());
            InitArtCacheMax();

            yield return ServiceRequestStatus.Success;
        }

        private bool IsLowMemoryDevice()
        {
            // systemMemorySize is reported in megabytes.
            return SystemInfo.systemMemorySize <= 1024;
        }

        public bool IsPowerSaving()
        {
            return PlayerPrefs.GetInt("PowerSaving", 0) == 1;
        }

        public void SetPowerSaving(bool bValue)
        {
            PlayerPrefs.SetInt("PowerSaving", bValue ? 1 : 0);
            ApplyPowerSaving(bValue);
        }

        private void ApplyPowerSaving(bool bValue)
        {
            if (bValue)
            {
                QualitySettings.SetQualityLevel(0);
                Application.targetFrameRate = 30;
            }
            else
            {
                // names.Length - 1 is the index of the highest configured quality level.
                QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);

                // NOTE: low memory devices doesnt allow to set frame rate to 60 Hz, or it will cause a crash while trying to loading scenes.
                if (!IsLowMemoryDevice())
                {
                    Application.targetFrameRate = 60;
                }
            }

            // Only power saving starts the loading check; turning it off tears the check down.
            SetCheckLoading(bValue);
        }

        private void InitArtCacheMax()
        {
            if (IsLowMemoryDevice())
            {
                // Low memory devices get 50 and 25; all others get 0 for both.
                Constants.kArtItemMax = 50;
                Constants.kArtItemReap = 25;
            }
            else
            {
                Constants.kArtItemMax = 0;
                Constants.kArtItemReap = 0;
            }
        }

        private void SetCheckLoading(bool bCheck)
        {
            if(m_pLoadingCheck != null)
            {
                StopCoroutine(m_pLoadingCheck);
            }

            // Handlers are removed before they are added, so repeated calls leave at most one
            // subscription. Removing a handler that is not subscribed does nothing.
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
            OktTriggerManager.RemoveEvent(PRIDEREN.Context.GAME_TRIGGER_EVENTS.OnLoadingFinish, (System.Action<OktTriggerEvent>)OnLoadingFinish);
            OktTriggerManager.RemoveEvent(PRIDEREN.Context.GAME_TRIGGER_EVENTS.OnLoadingStart, (System.Action<OktTriggerEvent>)OnLoadingStart);
            if (bCheck)
            {
                // The scene flag is reset, so a loading scene that was already open before
                // subscribing is not noticed.
                m_bIsLoadingScene = false;

                SceneManager.sceneLoaded += OnSceneLoaded;
                SceneManager.sceneUnloaded += OnSceneUnloaded;
                OktTriggerManager.AddEvent(PRIDEREN.Context.GAME_TRIGGER_EVENTS.OnLoadingFinish, (System.Action<OktTriggerEvent>)OnLoadingFinish);
                OktTriggerManager.AddEvent(PRIDEREN.Context.GAME_TRIGGER_EVENTS.OnLoadingStart, (System.Action<OktTriggerEvent>)OnLoadingStart);

                // StartCoroutine runs the body up to its first yield at once, so m_pLoading exists
                // before the loading event handlers use it.
                m_pLoadingCheck = StartCoroutine(CoroutineCheckLoading());
            }
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if(scene.name == m_sLoadingSceneName)
            {
                m_bIsLoadingScene = true;
            }
        }

        private void OnSceneUnloaded(Scene scene)
        {
            if (scene.name == m_sLoadingSceneName)
            {
                m_bIsLoadingScene = false;
            }
        }

        protected void OnLoadingStart(OktTriggerEvent pEvent)
        {
            // Parameter 0 is the lock identifier. Empty identifiers are ignored, so each lock is
            // released only by a finish event with the same identifier.
            string sIdentifier = pEvent.GetParam<string>(0);
            if (!string.IsNullOrEmpty(sIdentifier))
            {
                m_pLoading.Lock(sIdentifier);
            }
        }

        protected void OnLoadingFinish(OktTriggerEvent pEvent)
        {
            string sIdentifier = pEvent.GetParam<string>(0);
            if (!string.IsNullOrEmpty(sIdentifier))
            {
                m_pLoading.Unlock(sIdentifier, false);
            }
        }

        private IEnumerator CoroutineCheckLoading()
        {
            // A new locker per start discards locks taken while the previous check was running.
            m_pLoading = new OktLocker();

            // The rate is captured after ApplyPowerSaving set it, so with power saving on it
            // restores 30.
            int iOriginalFrameRate = Application.targetFrameRate;
            int iReducedFrameRate = 15;

            CustomYieldInstruction pWaitInstruction = new WaitForSecondsRealtime(0.1f);
            bool bCurrent = false;

            // The boot loader is looked up once. Unity destroyed objects compare equal to null, so
            // it counts as loading only until it is destroyed.
            m_pBootLoader = FindObjectOfType<BootLoadingController>();

            while (true)
            {
                bool bNew = IsLoading();

                // The frame rate is written only on transitions, so a change made elsewhere
                // between transitions is not overwritten every tick.
                if (bCurrent != bNew)
                {
                    bCurrent = bNew;

                    if (bNew)
                    {
                        Application.targetFrameRate = iReducedFrameRate;
                    }
                    else
                    {
                        Application.targetFrameRate = iOriginalFrameRate;
                    }
                }
                yield return pWaitInstruction;
            }
        }

        /// <summary>
        /// The checks run in order and stop at the first true one. A debug reason is recorded only
        /// for the lock case.
        /// </summary>
        private bool IsLoading()
        {
            bool bResult = false;
            m_sDebugReason = null;

            if(!bResult)
            {
                if (m_pBootLoader != null)
                {
                    bResult = true;
                }
            }

            if(!bResult)
            {
                if (m_pLoading.IsLocked())
                {
                    bResult = true;
                    SetLoadingReason("LOCK " + string.Join(",", m_pLoading.Keys.ToArray()));
                }
            }

            if(!bResult)
            {
                if(ApplicationContextProxy.Backend.IsRunningRequest())
                {
                    bResult = true;
                }
            }

            if(!bResult)
            {
                if (m_bIsLoadingScene)
                {
                    bResult = true;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Conditional removes calls, including evaluation of their string.Join argument, unless
        /// SHOW_LOADING_STATE is defined.
        /// </summary>
        [Conditional("SHOW_LOADING_STATE")]
        private void SetLoadingReason(string sReason)
        {
            m_sDebugReason = sReason;
        }

    }
}
