/*
 * Holds the decision actions that carry out an AI choice. Each action reads typed values from the
 * decision context by string key, such as "Player", "Card" or "GemSwapOutcome", so whatever builds
 * the context must store those keys first. Most actions then fire an event on the dispatcher of
 * the player's InputControllerBase, as a human input would. Targeting instead calls the player's
 * selector. The planeswalker ability action raises an event on a fullscreen view found in the
 * scene.
 */
using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;

using RalvoTo.DecisionFlex;

namespace PRIDEREN.DecisionFlex
{
	public class CastCardAction : Action
    {
        public CastCardAction() { }

        public override void Perform(IContext context)
        {
            var playerController = context.GetContext<PlayerController>("Player");
            var card = context.GetContext<Card>("Card");
            playerController.GetComponent<InputControllerBase>().Dispatcher.OnCastCard.Invoke(playerController.Player.Id, card.Id);
        }
    }

    public class ConfirmSpellAction : Action
    {
        public ConfirmSpellAction() { }

        public override void Perform(IContext context)
        {
        }
    }

    public class SwapCardAction : Action
    {
        public SwapCardAction() { }

        public override void Perform(IContext context)
        {
            var playerController = context.GetContext<PlayerController>("Player");
            var card = context.GetContext<Card>("Card");
            // The destination slot is fixed at 0, so the chosen card always goes to the first
            // slot.
            playerController.GetComponent<InputControllerBase>().Dispatcher.OnSwapCardSlots.Invoke(playerController.Player.Id, card.Id, 0);
        }
    }

    public class SwapGemsAction : Action
    {
        public SwapGemsAction() { }

        public override void Perform(IContext context)
        {
            var playerController = context.GetContext<PlayerController>("Player");
            var gemSwapOutCome = context.GetContext<GemSwapOutcome>("GemSwapOutcome");
            var gemSwap = gemSwapOutCome.GemSwap;

            // Gem coordinates are copied into Vector2 values because the dispatcher event takes
            // vectors. The third argument passed to the event is always true.
            var a = new Vector2(gemSwap.A.X, gemSwap.A.Y);
            var b = new Vector2(gemSwap.B.X, gemSwap.B.Y);

            playerController.GetComponent<InputControllerBase>().Dispatcher.OnSwapGems.Invoke(a, b, true);
        }
    }
    public class TargetAction : Action
    {
        public TargetAction() { }

        public override void Perform(IContext context)
        {
            var playerController = context.GetContext<PlayerController>("Player");

            // With "IsCard" set, a creature component on the card takes priority over a support
            // component. A card with neither selects nothing.
            if (context.GetContext<bool>("IsCard"))
            {
                var card = context.GetContext<Card>("Card");

                var creature = card.GetComponent<Creature>();
                if (null != creature)
                {
                    playerController.Selector.OnSelectCreature(creature);
                    return;
                }

                var support = card.GetComponent<Support>();
                if (null != support)
                {
                    playerController.Selector.OnSelectSupport(support);
                    return;
                }
            }
            else
            {
                // Without "IsCard", the target is read from the "Planeswalker" key, and a null
                // controller leaves nothing selected.
                var targetPlayerController = context.GetContext<PlayerController>("Planeswalker");
                if (null != targetPlayerController)
                {
                    playerController.Selector.OnSelectPlayer(targetPlayerController.Player);
                    return;
                }
            }
        }
    }

    public class UsePlaneswalkerAbilityAction : Action
    {
        public UsePlaneswalkerAbilityAction() { }

        public override void Perform(IContext context)
        {
            var playerController = context.GetContext<PlayerController>("Player");
            var ability = context.GetContext<PlaneswalkerAbilityData>("PlaneswalkerAbility");
            var currentPW = playerController.PlaneswalkerAbilityController;
            // Stays 0 when no ability matches, so an unmatched ability is reported as the first
            // one.
            var index = 0;
            var pwAbilities = currentPW.GetAbilities();
            for (var i = 0; i < pwAbilities.Count; ++i)
            {
                // The first element of each ability entry is compared, and the loop does not
                // break. With duplicates, the last matching index wins: matches at 1 and 3 give 3.
                if (pwAbilities[i][0] == ability) 
                {
                    index = i;
                }
            }
            UGUIPlaneswalkerFullscreenView view = GameObject.FindObjectOfType<UGUIPlaneswalkerFullscreenView>();
            // Nothing happens when no view is in the scene or the event is null.
            if (view != null && view.OnClickAbilityEvent != null)
            {
               view.OnClickAbilityEvent.Invoke(index, currentPW.Planeswalker);
            }
        }
    }
}
