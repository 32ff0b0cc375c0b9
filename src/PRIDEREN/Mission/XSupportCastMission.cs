/*
 * Resolves missions of the XSupportCast objective type from one counter in the game stats.
 * IsComplete runs the condition's Check on that counter. GetProgress returns the counter
 * unchanged, and GetMaxProgress returns the condition's target as an int. The class keeps no
 * state, so repeated calls with the same stats give the same answers.
 */
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XSupportCast)]
    public class XSupportCastMission : IMissionBase
    {

        public XSupportCastMission()
        {

        }

        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {

            bool vComplete = false;

            // Any missing stats, condition or Value makes the mission incomplete instead of
            // throwing.
            if (pGameStats != null && pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                vComplete = pObjectiveCondition.Value.Check(pGameStats.XSupportCast);
            }

            return vComplete;
        }

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;

            if (pGameStats != null)
            {
                // Progress is the raw stats counter, with no cap at the target.
                vAmount = pGameStats.XSupportCast;
            }

            return vAmount;
        }

        public int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;

            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                // The target is cast to int, so any fraction is dropped.
                vAmount = (int)pObjectiveCondition.Value.Value;
            }

            return vAmount;
        }

        public bool IsIncremental()
        {
            return true;
        }
    }
}
