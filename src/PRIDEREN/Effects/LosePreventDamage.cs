/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for PreventDamage.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class LosePreventDamage : EffectBase
    {
    }
}
