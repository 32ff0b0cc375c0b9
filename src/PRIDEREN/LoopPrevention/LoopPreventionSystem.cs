using PRIDEREN.Data;
using Solmevio.Utils;
using UnityEngine;

namespace PRIDEREN.LoopPrevention
{
	/// <summary>
	/// The goal of this system is to prevent the player from performing too
	/// many 'side' actions: A 'side' action is an action that does not end the
	/// player's turn (swapping, using certain abilities, etc.) The loop prevention
	/// system consists of a countdown timer that ticks when the game is running.
	/// When the timer runs out, the player is forced to pass their turn. This means
	/// that the player must try to minimize their 'side' actions, and try to think
	/// though when they could manage to get through their turn with the time remainig
	/// </summary>
	public class LoopPreventionSystem
    {
        /// <summary>
        /// Values under these keys are read once in the constructor, so later changes to the
        /// configuration do not reach an existing instance.
        /// </summary>
        private const string BonusTurnTimeProgressionCurveKey = "loop_prevention_bonus_turn_time_progression_curve";
        private const string NumExtraSwapsForZeroBonus = "loop_prevention_num_extra_swaps_for_zero_bonus";
        private const string MaxBonusTurnTimeKey = "loop_prevention_max_bonus_turn_time";
        private const string StartTurnTime = "loop_prevention_start_turn_time";
        private const string DefaultLockerKey = "LoopPreventionLock";

        private readonly AnimationCurve m_pBonusTurnTimeProgressionCurve;
        private readonly float m_fMaxBonusTurnTime;
        private readonly int m_iNumExtraSwapsForZeroBonus;
        private readonly float m_fStartTurnTime; // The amount of time that the player has to make his first move. No points are 'given' for taking less time than this amount.

        /// <summary>
        /// Never exceeds m_iNumExtraSwapsForZeroBonus, because AddExtraSwaps clamps it there, and
        /// goes back to zero in ResetCountdown.
        /// </summary>
        private int m_iNumExtraSwaps;

        /// <summary>
        /// Null between ResetCountdown and a forced StartCountdown. The getters then report
        /// m_fStartTurnTime, and IsCountdownOver reports false.
        /// </summary>
        private LoopPreventionCountdown m_pCountdown;
        /// <summary>
        /// Holds the reasons the countdown is stopped. The countdown runs only while no reason is
        /// held.
        /// </summary>
        private OktLocker m_pOktLocker;

        private readonly System.Collections.Generic.Dictionary<string, int> m_dAbilityUsages = new System.Collections.Generic.Dictionary<string, int>();

        /// <summary>
        /// A debugger so that we can make changes (increase amount of bonus extra swaps, etc)
        /// without getting the configuration database involved. Only create one if you know
        /// what you are doing!
        /// </summary>
        public class LoopPreventionDebugger
        {
            private LoopPreventionSystem m_pLoopPreventionSystem;

            public LoopPreventionDebugger(LoopPreventionSystem pLoopPreventionSystem)
            {
                m_pLoopPreventionSystem = pLoopPreventionSystem;
            }

            public float GetMaxBonusTurnTime()
            {
                return m_pLoopPreventionSystem.m_fMaxBonusTurnTime;
            }

            /// <summary>
            /// Previews the bonus the next single swap would give, using the same formula as
            /// AddExtraSwaps, without changing any state.
            /// </summary>
            public float GetNextBonusTurnTime()
            {
                int iNumExtraSwaps = m_pLoopPreventionSystem.m_iNumExtraSwaps;
                int iNumExtraSwapsForZeroBonus = m_pLoopPreventionSystem.m_iNumExtraSwapsForZeroBonus;
                float fMaxBonusTurnTime = m_pLoopPreventionSystem.m_fMaxBonusTurnTime;
                AnimationCurve pBonusTurnTimeProgressionCurve = m_pLoopPreventionSystem.m_pBonusTurnTimeProgressionCurve;

                iNumExtraSwaps = Mathf.Min(iNumExtraSwapsForZeroBonus, iNumExtraSwaps + 1);
                // InverseLerp clamps to 0..1 and returns 0 when the zero-bonus count is 0. For
                // example, with a zero-bonus count of 10 and 3 swaps so far, the curve is read at
                // 0.4.
                float fTimeProgressionPoint = Mathf.InverseLerp(0.0f, iNumExtraSwapsForZeroBonus, iNumExtraSwaps);
                return pBonusTurnTimeProgressionCurve.Evaluate(fTimeProgressionPoint) * fMaxBonusTurnTime;
            }

