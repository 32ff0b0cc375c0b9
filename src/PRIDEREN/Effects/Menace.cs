/*
 * Marks a component as the Menace evergreen effect. It holds no state of its own, and its Awake
 * only records its evergreen type through SetEvergreenType from the base class.
 */
using PRIDEREN.Data;
namespace PRIDEREN.Effects
{
    public class Menace : EvergreenBase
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
            SetEvergreenType(EvergreenType.Menace);
        }
        #endregion
        #region --- METHODS -------------------------------
        #endregion
    }
}
