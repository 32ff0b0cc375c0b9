/*
 * On Awake, when the human player's first card in hand has no remaining casting cost, calls
 * AddManaToCard on that card with colorless and −1, then refreshes the card view. An empty hand
 * skips all of this.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Controller;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Utilities;

public class TutorialArrowManaCost : MonoBehaviour 
{
    private void Awake() 
    {
        PlayerController player = GameController.Instance.GetHumanPlayer();
        List<Card> cards = player.Player.Hand.GetCards();

        if (cards.Count == 0) return;

        if (cards[0].Mana.ConvertedCastingCostRemaining == 0)
        {
            GameUtility.AddManaToCard(cards[0], ManaColor.Colorless, -1);
            player.CardController.UpdateView();
        }
    }
}
