/*
 * Haste evergreen component, type set in Awake, with a ShownVFX flag that starts false and changes
 * only through its setter.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class Haste : EvergreenBase
    {
        private bool _shownVFX;

        public bool ShownVFX
        {
            get { return this._shownVFX; }
            set { this._shownVFX = value; }
        }

        private void Awake()
        {
            SetEvergreenType(EvergreenType.Haste);
        }
    }
}
