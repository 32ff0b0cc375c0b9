/*
 * Picks MaxProgress as the figure that XGainLifeBaseMission both returns from GetProgress and
 * checks in IsComplete.
 */
using UnityEngine;
using PRIDEREN.Data;

namespace PRIDEREN.Mission
{
    [MissionResolver(new[] { ObjectiveType.XGainLifeSingleTurn })]
    public class XGainLifeSingleTurnMission : XGainLifeBaseMission
    {
        protected override int GetProgressValue(MissionProgress pMissionProgress)
        {
            return pMissionProgress.MaxProgress;
        }
    }
}
