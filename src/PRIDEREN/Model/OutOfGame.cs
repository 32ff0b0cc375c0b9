/*
 * A card stack that marks each added card as out of game. Create makes a new GameObject named
 * "OutOfGame" and attaches this component to it. AddCard sets the card's Location before the base
 * stack stores it.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Model
{
    public class OutOfGame : CardStack
    {
        public OutOfGame()
        {

        }

        public static OutOfGame Create()
        {
            GameObject vStackGameObject = new GameObject("OutOfGame");
            // A component has to come from AddComponent on a GameObject, so Create is the way to
            // get a usable instance.
            OutOfGame vOutOfGame = vStackGameObject.AddComponent<OutOfGame>();

            return vOutOfGame;
        }

        public override bool AddCard(Card card, StackPosition position = StackPosition.Last)
        {
            // The location is set even if the base AddCard then returns false.
            card.Location = LocationType.OutOfGame;
            return base.AddCard(card, position);
        }
    }
}
