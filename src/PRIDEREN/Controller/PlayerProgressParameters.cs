using System.Collections.Generic;
using PRIDEREN.Service;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// What the player progression screen shows: the card XP earned in a match, card by card, or
	/// the context of a level-up.
	/// </summary>
	public class PlayerProgressParameters
	{
		public int m_iTotalExp;
		public List<CardsExpData> m_lCardsProgress = new List<CardsExpData>();
		public MagicContext m_pLevelupContext;
	}
}
