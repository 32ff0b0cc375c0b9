using UnityEngine;

namespace PRIDEREN.Model
{
    using PRIDEREN.Data;

    /// <summary>
    /// Holding pile that records where a card came from before it was staged.
    /// </summary>
    public class Staging : CardStack
    {
        public static Staging Create()
        {
            GameObject go = new GameObject("Staging");
            Staging s = go.AddComponent<Staging>();

            return s;
        }

        public override bool AddCard(Card card, StackPosition position = StackPosition.Last)
        {
            // When adding a card in Staging, we want to set its PreviousLocation if it's not already in staging. 
            if (card.Location != LocationType.Staging)
            {
                card.PreviousLocation = card.Location;
            }
            card.Location = LocationType.Staging;

            return base.AddCard(card, position);
        }
    }
}
