/*
 * Measures the objective from the shared GameStats.XCreatureCast counter, not from the turn's
 * battle log. GetProgress reports that counter, GetMaxProgress reports the target held in the
 * objective condition, and IsComplete passes the counter to the condition's Check. It implements
 * IMissionBase itself, so the MissionBase filter and ownership helpers are not used.
 */
using UnityEngine;

using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Data;
using PRIDEREN.Controller;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XCreatureCast)]
	public class XCreatureCastMission : IMissionBase
    {
        #region Public methods
        public XCreatureCastMission()
		{
		}

        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool complete = false;
            // Missing stats, a missing condition or a missing condition value leaves the mission
            // incomplete rather than throwing.
            if (pGameStats != null && pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                complete = pObjectiveCondition.Value.Check(pGameStats.XCreatureCast);
            }

            return complete;
        }

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int progress = 0;
            // Without stats the progress reads 0; the MissionProgress and battle log arguments are
            // not used.
            if (pGameStats != null)
            {
                progress = pGameStats.XCreatureCast;
            }
            
            return progress;
        }

        public int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int progress = 0;
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                progress = pObjectiveCondition.Value.Value;
            }

            return progress;
        }
        public bool IsIncremental()
        {
            return true;
        }
        #endregion
    }
}
