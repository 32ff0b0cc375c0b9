/*
 * Component tagged with EvergreenType.Eternalize, set in Awake when created.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class Eternalize : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Eternalize);
        }
    }
}
