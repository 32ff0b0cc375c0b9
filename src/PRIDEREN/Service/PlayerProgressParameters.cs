using System.Collections.Generic;

namespace PRIDEREN.Service
{
    /// <summary>
    /// What the player progression screen shows: the experience a match gave in total and to each
    /// card, or the context of a level up.
    /// </summary>
    public class PlayerProgressParameters
    {
        public int m_iTotalExp;
        public List<CardsExpData> m_lCardsProgress = new List<CardsExpData>();
        public MagicContext m_pLevelupContext;
    }
}
