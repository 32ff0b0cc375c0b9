/*
 * Effect component with no members beyond what EffectBase supplies.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class IgnoreDefender : EffectBase
    {
    }
}
