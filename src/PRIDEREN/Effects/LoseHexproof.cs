/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Hexproof.
 */
namespace PRIDEREN.Effects
{
    public class LoseHexproof : EffectBase
    {
    }
}
