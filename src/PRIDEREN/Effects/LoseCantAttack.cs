/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for CantAttack.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class LoseCantAttack : EffectBase
    {
    }
}
