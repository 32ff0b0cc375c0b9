/*
 * Resolves a gain-evergreen action by adding the keyword effect named by actionData.EvergreenType
 * to its targets. Target players get it only for Hexproof and PreventDamage. Target creatures,
 * supports and plain cards are merged into one list without duplicates. Each card may be
 * redirected to a transform source or to a same-titled battlefield creature, then given the effect
 * through its EffectController, with extra setup for several keyword types. Reinforced also runs
 * replacement, tutorial, OnReinforced, ascend and additional-reinforce steps. If any card newly
 * gained the effect, or the type is Adapted, OnCardGainEvergreen triggers fire once at the end.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Actions
{
    /// <summary>
    /// The attribute ties this resolver to ActionType.GainEvergreen, so actions of that type are
    /// resolved by the coroutine below.
    /// </summary>
    [ActionResolver(ActionType.GainEvergreen)]
    public class GainEvergreenAction : ActionBase
    {
        /// <summary>
        /// Runs as a coroutine: every animation, pause and nested task is yielded in turn, so later
        /// targets and triggers only proceed after earlier ones finish.
        /// </summary>
        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            // Shared by every card below and holds the latest card's result; every card's result
            // is collected for the OnCardGainEvergreen check at the end, so any card that gained
            // the effect fires the trigger.
            bool evergreenNewlyCreated = false;
            // ORed with each card's result after its keyword branch, so it stays true once any
            // card gains the effect fresh.
            bool anyEvergreenNewlyCreated = false;
            // Only these two keywords apply to players. The player loop never touches the two
            // flags above, so a player-only gain does not fire OnCardGainEvergreen.
            if (actionData.EvergreenType == EvergreenType.Hexproof || actionData.EvergreenType == EvergreenType.PreventDamage)
            {
                for (int i = 0; i < targetGroup.Players.Count; i++)
                {
                    PlayerController targetPlayer = targetGroup.Players[i];
                    EffectController effectController = targetPlayer.GetComponent<EffectController>();
                    System.Type type = EffectUtility.GetTypeFromEvergreen(actionData.EvergreenType);
                    // Read before GetOrAddEffect so it reflects the state before this action; it
                    // decides whether the half-second pause plays.
                    bool alreadyHasEvergreen = targetPlayer.GetComponent(type) != null;
                    IEffect effect = effectController.GetOrAddEffect(type, abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                    // A non-static gain always refreshes the view and plays the sound. A static
                    // trigger, which may re-apply an effect already present, does so only when the
                    // effect was newly created.
                    if (!abilityEventData.StaticTriggger || (abilityEventData.StaticTriggger && effect.NewlyCreated))
                    {
                        targetPlayer.BattlefieldController.UpdateView(true);
                        SingletonBehaviour<GameSFXFactory>.Instance.PlayAddLoseEvergreen();
                        // The pause plays only for a first-time gain on an animated player;
                        // re-gaining an existing keyword refreshes without waiting.
                        if (!alreadyHasEvergreen && targetPlayer.Animated)
                        {
                            yield return new WaitForSeconds(0.5f);
                        }
                    }
                }
            }
            // Collects each target card once, in order: creatures, then supports, then plain
            // cards. A card named in both Creatures and Cards is processed a single time.
            List<Card> cards = new List<Card>();
            for (int i = 0; i < targetGroup.Creatures.Count; i++)
            {
                Card targetCard = targetGroup.Creatures[i].Card;
                if (!cards.Contains(targetCard))
                {
                    cards.Add(targetCard);
                }
            }
            for (int i = 0; i < targetGroup.Supports.Count; i++)
            {
                Card targetCard = targetGroup.Supports[i].Card;
                if (!cards.Contains(targetCard))
                {
                    cards.Add(targetCard);
                }
            }
            for (int i = 0; i < targetGroup.Cards.Count; i++)
            {
                Card targetCard = targetGroup.Cards[i];
                if (!cards.Contains(targetCard))
                {
                    cards.Add(targetCard);
                    // A split card also brings its source card into the list, so both halves
                    // receive the effect.
                    if (targetCard.IsSplitCard())
                    {
                        cards.Add(targetCard.GetSplitCard().SourceCard);
                    }
                }
            }
            for (int i = 0; i < cards.Count; i++)
            {
                Card card = cards[i];
                if (card != null)
                {
                    // A non-split card in the sideboard that carries an EvergreenTransform with a
                    // source is swapped for that source card, and the effect goes there.
                    if (card.Location == LocationType.Sideboard && card.IsSplitCard() == false)
                    {
                        EvergreenTransform evergreenTransform = card.GetComponent<EvergreenTransform>();
                        if (evergreenTransform != null && evergreenTransform.SourceCard != null)
                        {
                            card = evergreenTransform.SourceCard;
                        }
                    }
                    EffectController effectController = card.GetComponent<EffectController>();
                    Card masterCard = null;
                    // On the battlefield, the owner's creatures are searched by the card's title;
                    // if a different card with that title is found, it and its EffectController
                    // take the effect instead.
                    if (card.Location == LocationType.Battlefield)
                    {
                        masterCard = card.Owner.Player.Battlefield.Creatures.FindCardByName(card.Data.Title);
                    }
                    if (masterCard != null && masterCard != card)
                    {
                        card = masterCard;
                        effectController = card.GetComponent<EffectController>();
                    }
                    System.Type type = EffectUtility.GetTypeFromEvergreen(actionData.EvergreenType);
                    // Checked on the final target card before the effect is added, so it means the
                    // card had this keyword before this action.
                    bool alreadyHasEvergreen = card.HasAnyEvergreens(new List<EvergreenType>() { actionData.EvergreenType });
                    if (actionData.EvergreenType == EvergreenType.Regeneration)
                    {
                        Regeneration regenerationEffect = effectController.GetOrAddEffect<Regeneration>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        // Regeneration and Indestructible store an amount from GetCountValue on
                        // the effect, whether it is new or already present.
                        regenerationEffect.Amount = AbilityUtils.GetCountValue(abilityEventData, actionData);
                        evergreenNewlyCreated = regenerationEffect.NewlyCreated;
                    }
                    else if (actionData.EvergreenType == EvergreenType.Indestructible)
                    {
                        Indestructible indestructibleEffect = effectController.GetOrAddEffect<Indestructible>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        indestructibleEffect.Amount = AbilityUtils.GetCountValue(abilityEventData, actionData);
                        evergreenNewlyCreated = indestructibleEffect.NewlyCreated;
                    }
                    else if (actionData.EvergreenType == EvergreenType.Reinforced)
                    {
                        // This call passes false for the static-trigger flag rather than
                        // abilityEventData.StaticTriggger.
                        PRIDEREN.Effects.Reinforced reinforced = effectController.GetOrAddEffect<PRIDEREN.Effects.Reinforced>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, false);
                        // A stackable action counts as a fresh gain even when the effect already
                        // existed, so the view refresh and the final trigger still run.
                        evergreenNewlyCreated = reinforced.NewlyCreated || actionData.EffectIsStackable;
                        if (card.Controller != null)
                        {
                            // Nothing more happens for an existing, non-stackable Reinforced
                            // effect.
                            if (reinforced.NewlyCreated || actionData.EffectIsStackable)
                            {
                                int iReinforceCount = AbilityUtils.GetCountValue(abilityEventData, actionData, 1);
                                // Stacking adds to the count on an existing effect. For example, a
                                // count of 3 plus a gain of 2 gives 5. A new effect starts from
                                // the gained value, with 1 passed as the third argument to
                                // GetCountValue.
                                if (actionData.EffectIsStackable && !reinforced.NewlyCreated)
                                {
                                    reinforced.ReinforceCount += iReinforceCount;
                                }
                                else
                                {
                                    reinforced.ReinforceCount = iReinforceCount;
                                }
                                // A creature only redraws. A support, tried when there is no
                                // Creature component, reinforces its shield stat and resets its
                                // countdown.
                                Creature pCreature = card.GetComponent<Creature>();
                                Support pSupport = null;
                                if (pCreature != null)
                                {
                                    pCreature.UpdateView();
                                }
                                else
                                {
                                    pSupport = card.GetComponent<Support>();
                                    if (pSupport != null)
                                    {
                                        pSupport.Stats.ReinforceShield();
                                        pSupport.ResetCountdown();
                                    }
                                }
                                // Supports play a board shield animation and everything else plays
                                // the reinforce VFX; a task is awaited only when Prime returns
                                // true.
                                if (card.Controller.Animated)
                                {
                                    CoreTask task;
                                    if (pSupport != null)
                                    {
                                        task = CoreTask.Wrap(
                                            card.Controller.BoardController.BoardView.DoAnimateSupportShieldReinforced(pSupport)
                                        );
                                    }
                                    else
                                    {
                                        task = CoreTask.Wrap(VFXFactory.DoReinforceVFX(card));
                                    }
                                    if (task.Prime())
                                    {
                                        yield return CoroutineHelper.Instance.StartCoroutine(task);
                                    }
                                }
                                // Trigger data for the reinforce follow-ups, with this card and
                                // its controller as the trigger.
                                AbilityEventData reinforceAbility = new AbilityEventData();
                                reinforceAbility.TriggerController = card.Controller;
                                reinforceAbility.TriggerCard = card;
                                WouldReinforceReplacementTrigger replacement = card.GetActiveReplacementTrigger<WouldReinforceReplacementTrigger>();
                                // When a WouldReinforce replacement is active, its Instead actions
                                // run in list order in place of the tutorial, OnReinforced, ascend
                                // and additional-action steps below.
                                if(null != replacement)
                                {
                                    reinforceAbility.SourceCard = card;
                                    reinforceAbility.SourceController = card.Controller;
                                    List<ActionData> lInstead = replacement.Instead;
                                    foreach (ActionData instead in lInstead)
                                    {
                                        // Conditions are checked against the original
                                        // abilityEventData, while the action runs with
                                        // reinforceAbility.
                                        if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
                                        {
                                            CoreTask task = CoreTask.Wrap(new ActionRunner(reinforceAbility, instead, null).DoExecute(card.Controller.Selector));
                                            if(task.Prime())
                                            {
                                                yield return CoroutineHelper.Instance.StartCoroutine(task);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Runs in order, each awaited before the next: the tutorial
                                    // event, OnReinforced triggers, ascend-state update, then any
                                    // additional reinforce actions.
                                    CoreTask task = CoreTask.Wrap(GameController.TutorialController.OnReinforcedCardTutorialEvent(card.Controller, card));
                                    if(task.Prime())
                                    {
                                        yield return CoroutineHelper.Instance.StartCoroutine(task);
                                    }
                                    task = CoreTask.Wrap(GameController.DoTriggeredAbilities(reinforceAbility, TriggerType.OnReinforced));
                                    if (task.Prime())
                                    {
                                        yield return CoroutineHelper.Instance.StartCoroutine(task);
                                    }

                                    task = CoreTask.Wrap(card.Controller.CardController.UpdateAscendState(null));
                                    if (task.Prime())
                                    {
                                        yield return CoroutineHelper.Instance.StartCoroutine(task);
                                    }

                                    // Each AdditionalReinforcedActionTrigger on the card gets its
                                    // own event data, sourced and triggered by this card. Its
                                    // actions run in list order when their conditions pass.
                                    AdditionalReinforcedActionTrigger[] additionalTriggers = card.GetComponents<AdditionalReinforcedActionTrigger>();
                                    for(int j = 0; j < additionalTriggers.Length; ++j)
                                    {
                                        AbilityEventData additionalAbilityEventData = new AbilityEventData();
                                        additionalAbilityEventData.TriggerController = card.Controller;
                                        additionalAbilityEventData.TriggerCard = card;

                                        additionalAbilityEventData.SourceCard = card;
                                        additionalAbilityEventData.SourceController = card.Controller;

                                        List<ActionData> additionalActions = additionalTriggers[j].AdditionalActions;
                                        foreach (ActionData additionalAction in additionalActions)
                                        {
                                            if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
                                            {
                                                task = CoreTask.Wrap(new ActionRunner(additionalAbilityEventData, additionalAction, null).DoExecute(card.Controller.Selector));
                                                if (task.Prime())
                                                {
                                                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                    else if (actionData.EvergreenType == EvergreenType.Haste)
                    {
                        Haste hasteEffect = effectController.GetOrAddEffect<Haste>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        evergreenNewlyCreated = hasteEffect.NewlyCreated;
                        // The haste VFX plays only for a summoning-sick creature that is not
                        // disabled and can attack. ShownVFX is set for any summoning-sick
                        // creature, even when the VFX is skipped.
                        if (card.IsCreature)
                        {
                            Creature creature = card.GetComponent<Creature>();
                            if (creature.SummoningSickness)
                            {
                                if (!creature.IsDisabled && !creature.HasCantAttack)
                                {
                                    if (creature.Card != null)
                                    {
                                        VFXFactory.StartCoroutine(VFXFactory.CreateHasteAction(creature.Card, 0.3f));
                                    }
                                }
                                hasteEffect.ShownVFX = true;
                            }
                        }
                    }
                    else if (actionData.EvergreenType == EvergreenType.Cycle)
                    {
                        Cycle cycleEffect = effectController.GetOrAddEffect<Cycle>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        evergreenNewlyCreated = cycleEffect.NewlyCreated;
                        // The cycle cost is taken straight from Count, overwriting any earlier
                        // cost on an existing effect.
                        cycleEffect.Cost = actionData.Count;
                    }
                    else if (actionData.EvergreenType == EvergreenType.Awaken)
                    {
                        Awaken awakenColorless = effectController.GetOrAddEffect<Awaken>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        evergreenNewlyCreated = awakenColorless.NewlyCreated;
                        ManaData newManaData = awakenColorless.Mana;
                        int iCountValue = actionData.Count;
                        // Awaken stores Count as a negative colorless mana amount. For example,
                        // Count 2 sets Colorless to -2. The struct copy is edited and then
                        // assigned back to Mana.
                        newManaData.Colorless = (iCountValue * -1);
                        awakenColorless.Mana = newManaData;
                    }
                    else if (actionData.EvergreenType == EvergreenType.Generic)
                    {
                        GenericEvergreen genericEvergreen = effectController.GetOrAddEffect<GenericEvergreen>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        evergreenNewlyCreated = genericEvergreen.NewlyCreated;
                        // The generic keyword's Prefix is the action's ContextString.
                        genericEvergreen.Prefix = actionData.ContextString;
                    }
                    else if (actionData.EvergreenType == EvergreenType.CantBeDestroyed)
                    {
                        // Only supports receive CantBeDestroyed; other cards get no effect from
                        // this branch.
                        if (card.IsSupport)
                        {
                            CantBeDestroyed cantBeDestroyedEffect = effectController.GetOrAddEffect<CantBeDestroyed>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                            evergreenNewlyCreated = cantBeDestroyedEffect.NewlyCreated;
                        }
                    }
                    else if (actionData.EvergreenType == EvergreenType.CantBeExiled)
                    {
                        CantBeExiled cantBeExiledEffect = effectController.GetOrAddEffect<CantBeExiled>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        evergreenNewlyCreated = cantBeExiledEffect.NewlyCreated;
                    }
                    else if (actionData.EvergreenType == EvergreenType.Adapted)
                    {
                        // Adapted passes the source card where other branches pass actionData.
                        // Each resolution plays the adapt trail from the trail origin to the
                        // creature and bumps the count with AddCount, even on an existing effect.
                        AdaptedEffect adaptedEffect = effectController.GetOrAddEffect<AdaptedEffect>(abilityEventData.SourceController, abilityEventData.SourceCard, abilityEventData.SourceCard, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        evergreenNewlyCreated = adaptedEffect.NewlyCreated;
                        Creature creature = card.GetComponent<Creature>();
                        Vector3 origin = GetTrailOrigin(abilityEventData);
                        Vector3 destination = VFXFactory.GetCardPosition(creature.Card);
                        VFXFactory.StartCoroutine(VFXFactory.CreateModifyStatAdapt(origin, destination, true, false));
                        adaptedEffect.AddCount();
                    }
                    else if (actionData.EvergreenType == EvergreenType.Addendum)
                    {
                        ActionData sourceAction = actionData;
                        AddendumEffect addendumEffect = effectController.GetOrAddEffect<AddendumEffect>(abilityEventData.SourceController, abilityEventData.SourceCard, sourceAction, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        evergreenNewlyCreated = addendumEffect.NewlyCreated;
                    }
                    else if (actionData.EvergreenType == EvergreenType.Riot)
                    {
                        ActionData sourceAction = actionData;
                        RiotEffect riotEffect = effectController.GetOrAddEffect<RiotEffect>(abilityEventData.SourceController, abilityEventData.SourceCard, sourceAction, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        evergreenNewlyCreated = riotEffect.NewlyCreated;
                    }
                    else
                    {
                        // Any other keyword is added by the effect type mapped from EvergreenType,
                        // with no extra setup.
                        IEffect effect = effectController.GetOrAddEffect(type, abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                        evergreenNewlyCreated = effect.NewlyCreated;
                    }
                    anyEvergreenNewlyCreated |= evergreenNewlyCreated;
                    if (card != null && card.Controller != null)
                    {
                        // Uses the same rule as players: static triggers refresh visuals only for
                        // newly created effects.
                        if (!abilityEventData.StaticTriggger || (abilityEventData.StaticTriggger && evergreenNewlyCreated))
                        {
                            card.Controller.BattlefieldController.UpdateView(true);
                            SingletonBehaviour<GameSFXFactory>.Instance.PlayAddLoseEvergreen();
                            if (!alreadyHasEvergreen && card.Controller.Animated)
                            {
                                // A first-time gain pauses on the battlefield. In hand, it shows a
                                // trail to the mini card view and then waits 0.2 seconds. Other
                                // locations get no pause.
                                if (card.Location == LocationType.Battlefield)
                                {
                                    yield return new WaitForSeconds(0.5f);
                                }
                                else if (card.Location == LocationType.Hand)
                                {
                                    // The trail points -1 for the first player and 1 otherwise, so
                                    // it bends toward the correct side of the board.
                                    int iDirection = card.Controller.GameController.GetIndexForPlayer(card.Controller.Player) == (int)PlayerType.FirstPlayer ? -1 : 1;
                                    CoreTask pTask = CoreTask.Wrap(card.Controller.CardController.MiniCardHandView.ShowTrailToMiniCardView(GetTrailOrigin(abilityEventData), card, iDirection));
                                    if (pTask.Prime())
                                    {
                                        yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                                    }
                                    yield return new WaitForSeconds(0.2f);
                                }
                            }
                            // Gaining Defender, Reach or Vigilance reorders the controller's
                            // battlefield creatures, and the action waits for that to finish.
                            if (actionData.EvergreenType == EvergreenType.Defender || actionData.EvergreenType == EvergreenType.Reach || actionData.EvergreenType == EvergreenType.Vigilance)
                            {
                                CoreTask task = CoreTask.Wrap(card.Controller.BattlefieldController.DoReorderCreatures());
                                if (task.Prime())
                                {
                                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                                }
                            }
                        }
                    }
                }
            }
            bool bDoTrigger = false;
            // Adapted always fires the trigger, since every resolution raises its count even when
            // the effect already existed.
            if(anyEvergreenNewlyCreated || actionData.EvergreenType == PRIDEREN.Data.EvergreenType.Adapted)
            {
                bDoTrigger = true;
            }
            if(bDoTrigger)
            {
                // Polls once per frame until the source controller stops reclaiming, so triggers
                // do not start during a reclaim.
                while (abilityEventData.SourceController.IsReclaiming())
                {
                    yield return null;
                }
                // The trigger data carries the gained keyword, so OnCardGainEvergreen abilities
                // can read which evergreen was added.
                AbilityEventData pTriggerAbility = CreateTriggerAbilityData(abilityEventData);
                pTriggerAbility.EvergreenType = actionData.EvergreenType;
                CoreTask task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(pTriggerAbility, PRIDEREN.Data.TriggerType.OnCardGainEvergreen));
                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }

                // The tutorial hook runs only after the triggered abilities finish.
                task = CoreTask.Wrap(GameController.Instance.TutorialController.OnCardGainEvergreen(abilityEventData.SourceCard, abilityEventData.SourceController));
                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }
            }
        }
    }
}
