/*
 * Component tagged with EvergreenType.FakeRiot, set in Awake on creation.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class FakeRiot : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.FakeRiot);
        }
    }
}
