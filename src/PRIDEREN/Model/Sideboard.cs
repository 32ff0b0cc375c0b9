/*
 * Card stack for the sideboard. Create builds a new GameObject that carries the component, and
 * AddCard stamps each card's Location as Sideboard before the base CardStack insert.
 */
using UnityEngine;

namespace PRIDEREN.Model
{
    using PRIDEREN.Data;

    public class Sideboard : CardStack
    {
        public static Sideboard Create()
        {
            GameObject go = new GameObject("Sideboard");
            Sideboard s = go.AddComponent<Sideboard>();

            return s;
        }

        public override bool AddCard(Card card, StackPosition position = StackPosition.Last)
        {
            card.Location = LocationType.Sideboard;

            return base.AddCard(card, position);
        }
    }
}
