/*
 * Component tagged with EvergreenType.Lifelink, set in Awake on creation.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class Lifelink : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Lifelink);
        }
    }
}
