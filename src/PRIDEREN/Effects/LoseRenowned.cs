/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Renowned.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class LoseRenowned : EffectBase
    {
    }
}
