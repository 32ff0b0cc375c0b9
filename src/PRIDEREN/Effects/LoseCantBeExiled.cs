/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for CantBeExiled.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class LoseCantBeExiled : EffectBase
    {
    }
}
