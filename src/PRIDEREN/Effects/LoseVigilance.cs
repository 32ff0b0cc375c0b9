/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Vigilance.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class LoseVigilance : EffectBase
    {
    }
}
