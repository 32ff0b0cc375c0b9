/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Reach.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class LoseReach : EffectBase
    {
    }
}
