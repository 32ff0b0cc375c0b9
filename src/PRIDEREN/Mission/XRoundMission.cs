/*
 * Resolves missions of the XRound objective type from one counter in the game stats. IsComplete
 * tests that counter with the condition's Check. GetProgress reports the raw counter, and
 * GetMaxProgress reports the condition's target cast to int, so a display can show, say, 3 of 5.
 * The class holds no state, and each call works only on its arguments.
 */
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XRound)]
    public class XRoundMission : IMissionBase
    {

        public XRoundMission()
        {

        }

        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {

            bool vComplete = false;

            // Without stats or an encounter the mission stays incomplete. A null condition Value
            // also leaves it incomplete.
            if (pObjectiveCondition.Value != null && pEncounter != null && pGameStats != null)
            {

                // Check decides which comparison applies. GetMaxProgress is not consulted, so
                // completion can differ from reaching the displayed maximum.
                vComplete = pObjectiveCondition.Value.Check(pGameStats.XRound);
            }

            return vComplete;
        }

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;


            if (pGameStats != null)
            {

                vAmount = pGameStats.XRound;
            }

            return vAmount;
        }

        public int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {

            int vAmount = 0;

            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                // The target is truncated to int. A stored value of 4.9 would show as a maximum of
                // 4.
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
