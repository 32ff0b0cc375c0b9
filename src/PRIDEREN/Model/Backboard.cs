/*
 * A card stack whose AddCard tags each card with the Battlefield location before storing it.
 */
using UnityEngine;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
	public class Backboard : CardStack
    {

		static public Backboard Create()
		{
			return new GameObject("Backboard").AddComponent<Backboard>();
		}

		public override bool AddCard(Card card, StackPosition position = StackPosition.Last)
		{
            // The location is set before the base call, so it changes even when base.AddCard
            // returns false.
            card.Location = LocationType.Battlefield;
            return base.AddCard(card, position);
		}
    }
}
