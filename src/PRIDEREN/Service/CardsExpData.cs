namespace PRIDEREN.Service
{
    /// <summary>
    /// The experience one card earned, and whether it is mastered.
    /// </summary>
    public class CardsExpData
    {
        public string m_sId;
        public bool m_bMastered;
        public int m_iExpEarned;
    }
}
