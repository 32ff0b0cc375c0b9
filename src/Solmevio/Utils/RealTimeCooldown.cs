using UnityEngine;

namespace Solmevio.Utils
{
    /// <summary>
    /// A cooldown in real time, not slowed or paused by the time scale.
    /// </summary>
    public class RealTimeCooldown : OktCooldownBase
    {
        public RealTimeCooldown(float duration) : base(duration)
        {
        }

        protected override float Now { get { return Time.realtimeSinceStartup; } }
    }
}
