/*
 * Tags a component as the MindControl evergreen effect. Its only work is recording that evergreen
 * type in Awake through the base class.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class MindControlEffect : EvergreenBase
    {
        #region --- CTOR AND INITS ------------------------
        #endregion
        #region --- MONOBEHAVIOUR METHODS -----------------
        void Awake()
        {
            this.SetEvergreenType(EvergreenType.MindControl);
        }
        #endregion
        #region --- METHODS -------------------------------
        #endregion
    }
}
