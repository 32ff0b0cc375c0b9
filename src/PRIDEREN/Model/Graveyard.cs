/*
 * Card stack for discarded cards that turns away cards it does not keep. Ownerless cards leave the
 * game, and tokens and copies go to their owner's out-of-game stack instead.
 */
using PRIDEREN.Data;
using PRIDEREN.View;
using UnityEngine;

namespace PRIDEREN.Model
{
	public class Graveyard : CardStack {

		public Graveyard()
		{
		}

		public static Graveyard Create() {
			return new GameObject("Graveyard").AddComponent<Graveyard>();
		}

		/// <summary>
		/// Returns true when the card was placed somewhere, not only when it entered this stack.
		/// Only a non-token, non-copy card with an owner goes through base.AddCard. OnDiscard then
		/// fires before Location is set to Graveyard, so listeners still see the earlier location.
		/// </summary>
		public override bool AddCard(Card card, StackPosition position = StackPosition.Last) {
            if (null == card.Owner)
            {
                card.Location = LocationType.OutOfGame;
                card.transform.SetParent(null);
                return true;
            }

			Creature creature = card.GetComponent<Creature>();
			bool tokenOrCopy = false;

			if (card.IsToken || (null != creature && creature.IsToken))
			{
				tokenOrCopy = true;
			}
			else if (card.HasAnyEvergreens(EvergreenType.Copy))
			{
				tokenOrCopy = true;
			}

			if (tokenOrCopy)
			{
				if (null != card.Owner)
				{
					card.Owner.Player.OutOfGame.AddCard(card, StackPosition.Last);
				}
				else
				{
					card.Controller.Player.OutOfGame.AddCard(card, StackPosition.Last);
				}

				return true;
			}

			if (!base.AddCard(card, position))
				return false;

            card.OnDiscard.Invoke();
            card.Location = LocationType.Graveyard;

			return true;
		}

		public System.Collections.Generic.List<Creature> GetCreatures() {
			return GetChildComponents<Creature>();
		}
	}
}
