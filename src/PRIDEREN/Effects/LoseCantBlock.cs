/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for CantBlock.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class LoseCantBlock : EffectBase
    {
    }
}
