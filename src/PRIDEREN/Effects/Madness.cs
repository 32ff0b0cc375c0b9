/*
 * Component tagged with EvergreenType.Madness, set in Awake on creation.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class Madness : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Madness);
        }
    }
}
