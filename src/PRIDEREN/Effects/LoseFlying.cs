/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Flying.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class LoseFlying : EffectBase
    {
    }
}
