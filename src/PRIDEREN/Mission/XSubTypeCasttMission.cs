/*
 * Resolves missions of the XSubTypeCast objective type by adding up per-subtype cast counts from
 * the game stats. Only the subtypes listed in the objective condition are counted. IsComplete and
 * GetProgress run the same summing loop. IsComplete passes the sum to the condition's Check, while
 * GetProgress returns the sum directly, and GetMaxProgress reports the condition's target as an
 * int.
 */
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XSubTypeCast)]
    public class XSubTypeCasttMission : IMissionBase
    {

        public XSubTypeCasttMission()
        {

        }

        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {

            bool vComplete = false;

            // Completion needs the condition, its Value, its subtype list and the stats
            // dictionary. If the condition, Value or subtype list is null, the result is false.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pObjectiveCondition.SubTypes != null && pGameStats.XSubTypeCast != null)
            {
                int vCount = 0;

                // Subtypes missing from the dictionary add nothing. A subtype listed twice is
                // counted twice. For example, SubTypes [A, B] with stats {A: 2, C: 5} gives a
                // count of 2.
                for (int i = 0; i < pObjectiveCondition.SubTypes.Count; i++)
                {
                    if (pGameStats.XSubTypeCast.ContainsKey(pObjectiveCondition.SubTypes[i]))
                    {
                        vCount += pGameStats.XSubTypeCast[pObjectiveCondition.SubTypes[i]];
                    }
                }

                vComplete = pObjectiveCondition.Value.Check(vCount);
            }

            return vComplete;
        }

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;

            // GetProgress also requires the condition's Value, although the loop never reads it. A
            // condition without Value therefore reports 0 progress.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pObjectiveCondition.SubTypes != null && pGameStats.XSubTypeCast != null)
            {
                for (int i = 0; i < pObjectiveCondition.SubTypes.Count; i++)
                {
                    if (pGameStats.XSubTypeCast.ContainsKey(pObjectiveCondition.SubTypes[i]))
                    {
                        vAmount += pGameStats.XSubTypeCast[pObjectiveCondition.SubTypes[i]];
                    }
                }
            }

            return vAmount;
        }

        public int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;

            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                // The target is truncated to int, independent of the subtype list.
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
