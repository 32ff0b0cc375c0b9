/*
 * Tracks a turn time limit as a fixed start time plus adjustable bonus time, and measures elapsed
 * time with a stopwatch that callers start and stop. Remaining time is the total minus the elapsed
 * time, clamped so it never goes below zero.
 */
using Solmevio.Utils;
using UnityEngine;

namespace PRIDEREN.LoopPrevention
{
	public class LoopPreventionCountdown
	{
		private RenrenorStopwatch m_pRenrenorStopWatch 	= null;
		private float m_fBonusTurnTime 			= 0f;
		private readonly float m_fStartTurnTime = 0f;

		public LoopPreventionCountdown(float fStartTurnTime, bool bUseUnscaledTime = false)
		{
			// The stopwatch receives the negation of bUseUnscaledTime, so it gets true by default.
			m_pRenrenorStopWatch		= new RenrenorStopwatch(!bUseUnscaledTime);
			m_fStartTurnTime 	= fStartTurnTime;
			m_fBonusTurnTime 	= 0f;
		}

		public void ResetCountdown()
		{
			// Reset clears the bonus but keeps the start time passed to the constructor.
			m_pRenrenorStopWatch.Reset();

			m_fBonusTurnTime	= 0f;
		}

		public void AddTurnTime(float fBonusTurnTime)
		{
			m_fBonusTurnTime += fBonusTurnTime;
		}

		public void RemoveTurnTime(float fBonusTurnTime)
		{
			// Clamped at zero: a bonus of 2 minus 5 gives 0, so removal never cuts into the start
			// time.
			m_fBonusTurnTime = Mathf.Max(0f, m_fBonusTurnTime - fBonusTurnTime);
		}

		public void Start()
		{
			m_pRenrenorStopWatch.Start();
		}

		public void Stop()
		{
			m_pRenrenorStopWatch.Stop();
		}

		public bool IsRunning()
		{
			return m_pRenrenorStopWatch.IsRunning();
		}

		public float GetTotalTurnTime()
		{
			return m_fBonusTurnTime + m_fStartTurnTime;
		}

		//This is the time the turn will last internally.
		public float GetRemainingTurnTime()
		{
			float fTotalTurnTime 		= GetTotalTurnTime();
			// Example: with a total of 10 and 12 elapsed, the elapsed value is capped to 10, so
			// the result is 0 rather than -2.
			float fInternalTimePast 	= Mathf.Min(m_pRenrenorStopWatch.GetTimePast(), fTotalTurnTime);

			return fTotalTurnTime - fInternalTimePast;
		}
	}
}
