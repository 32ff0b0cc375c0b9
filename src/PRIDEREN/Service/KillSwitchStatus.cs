using Lorrorio.Unity.BuildTools;

namespace PRIDEREN.Service
{
    /// <summary>
    /// The kill switch as last read: the game is blocked while it is active, except on the builds
    /// it authorizes.
    /// </summary>
    public class KillSwitchStatus
    {
        public KillSwitchStatus(KillSwitchInfo info)
        {
            Info = info;
        }

        public KillSwitchInfo Info { get; private set; }

        public bool NeedsBlock()
        {
            if (Info == null || Info.active == false)
            {
                return false;
            }
            return Info.authorizedBuilds == null || Info.authorizedBuilds.Contains(BuildInfo.AppVersionBuildId) == false;
        }
    }
}
