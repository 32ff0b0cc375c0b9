/*
 * Moves targeted cards, supports and creatures under another player's control. DoResolve picks the
 * receiving controller. Cards and supports that are off the battlefield and out of exile go
 * through the card overload of DoGainControl, but only for a permanent duration. Battlefield
 * creatures go through the creature overload, either under a Charmed effect that records the
 * previous controller or after losing their activated abilities. The card overload rehomes a card,
 * and any double-sided sibling, into a chosen zone; the creature overload recasts it, merges it
 * into a charmed copy, or adds it to the battlefield.
 */
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lorrorio.Core;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.GainControl)]
    public class GainControlAction : ActionBase
    {
        public GainControlAction()
        {
        }

        public override IEnumerator DoResolve(Abilities.AbilityEventData abilityEventData, Data.ActionData actionData, Abilities.TargetGroup targetGroup, ActionContext context)
        {
            // Count works as a selector: 0 gives control to the ability's source controller, and
            // any other value gives it to the player after the source's player Id.
            Controller.PlayerController pNewController = 
                (actionData.Count == 0 ? abilityEventData.SourceController : GameController.GetNextPlayerController(abilityEventData.SourceController.Player.Id));

            // Cards move only for permanent durations and only when off the battlefield and out of
            // exile; the destination is the action's LocationType.
            for (int i = 0; i < targetGroup.Cards.Count; i++) {
                if (CanTakeControlPermanent(targetGroup.Cards[i], actionData)) {
                    yield return CoreTask.Wrap(DoGainControl(pNewController, targetGroup.Cards[i], actionData.LocationType));
                }
            }

            for (int i = 0; i < targetGroup.Supports.Count; i++) {
                if (CanTakeControlPermanent(targetGroup.Supports[i].Card, actionData)) {
                    yield return CoreTask.Wrap(DoGainControl(pNewController, targetGroup.Supports[i].Card, actionData.LocationType));
                }
            }

            for (int i = 0; i < targetGroup.Creatures.Count; i++) {
                // Battlefield creatures go through the creature overload. Others are moved like
                // cards, but only for a permanent duration, and are skipped otherwise.
                if (targetGroup.Creatures[i].Card.Location == LocationType.Battlefield) {
                    Model.Creature creature = targetGroup.Creatures[i];
                    EffectController effectController = creature.GetComponent<EffectController>();
                    bool effectPermanent = false;
                    // The Charmed path is taken for temporary control, or when the effect must end
                    // with the card, as long as the new side has no charmed creature with the same
                    // StaticID. If such a copy exists, the else branch runs instead.
                    if ((actionData.DurationType != DurationType.Permanent || actionData.DestroyEffectWithCard)
                        && !alreadyHasCharmedInTheOtherside(pNewController, creature)) {
                        Charmed charmedEffect = effectController.GetOrAddEffect<Charmed>(abilityEventData.SourceController, abilityEventData.SourceCard, 
                                                                                         actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        charmedEffect.PreviousController = creature.Card.Controller;
                        charmedEffect.SourceController = abilityEventData.SourceController;
                        charmedEffect.SourceCard = abilityEventData.SourceCard;
                        // Do not destroy the normal abilities when charmed
                    } else {
                        // This branch removes every ActivatedAbility component from the card
                        // before it changes sides.
                        Model.ActivatedAbility[] activatedAbilities = creature.Card.GetComponents<Model.ActivatedAbility>();
                        for (int j = 0; j < activatedAbilities.Length; j++) {
                            UnityEngine.Object.Destroy(activatedAbilities[j]);
                        }
                        effectPermanent = true;
                    } 
                    // Permanent is true only for the else branch without DestroyEffectWithCard.
                    // For example, a charmed copy already on the other side with
                    // DestroyEffectWithCard set gives false, so the creature overload merges the
                    // creature into that copy.
                    yield return CoreTask.Wrap(DoGainControl(pNewController, creature, effectPermanent && !actionData.DestroyEffectWithCard));

                } else if (actionData.DurationType == DurationType.Permanent){
                    yield return CoreTask.Wrap(DoGainControl(pNewController, targetGroup.Creatures[i].Card, actionData.LocationType));
                }
            }
            yield break;
        }

        private bool CanTakeControlPermanent(Card pCard, ActionData actionData)
        {
            // True only for a permanent duration with the card outside both the battlefield and
            // exile: a graveyard card with Permanent qualifies, while a battlefield or exiled card
            // never does.
            return (!(pCard.Location == LocationType.Battlefield || pCard.Location == LocationType.Exile) && actionData.DurationType == DurationType.Permanent);
        }

        /// <summary>
        /// Looks on the given controller's battlefield for a creature that shares the StaticID and
        /// already carries a charm.
        /// </summary>
        private bool alreadyHasCharmedInTheOtherside(PlayerController pPlayerController, Creature pCreature) {

            List<Creature> battlefieldCreatures = pPlayerController.BattlefieldController.Battlefield.GetCreatures();

            for (int i = 0; i < battlefieldCreatures.Count; i++) {
                Creature tCreature = battlefieldCreatures[i];
                if (tCreature.Card.StaticID.Equals(pCreature.Card.StaticID) && tCreature.HasCharmed) {
                    return true;
                }
            }
            return false;
        }

        public static IEnumerator DoGainControl(PlayerController playerController, Card card, LocationType moveTo)
        {
            // Captured before Owner is reassigned so that the old side's view can be refreshed at
            // the end.
            PlayerController previousController = card.Owner;
            card.Owner = playerController;

            //Adding the sibling card to the sideboard.
            DoubleSidedBase transformEffect = card.GetComponent<DoubleSidedBase>();
            // The starting location is kept because card may be replaced by its sibling, and later
            // checks need to know where the card was.
            LocationType eCardLocation = card.Location;
            if (transformEffect != null) {
                //Handling the double sided card
                transformEffect.SourceCard.Owner = playerController;
                // The sibling goes to the new owner's sideboard whatever the card's location is.
                playerController.Player.Sideboard.AddCard(transformEffect.SourceCard, StackPosition.Last);

                //But do not drag it if is a spliCard//And not a transformed card anymore
                if (((transformEffect is Aftermath && eCardLocation == LocationType.Graveyard)
                    || !card.IsSplitCard())
                    ) {                    
                    // Applies only to cards off the battlefield. When the card was also not in the
                    // library, the rest of the method moves the sibling SourceCard instead of the
                    // card that was cleared.
                    if (eCardLocation != LocationType.Battlefield) {
                        //Adding this card back to the sideboard and clearing it
                        //this is to be able to remove the card from whatever location it is
                        playerController.Player.Sideboard.AddCard(card, StackPosition.Last);
                        yield return CoreTask.Wrap(playerController.CardController.DoClearCard(card, false, false));

                        if (eCardLocation != LocationType.Library) {
                            card = transformEffect.SourceCard;
                        }
                    }
                }
            }

            //If the card is currently in the library, load up the front side. Cards in the library can only be
            //Loaded as the front facing
            if (eCardLocation == LocationType.Library) {
                playerController.CardController.LoadCardArt(card);
            }

            // Tokens are never sent to hand; such a request moves them to exile instead.
            if (moveTo == LocationType.Hand && card.IsToken) {
                moveTo = LocationType.Exile;
            }

            
            // The notification uses the location the card held before the move and is sent through
            // the card's Controller.
            if (eCardLocation == LocationType.Exile) {
                card.Controller.CardController.OnExileChange(card);
            } else if (eCardLocation == LocationType.Graveyard) {
                card.Controller.CardController.OnGraveyardChange(card);
            }

            // Battlefield, and any other value without a case, moves nothing; only Owner and the
            // views change.
            switch (moveTo) {
                case LocationType.Library:
                    playerController.Player.MoveCardToLibrary(card, StackPosition.First);
                    break;
                case LocationType.Hand:
                    card.Castable.AutoCastEnabled = Constants.kAutoCast;
                    playerController.Player.MoveCardToHand(card);
                    break;
                case LocationType.Graveyard:
                    playerController.Player.MoveCardToGraveyard(card, StackPosition.Last);
                    playerController.CardController.OnGraveyardChange(card);
                    break;
                // None keeps library cards in the library, on top, and sends every other card to
                // hand with auto-cast reset to the default.
                case LocationType.None:
                    if (eCardLocation == LocationType.Library) {
                        playerController.Player.MoveCardToLibrary(card, StackPosition.First);
                    } else {
                        card.Castable.AutoCastEnabled = Constants.kAutoCast;
                        playerController.Player.MoveCardToHand(card);
                    }
                    break;
                case LocationType.Exile:
                    playerController.Player.MoveCardToExile(card);
                    playerController.CardController.OnExileChange(card);
                    break;
                case LocationType.Swap:
                    playerController.Player.MoveCardToSwap(card);
                    break;
            }

            previousController.UpdateView(false);
            playerController.UpdateView(false);
            yield break;
        }

        /// <summary>
        /// With the defaults this is a non-permanent change of sides. Permanent reassigns Owner and
        /// recasts the card; returning only affects the recast of a card that is not on the
        /// battlefield.
        /// </summary>
        public static IEnumerator DoGainControl(PlayerController playerController, Creature creature, bool permanent = false, bool returning = false) {

            PlayerController previousController = creature.Card.Owner;

            // Destroyed or exiled creatures stay where they are, and nothing else happens.
            if (creature.IsDestroyed || creature.Card.Location == LocationType.Exile) {
                yield break;
            }
                

            CoreTaskGroup taskGroup = new CoreTaskGroup();

            EffectController effectController = creature.Card.GetComponent<EffectController>();

            if (taskGroup.ShouldWait()) {
                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(taskGroup.Wait());
            }

            if (permanent) {
                creature.Card.Owner = playerController;

                //Adding the sibling card to the sideboard.
                EvergreenTransform transformEffect = effectController.GetComponent<EvergreenTransform>();
                // Double-sided and meld siblings follow the creature into the new owner's
                // sideboard.
                if (transformEffect != null) {
                    transformEffect.SourceCard.Owner = playerController;
                    playerController.Player.Sideboard.AddCard(transformEffect.SourceCard, StackPosition.Last);
                }

                //Adding the sibling card to the sideboard.
                Meld meld = effectController.GetComponent<Meld>();
                if (meld != null) {
                    meld.SourceCard.Owner = playerController;
                    playerController.Player.Sideboard.AddCard(meld.SourceCard, StackPosition.Last);
                }
                // Off the battlefield, the fourth DoCastCard argument is the inverse of returning;
                // on the battlefield it is always false.
                if (creature.Card.Location != LocationType.Battlefield) {
                    yield return CoreTask.Wrap(playerController.CardController.DoCastCard(creature.Card, false, false, !returning, -1, true, false, null));
                } else {
                    yield return CoreTask.Wrap(playerController.CardController.DoCastCard(creature.Card, false, false, false, -1, true, false, null));
                }

            } else {

                List<Creature> playerBattlefieldCreatures = playerController.BattlefieldController.Battlefield.GetCreatures();

                for (int i = 0; i < playerBattlefieldCreatures.Count; i++) {
                    Creature tCreature = playerBattlefieldCreatures[i];
                    // A charmed creature with the same StaticID already on this side absorbs the
                    // incoming creature, so no second copy appears.
                    if (tCreature.Card.StaticID.Equals(creature.Card.StaticID) && tCreature.HasCharmed) {
                        
                        var reinforceEffectController = tCreature.GetComponent<EffectController>();
                        var reinforced = tCreature.GetComponent<Reinforced>();
                        if (reinforced == null) {
                            reinforced = reinforceEffectController.GetOrAddEffect<Reinforced>(tCreature.Card.Owner, tCreature.Card, tCreature.Card, DurationType.Permanent, 0, false);
                        } 
                        // Adds the incoming creature's own reinforcements plus one for the
                        // creature itself: a creature carrying 2 reinforcements raises
                        // ReinforceCount by 3.
                        reinforced.ReinforceCount += GameUtility.GetNumberOfReinforcements(creature) + 1;
                        // The absorbed card goes to the receiving owner's backboard. Static
                        // abilities, OnReinforced triggers and additional reinforced triggers then
                        // run in that order.
                        tCreature.Card.Owner.Player.Backboard.AddCard(creature.Card, StackPosition.Last);
                        previousController.UpdateView(false);
                        playerController.UpdateView(false);

                        yield return CoreTask.Wrap(GameController.Instance.DoStaticAbilities());


                        AbilityEventData abilityEventData = new AbilityEventData();
                        abilityEventData.TriggerController = tCreature.Card.Owner;
                        abilityEventData.TriggerCard = tCreature.Card;
                        abilityEventData.SourceCard = tCreature.Card;
                        abilityEventData.SourceController = tCreature.Card.Owner;
                        yield return CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnReinforced, true));
                        yield return CoreTask.Wrap(tCreature.Card.Owner.CardController.ProcessAdditionalTriggers<AdditionalReinforcedActionTrigger>(tCreature.Card, tCreature.Card.Owner));

                        
                        // Returns before the final view refresh and static pass, because this path
                        // already ran both.
                        yield break;
                    }
                }
                // With four or more creatures on the receiving battlefield, the creature is not
                // moved and nothing further runs; three creatures still leave room for a fourth.
                if (playerBattlefieldCreatures.Count >= 4)
                {
                    yield break;
                }
                playerController.BattlefieldController.Battlefield.AddCreature(creature.Card);
            }

            previousController.UpdateView(false);
            playerController.UpdateView(false);
            // Static abilities are reapplied after both views refresh, on every path that reaches
            // this point.
            yield return CoreTask.Wrap(GameController.Instance.DoStaticAbilities());
            yield break;
        }

    }
}