            public void RemoveExtraSwaps(int iExtraSwapsToRemove)
            {
                // Clamped to the current count so the count never goes below zero.
                iExtraSwapsToRemove = Mathf.Min(m_pLoopPreventionSystem.m_iNumExtraSwaps, iExtraSwapsToRemove);
                if (m_pLoopPreventionSystem.m_pCountdown != null && iExtraSwapsToRemove > 0)
                {
                    int iNumExtraSwaps = m_pLoopPreventionSystem.m_iNumExtraSwaps;
                    int iNumExtraSwapsForZeroBonus = m_pLoopPreventionSystem.m_iNumExtraSwapsForZeroBonus;
                    float fMaxBonusTurnTime = m_pLoopPreventionSystem.m_fMaxBonusTurnTime;
                    AnimationCurve pBonusTurnTimeProgressionCurve = m_pLoopPreventionSystem.m_pBonusTurnTimeProgressionCurve;
                    // The time taken away is one curve value, read at the count before the
                    // decrement, however many swaps are removed.
                    float fTimeProgressionPoint = Mathf.InverseLerp(0.0f, iNumExtraSwapsForZeroBonus, iNumExtraSwaps);
                    float fDeltaTime = pBonusTurnTimeProgressionCurve.Evaluate(fTimeProgressionPoint) * fMaxBonusTurnTime;
                    m_pLoopPreventionSystem.m_pCountdown.RemoveTurnTime(fDeltaTime);
                    m_pLoopPreventionSystem.m_iNumExtraSwaps -= iExtraSwapsToRemove;
                }
            }

