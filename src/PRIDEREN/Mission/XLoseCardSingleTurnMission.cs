/*
 * Picks MaxProgress as the figure XLoseCardBaseMission returns from GetProgress and checks in
 * IsComplete.
 */
using UnityEngine;
using PRIDEREN.Data;

namespace PRIDEREN.Mission
{
    [MissionResolver(new[] { ObjectiveType.XLoseCardSingleTurn })]
    public class XLoseCardSingleTurnMission : XLoseCardBaseMission
    {
        protected override int GetProgressValue(MissionProgress pMissionProgress)
        {
            return pMissionProgress.MaxProgress;
        }
    }
}
