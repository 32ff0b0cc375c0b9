/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for FirstStrike.
 */
namespace PRIDEREN.Effects
{
    public class LoseFirstStrike : EffectBase
    {
    }
}
