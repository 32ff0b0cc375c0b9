/*
 * Card stack for swapped cards. Create makes a GameObject named Swap with this component, and
 * AddCard marks each card's Location as Swap before inserting it.
 */
using UnityEngine;

namespace PRIDEREN.Model
{
    using PRIDEREN.Data;

    public class Swap : CardStack
    {
        public static Swap Create()
        {
            GameObject go = new GameObject("Swap");
            Swap s = go.AddComponent<Swap>();

            return s;
        }

        public override bool AddCard(Card card, StackPosition position = StackPosition.Last)
        {
            card.Location = LocationType.Swap;

            return base.AddCard(card, position);
        }
    }
}
