/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Regeneration.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class LoseRegeneration : EffectBase
    {
    }
}
