/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Protection.
 */
namespace PRIDEREN.Effects
{
    public class LoseProtection : EffectBase
    {
    }
}
