/*
 * Component tagged with EvergreenType.Legendary, set in Awake when created.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class LegendaryEvergreen : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Legendary);
        }
    }
}
