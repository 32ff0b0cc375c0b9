/*
 * Component tagged with EvergreenType.Flying, set in Awake on creation.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class Flying : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Flying);
        }
    }
}
