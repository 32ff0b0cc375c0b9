/*
 * Evergreen effect with no state; Awake sets the evergreen type to Vanguard.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;

namespace PRIDEREN.Effects
{
    public class VanguardEffect : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Vanguard);
        }
    }

}
