/*
 * Empty effect; GetLoseTypeFromEvergreen returns it for Flash.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class LoseFlash : EffectBase
    {
    }
}
