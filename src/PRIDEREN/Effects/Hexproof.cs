/*
 * Component tagged with EvergreenType.Hexproof, set in Awake on creation.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class Hexproof : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Hexproof);
        }
    }
}
