using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    //===================================================
    /// <summary>
    /// Meld is an evergreen effect.
    /// </summary>
    //===================================================
    public class Meld : DoubleSidedBase
    {
        #region --- FIELDS --------------------------------
        #endregion
        #region --- GETTERS AND SETTERS -------------------
        /// <summary>
        /// Gets or sets a value indicating whether this instance is melded.
        /// </summary>
        public bool IsMelded { get; set; }
        #endregion
        #region --- CTOR AND INITS ------------------------
        #endregion
        #region --- MONOBEHAVIOUR METHODS -----------------
        /// <summary>
        /// Tags this component with the Meld evergreen type when it awakes; IsMelded starts false
        /// and is only changed by other code.
        /// </summary>
        void Awake()
        {
            SetEvergreenType(EvergreenType.Meld);
        }
        #endregion
        #region --- METHODS -------------------------------
        #endregion
    }
}
