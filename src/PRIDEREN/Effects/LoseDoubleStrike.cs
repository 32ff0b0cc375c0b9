/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for DoubleStrike.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class LoseDoubleStrike : EffectBase
    {
    }
}
