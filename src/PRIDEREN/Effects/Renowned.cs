/*
 * Evergreen effect with no state; its Awake sets the evergreen type to Renowned.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;
using Lorrorio.Core;

namespace PRIDEREN.Effects
{
    public class Renowned : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Renowned);
        }
    }

}
