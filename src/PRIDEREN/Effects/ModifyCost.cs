/*
 * Holds a mana-cost modifier as an effect: a ManaData amount, a flag for whether it was applied on
 * awaken, and an Animated field. CopyEffect runs the base copy first and then takes Mana and
 * AppliedOnAwaken from another ModifyCost.
 */
using System.Linq;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    //===================================================
    /// <summary>
    /// Modifies The Mana Cost of a card from casting 
    /// </summary>
    //===================================================
    public class ModifyCost : EffectBase
    {
        #region --- FIELDS ------------------------
        public bool Animated = true;
        #endregion

        #region --- GETTERS AND SETTERS ----------

            public ManaData Mana { get; set; }

            public bool AppliedOnAwaken { get; set; }


        #endregion
        
        public override void CopyEffect(IEffect other)
        {
            base.CopyEffect(other);

            ModifyCost otherModifier = other as ModifyCost;

            // If the source is a different effect type, Mana and AppliedOnAwaken keep their
            // current values and only the base copy applies.
            if (otherModifier != null)
            {
                this.Mana = otherModifier.Mana;
                this.AppliedOnAwaken = otherModifier.AppliedOnAwaken;
            }
        }
        
    }
}
