/*
 * Component tagged with EvergreenType.FirstStrike, set in Awake when created.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class FirstStrike : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.FirstStrike);
        }
    }
}
