/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Haste.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class LoseHaste : EffectBase
    {
    }
}
