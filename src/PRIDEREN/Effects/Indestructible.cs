/*
 * Indestructible evergreen component, type set in Awake, that also holds an integer Amount, 0
 * until set through its setter.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class Indestructible : EvergreenBase
    {
        private int _indestructibleAmount;

        public int Amount
        {
            get { return this._indestructibleAmount; }
            set { this._indestructibleAmount = value; }
        }

        private void Awake()
        {
            SetEvergreenType(EvergreenType.Indestructible);
        }
    }
}
