/*
 * Declares an effect type with no members of its own. Everything it has is inherited from
 * EffectBase, so it differs from EffectBase only by its type.
 */
namespace PRIDEREN.Effects
{
    public class PreventModifyCost : EffectBase
    {
        #region --- CONST N ENUMS -------------------------
        #endregion
        #region --- FIELDS --------------------------------
        #endregion
        #region --- GETTERS AND SETTERS -------------------
        #endregion
        #region --- CTOR AND INITS ------------------------
        #endregion
        #region --- METHODS -------------------------------
        #endregion
    }
}
