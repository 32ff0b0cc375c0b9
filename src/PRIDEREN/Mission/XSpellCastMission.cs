/*
 * Resolves missions of the XSpellCast objective type from a single stats counter. IsComplete
 * passes that counter to the condition's Check. GetProgress returns the counter itself, and
 * GetMaxProgress returns the condition's target as an int. No state is kept between calls, so the
 * progress record and battle-log turn are not used here.
 */
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XSpellCast)]
    public class XSpellCastMission : IMissionBase
    {

        public XSpellCastMission()
        {

        }

        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {

            bool vComplete = false;

            // Every reference that is read is checked first. A missing piece yields false rather
            // than an exception.
            if (pGameStats != null && pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {

                vComplete = pObjectiveCondition.Value.Check(pGameStats.XSpellCast);
            }

            return vComplete;
        }

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;

            if (pGameStats != null)
            {
                // Null stats give 0 progress. The condition is not needed to report progress.
                vAmount = pGameStats.XSpellCast;
            }

            return vAmount;
        }

        public int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;

            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                // A null condition or Value gives a maximum of 0.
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
