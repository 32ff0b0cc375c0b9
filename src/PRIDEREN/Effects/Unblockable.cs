/*
 * Evergreen effect with no state; Awake sets the evergreen type to Unblockable.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.View;
using PRIDEREN.Model;

namespace PRIDEREN.Effects
{
    public class Unblockable : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Unblockable);
        }
    }
}
