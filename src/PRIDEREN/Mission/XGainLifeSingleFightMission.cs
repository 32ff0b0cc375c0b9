using UnityEngine;
using PRIDEREN.Data;

namespace PRIDEREN.Mission
{
    [MissionResolver(new[] { ObjectiveType.XGainLifeSingleFight })]
    public class XGainLifeSingleFightMission : XGainLifeBaseMission
    {
        // Returns the sum over all turns, the same figure IsComplete checks.
        protected override int GetProgressValue(MissionProgress pMissionProgress)
        {
            return pMissionProgress.GetTotalProgress();
        }
    }
}
