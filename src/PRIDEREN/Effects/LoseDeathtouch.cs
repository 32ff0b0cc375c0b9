/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Deathtouch.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class LoseDeathtouch : EffectBase
    {
    }
}
