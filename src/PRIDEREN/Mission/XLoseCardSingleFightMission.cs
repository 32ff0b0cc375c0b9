/*
 * Picks GetTotalProgress, the accumulated count, as the figure XLoseCardBaseMission returns and
 * checks for completion.
 */
using UnityEngine;
using PRIDEREN.Data;

namespace PRIDEREN.Mission
{
    [MissionResolver(new[] { ObjectiveType.XLoseCardSingleFight })]
    public class XLoseCardSingleFightMission : XLoseCardBaseMission
    {
        protected override int GetProgressValue(MissionProgress pMissionProgress)
        {
            return pMissionProgress.GetTotalProgress();
        }
    }
}
