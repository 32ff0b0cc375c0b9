/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Indestructible.
 */
namespace PRIDEREN.Effects
{
    public class LoseIndestructible : EffectBase
    {
    }
}
