/*
 * Marks a card object as a land and caches its Card component in Awake, so Card stays null until
 * Awake has run.
 */
using UnityEngine;

namespace PRIDEREN.Model
{
    [RequireComponent(typeof(Card))]
    public class Land : Lorrorio.Core.CoreMonoBehaviour
    {
		private Card _card;
		
		public Land()
		{
		}
		
		public Card Card
		{
			get { return _card; }
		}
		
		private void Awake() {
			_card = GetComponent<Card>();
		}
    }
}
