/*
 * Card stack for a player's hand that caps its size at Constants.kMaxHandSize and lists the cards
 * that may be discarded.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Model {
	public class Hand : CardStack {

		public Hand()
		{
		}

		public static Hand Create() {
			return new GameObject("Hand").AddComponent<Hand>();
		}

		public override bool AddCard(Card card, StackPosition position = StackPosition.Last) {
			int handSize = transform.childCount;

			// Counts child transforms, so a full hand makes AddCard return false without touching
			// the card.
			if (handSize < Constants.kMaxHandSize) {
                card.Location = LocationType.Hand;
                return base.AddCard(card, position);
			}
			return false;
		}

		public List<Card> GetDiscardableCards() {
			var cards = GetCards();

			for (var index = 0; index < cards.Count; index++) {
				if (cards[index].HasMadness) {
					// Madness cards are left out; stepping index back keeps the card that shifted
					// into this slot from being skipped.
					cards.RemoveAt(index--);
				}
			}

			return cards;
		}
	}
}
