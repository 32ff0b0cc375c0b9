/*
 * Evergreen effect whose Awake sets the evergreen type to Trample.
 */
using UnityEngine;
namespace PRIDEREN.Effects
{
    public class Trample : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(Data.EvergreenType.Trample);
        }
    }
}
