/*
 * Effect type adding no members to those inherited from EffectBase.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using Newtonsoft.Json;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class Uncastable : EffectBase
    {
    }
}
