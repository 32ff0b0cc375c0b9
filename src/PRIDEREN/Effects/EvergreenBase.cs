/*
 * Base for components that carry a single EvergreenType. Subclasses set it in Awake through
 * SetEvergreenType, and CopyEffect carries it over from another evergreen.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class EvergreenBase : EffectBase, IEvergreenBase, IEffect
    {
        private EvergreenType _evergreenType;

        public EvergreenType EvergreenType
        {
            get { return this._evergreenType; }
        }

        public void SetEvergreenType(EvergreenType type)
        {
            this._evergreenType = type;
        }

        public override void CopyEffect(IEffect other)
        {
            base.CopyEffect(other);
            
            // Copying from a non-evergreen effect applies only the base copy and keeps this
            // object's current type.
            EvergreenBase otherEffect = other as EvergreenBase;
            if (otherEffect != null)
            {
                this._evergreenType = otherEffect.EvergreenType;
            }
        }
    }
}
