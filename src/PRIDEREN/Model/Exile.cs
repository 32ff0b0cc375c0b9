/*
 * Exile stack that sends owner-less cards out of the game and Copy cards to their owner's
 * out-of-game stack, and stacks all other cards.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Context;
using PRIDEREN.Data;
using Opencoding.Console;

namespace PRIDEREN.Model
{
    public class Exile : CardStack
    {

        public static Exile Create()
        {
            GameObject go = new GameObject("Exile");
            return go.AddComponent<Exile>();
        }

		/// <summary>
		/// Owner-less cards are only relocated and unparented, never stacked. Copy cards are handed
		/// to the owner's OutOfGame stack, and this returns true whatever that call returns.
		/// </summary>
		public override bool AddCard(Card card, StackPosition position = StackPosition.Last)
        {
			if (card.Owner == null)
			{
				card.Location = LocationType.OutOfGame;
				card.transform.SetParent(null);
				return true;
			}

			if( card.HasAnyEvergreens(new EvergreenType[]{EvergreenType.Copy}) )
			{
				if (card.Owner != null)
				{
					card.Owner.Player.OutOfGame.AddCard(card, StackPosition.Last);
				}
				else
				{
					card.Controller.Player.OutOfGame.AddCard(card, StackPosition.Last);
				}
			}
			else
			{
				card.Location = LocationType.Exile;
				return base.AddCard(card, position);
			}
			return true;
        }
    }
}
