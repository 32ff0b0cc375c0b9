/*
 * Marks a component as the Reach evergreen effect. It carries no fields or methods beyond Awake,
 * which records the Reach evergreen type through the base class's SetEvergreenType.
 */
using PRIDEREN.Data;
namespace PRIDEREN.Effects
{
    public class Reach : EvergreenBase
    {
        #region --- CONST N ENUMS -------------------------
        #endregion
        #region --- FIELDS --------------------------------
        #endregion
        #region --- GETTERS AND SETTERS -------------------
        #endregion
        #region --- CTOR AND INITS ------------------------
        #endregion
        #region --- MONOBEHAVIOUR METHODS -----------------
        void Awake()
        {
            SetEvergreenType(EvergreenType.Reach);
        }
        #endregion
        #region --- METHODS -------------------------------
        #endregion
    }
}
