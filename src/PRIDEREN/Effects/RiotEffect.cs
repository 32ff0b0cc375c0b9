/*
 * Evergreen effect whose Awake sets the evergreen type to Riot.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;

namespace PRIDEREN.Effects
{
    public class RiotEffect : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Riot);
        }
    }

}
