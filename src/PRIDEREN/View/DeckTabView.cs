using TMPro;
using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// The deck tab of the deck editor, with the number of cards in the deck.
	/// </summary>
	public class DeckTabView : TabView
	{
		[SerializeField] private TextMeshProUGUI _cardCount;

		public void SetCardCount(int count)
		{
			_cardCount.text = count.ToString();
		}
	}
}
