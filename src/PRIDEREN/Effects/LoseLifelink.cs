/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Lifelink.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class LoseLifelink : EffectBase
    {
    }
}
