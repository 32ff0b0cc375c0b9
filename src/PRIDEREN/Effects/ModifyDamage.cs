/*
 * Adds a fixed amount to a damage value, keeps the result at zero or above, and can remove itself
 * after one use. Amount and DestroyOnUse are plain stored values, and CopyEffect transfers them
 * from another ModifyDamage after the base copy.
 */
using System.Linq;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class ModifyDamage : EffectBase
    {
        #region --- CONST N ENUMS -------------------------
        #endregion
        #region --- FIELDS --------------------------------
        private int _amount;
        private bool _destroyOnUse;
        #endregion
        #region --- GETTERS AND SETTERS -------------------
        public int Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public bool DestroyOnUse
        {
            get { return _destroyOnUse; }
            set { _destroyOnUse = value; }
        }
        #endregion
        #region --- METHODS -------------------------------
        public int Modify(int orignalDamage)
        {
            int damage = orignalDamage + _amount;
            // A negative Amount can reduce damage but can't push it below zero. For example, 3
            // damage with Amount -5 gives -2, which is clamped to 0.
            damage = Mathf.Max(damage, 0);

            if (this.DestroyOnUse)
            {
                // Unity defers object destruction to the end of the current frame, so this call
                // still returns the computed damage normally.
                GameObject.Destroy(this);
            }

            return damage;
        }

        public override void CopyEffect(IEffect other)
        {
            base.CopyEffect(other);

            ModifyDamage otherModifier = other as ModifyDamage;
            if (otherModifier != null)
            {
                this._amount = otherModifier.Amount;
                this._destroyOnUse = otherModifier.DestroyOnUse;
            }
        }

        #endregion
    }
}
