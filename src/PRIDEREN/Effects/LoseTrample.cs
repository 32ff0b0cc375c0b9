/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Trample.
 */
namespace PRIDEREN.Effects
{
    public class LoseTrample : EffectBase
    {
    }
}
