/*
 * Rather than picking one choice, it orders every candidate by score, highest first, and
 * dispatches a slot swap for each in turn. The slots are numbered upward from 0. For example,
 * scores 0.9, 0.4 and 0.7 send their cards to slots 0, 2 and 1.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;

using RalvoTo.DecisionFlex;

namespace PRIDEREN.DecisionFlex
{
	public class CardSwapSelector : ActionSelector
    {
        public CardSwapSelector()
        {
        }

        public override ActionSelection Select(IList<ActionSelection> choices)
        {
            var choicesOrdered = choices.OrderByDescending(action => action.Score);
            int startSlot = 0;
            foreach (var a in choicesOrdered)
            {
                var playerController = a.Context.GetContext<PlayerController>("Player");
                var card = a.Context.GetContext<Card>("Card");
                playerController.GetComponent<InputControllerBase>().Dispatcher.OnSwapCardSlots.Invoke(playerController.Player.Id, card.Id, startSlot);
                startSlot++;
            }
            // The swaps are already dispatched as side effects, so no single selection is
            // returned.
            return ActionSelection.Invalid;
        }
    }
}
