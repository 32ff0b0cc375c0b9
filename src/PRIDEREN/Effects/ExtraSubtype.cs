/*
 * Effect that adds one extra CardSubType, held in SubType. CopyEffect runs the base copy first and
 * then takes the subtype from another ExtraSubtype.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class ExtraSubtype : EffectBase
    {
        private CardSubType _subType;

        /// <summary>
        /// Gets or sets the extra subtype.
        /// </summary>
        public CardSubType SubType
        {
            get { return this._subType; }
            set { this._subType = value; }
        }

        /// <summary>
        /// Copys the effect.
        /// </summary>
        public override void CopyEffect(IEffect other)
        {
            base.CopyEffect(other);

            // If other is a different effect type, only the base copy applies and the subtype
            // keeps its current value.
            ExtraSubtype otherEffect = other as ExtraSubtype;
            if (otherEffect != null)
            {
                this._subType = otherEffect.SubType;
            }
        }
    }
}
