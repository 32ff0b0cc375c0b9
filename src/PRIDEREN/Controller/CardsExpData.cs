namespace PRIDEREN.Controller
{
	/// <summary>
	/// One card's progress in PlayerProgressParameters: the XP it earned and whether it is mastered.
	/// </summary>
	public class CardsExpData
	{
		public string m_sId;
		public bool m_bMastered;
		public int m_iExpEarned;
	}
}
