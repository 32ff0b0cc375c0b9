/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for CantBeDestroyed.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class LoseCantBeDestroyed : EffectBase
    {
    }
}
