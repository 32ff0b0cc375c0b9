/*
 * Component tagged with EvergreenType.JumpStart, set in Awake when created.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class JumpStartEffect : EvergreenBase
    {
        private void Awake()
        {
            this.SetEvergreenType(EvergreenType.JumpStart);
        }
    }
}
