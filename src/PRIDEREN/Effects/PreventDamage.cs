/*
 * Marks a component as the PreventDamage evergreen effect. It has no state of its own and only
 * sets that evergreen type in Awake through the base class.
 */
using UnityEngine;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class PreventDamage : EvergreenBase
    {
        #region --- FIELDS --------------------------------
        #endregion
        #region --- GETTERS AND SETTERS -------------------
        #endregion
        #region --- CTOR AND INITS ------------------------
        #endregion
        #region --- MONOBEHAVIOUR METHODS -----------------
        void Awake()
        {
            SetEvergreenType(EvergreenType.PreventDamage);
        }
        #endregion
        #region --- METHODS -------------------------------
        #endregion
    }
}
