/*
 * Resolves missions of the XSupportSubtypeCast objective type by summing support cast counts over
 * the condition's subtypes. IsComplete and GetProgress share the same guard and summing loop.
 * IsComplete hands the sum to the condition's Check, while GetProgress returns the sum as is.
 * GetMaxProgress reports the condition's target as an int.
 */
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XSupportSubtypeCast)]
    public class XSupportSubtypeCastMission : IMissionBase
    {

        public XSupportSubtypeCastMission()
        {

        }

        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {

            bool vComplete = false;

            // pGameStats is null-checked before the dictionary is read, so null stats is not
            // complete.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pObjectiveCondition.SubTypes != null && pGameStats != null && pGameStats.XSupportSubtypeCast != null)
            {
                int vCount = 0;

                // Each listed subtype found in the stats dictionary adds its count, and absent
                // ones add nothing. SubTypes [A, B] with stats {A: 1, B: 4} gives 5. A duplicated
                // entry in SubTypes adds its count again.
                for (int i = 0; i < pObjectiveCondition.SubTypes.Count; i++)
                {
                    if (pGameStats.XSupportSubtypeCast.ContainsKey(pObjectiveCondition.SubTypes[i]))
                    {
                        vCount += pGameStats.XSupportSubtypeCast[pObjectiveCondition.SubTypes[i]];
                    }
                }

                vComplete = pObjectiveCondition.Value.Check(vCount);
            }

            return vComplete;
        }

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;

            // The guard matches IsComplete, including the Value check the loop does not use.
            // Progress and completion therefore agree on when the sum is computed.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pObjectiveCondition.SubTypes != null && pGameStats != null && pGameStats.XSupportSubtypeCast != null)
            {
                for (int i = 0; i < pObjectiveCondition.SubTypes.Count; i++)
                {
                    if (pGameStats.XSupportSubtypeCast.ContainsKey(pObjectiveCondition.SubTypes[i]))
                    {
                        vAmount += pGameStats.XSupportSubtypeCast[pObjectiveCondition.SubTypes[i]];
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
                // A null condition or Value gives 0.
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
