using System.Linq;
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    //===================================================
    /// <summary>
    /// Regenerate the card after removing it from being tapped or damage.
    /// </summary>
    //===================================================
    public class Regeneration : EvergreenBase
    {
        #region --- FIELDS --------------------------------
        /// <summary>
        /// Only stored here; this class never reads or uses it itself.
        /// </summary>
        private int _regenerateAmount;
        #endregion
        #region --- GETTERS AND SETTERS -------------------
        /// <summary>
        /// Gets or sets the number of attempts at regeneration.
        /// </summary>
        public int Amount
        {
            get { return _regenerateAmount; }
            set { _regenerateAmount = value; }
        }
        #endregion
        #region --- MONOBEHAVIOUR METHODS -----------------
        void Awake()
        {
            // Registers Regeneration as this component's evergreen type.
            SetEvergreenType(EvergreenType.Regeneration);
        }
        #endregion
        #region --- METHODS -------------------------------
        #endregion
    }
}
