using System.Collections.Generic;

namespace PRIDEREN.Service
{
    /// <summary>
    /// The kill switch document: whether the game is switched off, the message key to show, when
    /// it was switched, and the builds that may still play.
    /// </summary>
    public class KillSwitchInfo
    {
        public bool active;
        public string message;
        public long timestamp;
        public List<string> authorizedBuilds;
    }
}
