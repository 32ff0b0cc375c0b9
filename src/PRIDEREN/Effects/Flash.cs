/*
 * Component tagged with EvergreenType.Flash, set in Awake on creation.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class Flash : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Flash);
        }
    }
}
