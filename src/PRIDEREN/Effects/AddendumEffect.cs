/*
 * An evergreen effect whose only behavior is setting its type to Addendum when Awake runs.
 */
using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Model;
using Lorrorio.Core;


namespace PRIDEREN.Effects
{
    public class AddendumEffect : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Addendum);
        }
    }
}
