/*
 * Disables every ability on the PlaneswalkerAbilityController on the same GameObject when the
 * effect starts. It re-enables them when the effect is removed, then hands back the base class's
 * removal coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class PlaneswalkerDisabled : EffectBase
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
        public void Start()
        {
            // Requires a PlaneswalkerAbilityController on the same GameObject. Removal looks it up
            // the same way to undo this.
            this.GetComponent<PlaneswalkerAbilityController>().DisableAllAbilitiesEffect();   
        }

        public override IEnumerator OnRemove()
        {
            this.GetComponent<PlaneswalkerAbilityController>().EnableAbilitiesEffect();

            return base.OnRemove();
        }
        #endregion
    }
}
