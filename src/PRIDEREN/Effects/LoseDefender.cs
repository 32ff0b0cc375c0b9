/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Defender.
 */
namespace PRIDEREN.Effects
{
    public class LoseDefender : EffectBase
    {
    }
}