            public int GetNumExtraSwaps()
            {
                return m_pLoopPreventionSystem.m_iNumExtraSwaps;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LoopPreventionSystem(IGameConfigurationDatabase pGameConfig)
        {
            m_fStartTurnTime = pGameConfig.GetConfigurationValue<float>(LoopPreventionSystem.StartTurnTime);

            m_fMaxBonusTurnTime = pGameConfig.GetConfigurationValue<float>(LoopPreventionSystem.MaxBonusTurnTimeKey);

            // The curve is built from the AnimationCurveData component of a configuration entity,
            // and the new AnimationCurve is the conversion target.
            Entity pProgressionCurveEntity = pGameConfig.GetConfiguration(LoopPreventionSystem.BonusTurnTimeProgressionCurveKey);
            AnimationCurveData pProgressionCurveData = pProgressionCurveEntity.GetComponent<AnimationCurveData>();
            m_pBonusTurnTimeProgressionCurve = new AnimationCurve();
            m_pBonusTurnTimeProgressionCurve = AnimationCurveData.ConvertDataToAnimationCurve(pProgressionCurveData, m_pBonusTurnTimeProgressionCurve);

            m_iNumExtraSwapsForZeroBonus = pGameConfig.GetConfigurationValue<int>(LoopPreventionSystem.NumExtraSwapsForZeroBonus);

            m_pOktLocker = new OktLocker();
        }

        /// <summary>
        /// Records one completed use of an activated ability (by id and source) this turn;
        /// ResetCountdown forgets them.
        /// </summary>
        public void AddAbilityUsage(string sAbilityId, SourceType eSource)
        {
            string sKey = sAbilityId + "/" + eSource;
            int iCount;
            m_dAbilityUsages.TryGetValue(sKey, out iCount);
            m_dAbilityUsages[sKey] = iCount + 1;
        }

        /// <summary>
        /// Reset the countdown
        /// </summary>
        public void ResetCountdown()
        {
            m_iNumExtraSwaps = 0;
            m_dAbilityUsages.Clear();
            m_pOktLocker.UnlockAll(); // This is necessary because we might reset the timer while it is stopped by a level sequence
            m_pCountdown = null;
            UnityEngine.Debug.Log("Countdown reset.");
        }

        /// <summary>
        /// Stop the countdown
        /// </summary>
        public void StopCountdown(string sReason = DefaultLockerKey)
        {
            // The reason is recorded even while no countdown exists, so a countdown that is
            // force-started later stays stopped until this reason is released.
            m_pOktLocker.Lock(sReason);
            if (m_pOktLocker.IsLocked() && m_pCountdown != null)
            {
                m_pCountdown.Stop();
                Debug.LogFormat("Stopped countdown with {0} seconds remaining.", GetRemainingTurnTime());
            }
        }

        /// <summary>
        /// Start the countdown
        /// </summary>
        public void StartCountdown(string sReason = DefaultLockerKey, bool bForceStart = false)
        {
            // A null or empty reason maps to the default key, so it pairs with a StopCountdown
            // call that used the default.
            if (string.IsNullOrEmpty(sReason))
            {
                sReason = DefaultLockerKey;
            }

            
            // A new countdown is created only when forced. Without bForceStart and with no
            // countdown, this call does nothing.
            if (m_pCountdown == null && bForceStart)
            {
                m_pCountdown = new LoopPreventionCountdown(m_fStartTurnTime, false);

                m_pOktLocker.Unlock(sReason, true);
                // The countdown exists from here on even if other reasons still hold it. It starts
                // when a later StartCountdown releases the last reason.
                if (!m_pOktLocker.IsLocked())
                {
                    m_pCountdown.Start();
                    Debug.LogFormat("Started countdown with {0} seconds as a start time.", GetRemainingTurnTime());
                }
            }
            
            else if (m_pCountdown != null)
            {
                m_pOktLocker.Unlock(sReason, true);
                if (!m_pOktLocker.IsLocked())
                {
                    m_pCountdown.Start();
                    Debug.LogFormat("Resumed countdown with {0} seconds remaining.", GetRemainingTurnTime());
                }
            }
        }

        /// <summary>
        /// Find out if the countdown is currently running
        /// </summary>
        /// <returns><c>true</c>If timer is running, <c>false</c> if not</returns>
        public bool IsCountdownRunning()
        {
            if (m_pCountdown != null)
            {
                return m_pCountdown.IsRunning();
            }
            return false;
        }

        /// <summary>
        /// Get the number of seconds remaining on the countdown
        /// </summary>
        /// <returns>The remaining turn time.</returns>
        public float GetRemainingTurnTime()
        {
            if (m_pCountdown != null)
            {
                return m_pCountdown.GetRemainingTurnTime();
            }

            // With no countdown this reports the full start time, as if a fresh turn had begun.
            return m_fStartTurnTime;
        }

        /// <summary>
        /// Returns the total turn time.
        /// </summary>
        /// <returns>The total turn time.</returns>
        public float GetTotalTurnTime()
        {
            if (m_pCountdown != null)
            {
                return m_pCountdown.GetTotalTurnTime();
            }

            return m_fStartTurnTime;
        }

        /// <summary>
        /// Find out if the countdown has expired
        /// </summary>
        /// <returns><c>True</c>If the countdown has expired, <c>False</c> if not</returns>
        public bool IsCountdownOver()
        {
            // No countdown counts as not over, so a reset never forces a pass by itself.
            if (m_pCountdown != null)
            {
                return m_pCountdown.GetRemainingTurnTime() <= 0.0f;
            }

            return false;
        }

        /// <summary>
        /// Adds extra swaps, possibly adding time
        /// </summary>
        /// <param name="iExtraSwaps">Number of extra swaps</param>
        public void AddExtraSwaps(int iExtraSwaps)
        {
            // Ignored with no countdown or a non-positive count, so swaps made then are not
            // counted.
            if (m_pCountdown != null && iExtraSwaps > 0)
            {
                // For example, with a zero-bonus count of 10 and 3 swaps, adding 2 gives 5, and
                // the time added is the curve value at 0.5 times m_fMaxBonusTurnTime.
                m_iNumExtraSwaps = Mathf.Min(m_iNumExtraSwapsForZeroBonus, m_iNumExtraSwaps + iExtraSwaps);

                float fTimeProgressionPoint = Mathf.InverseLerp(0.0f, m_iNumExtraSwapsForZeroBonus, m_iNumExtraSwaps);
                float fDeltaTime = m_pBonusTurnTimeProgressionCurve.Evaluate(fTimeProgressionPoint) * m_fMaxBonusTurnTime;
                // Time is added once per call, at the resulting count, regardless of how many
                // swaps were added.
                m_pCountdown.AddTurnTime(fDeltaTime);
            }
        }
    }
}
