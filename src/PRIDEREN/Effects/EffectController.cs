/*
 * Tracks the effect components attached to one game object and removes them when their lifetime
 * ends. GetOrAddEffect adds a component of the requested effect type to this object and files it
 * in one of five places: a per-card or per-player map keyed by source action for permanent
 * effects, or a list for until-end-of-turn, until-beginning-of-turn or only-this-ability effects.
 * The DoDestroy and Remove coroutines later run each effect's OnRemove routine and wait for it
 * when CoreTask priming reports work, then destroy the component and drop it from its collection.
 * Evergreen helpers strip and restore the object's original evergreen components, and CopyEffects
 * clones another controller's effects onto this object. Static members share one ability flag and
 * one help popup across every controller.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Context;
using PRIDEREN.Model;
using PRIDEREN.View;
using PRIDEREN.Data;
using PRIDEREN.Abilities;
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using PRIDEREN.Conditions;
using PRIDEREN.Controller;
using PathologicalGames;

namespace PRIDEREN.Effects
{
    /// <summary>
    /// Effects created here are components on this same game object, so removing an effect means
    /// destroying that component and also updating the collection that still references it.
    /// </summary>
    public class EffectController : CoreMonoBehaviour
    {
        /// <summary>
        /// Permanent effects whose source is a player rather than a card: one inner map per
        /// controller, keyed by source action, so each controller/action pair holds at most one
        /// effect.
        /// </summary>
        Dictionary<PlayerController, Dictionary<object, IEffect>> _permanentPlayerEffects = new Dictionary<PlayerController, Dictionary<object, IEffect>>();
        /// <summary>
        /// Permanent effects whose source is a card, keyed first by card and then by source action;
        /// HasPermanentEffect and GetOrAddEffect use this map whenever a source card is given.
        /// </summary>
        Dictionary<Card, Dictionary<object, IEffect>> _permanentCardEffects = new Dictionary<Card, Dictionary<object, IEffect>>();
        /// <summary>
        /// Drained by DoDestroyUntilEndOfTurnEffects, which removes an entry when forced or when
        /// its NumTurnsDuration is 1 or less; adding the same instance twice is not prevented.
        /// </summary>
        List<IEffect> _untilEndOfTurnEffects = new List<IEffect>();
        /// <summary>
        /// Counterpart list drained by DoDestroyUntilBeginningOfTurnEffects, with the same per-call
        /// countdown rule.
        /// </summary>
        List<IEffect> _untilBeginningOfTurnEffects = new List<IEffect>();
        /// <summary>
        /// Effects scoped to a single ability activation; adding to it raises the static
        /// m_bAbilityEffectsAdded flag.
        /// </summary>
        List<IEffect> m_lOnlyThisAbilityEffects = new List< IEffect>();
        /// <summary>
        /// Evergreen types this object starts with, recorded without duplicates by
        /// AddOriginalEvergreenEffect.
        /// </summary>
        List<EvergreenType> _originalEvergreenEffects = new List<EvergreenType>();
        /// <summary>
        /// Original evergreen types whose component has been destroyed; ClearOriginalEffect adds
        /// one component back per entry and then empties the list.
        /// </summary>
        List<EvergreenType> _removedOriginalEvergreenEffects = new List<EvergreenType>();
        /// <summary>
        /// Static, so it is shared by every controller instance: one controller registering an
        /// only-this-ability effect makes HasAbilityEffectsAdded true for all, and one call to
        /// DoDestroyOnlyThisAbilityEffects clears it for all.
        /// </summary>
        static Boolean m_bAbilityEffectsAdded = false;

        /// <summary>
        /// Static gate read by ShowEffectHelpPopup; while it is false no popup is spawned.
        /// </summary>
        static private Boolean _canShowHelpPopup = true;

        /// <summary>
        /// View of the most recently spawned help popup that received a parent, shared across all
        /// controllers.
        /// </summary>
        static private UGUIEvergreenHelpPopupGenericView _helpPopupView;

        /// <summary>
        /// Used in the game scene and the upgrade vault; the right-side offset below is -2 times
        /// this x, and the menu pair further down is exactly one eighth of the game-scene pair.
        /// </summary>
        static private Vector3 _evergreenPopupGameSceneOffset = new Vector3(66f, 20f, 0f);
        static private Vector3 _evergreenPopupGameSceneRightOffset = new Vector3(-132f, 0f, 0f);
        static private Vector3 _evergreenPopupMenuOffset = new Vector3(8.25f, 2.5f, 0f);
        static private Vector3 _evergreenPopupMenuRightOffset = new Vector3(-16.5f, 0f, 0f);

        /// <summary>
        /// Returns the card's inner map, creating and storing an empty one on first lookup, so even
        /// a plain query leaves an entry for the card in _permanentCardEffects. A null card would
        /// throw in the dictionary lookup; HasPermanentEffect and GetOrAddEffect send a null card
        /// to the player map instead.
        /// </summary>
        Dictionary<object, IEffect> GetPermanentCardEffects(Card sourceCard)
        {
            Dictionary<object, IEffect> dic;

            if (!_permanentCardEffects.TryGetValue(sourceCard, out dic))
            {
                dic = new Dictionary<object, IEffect>();
                _permanentCardEffects.Add(sourceCard, dic);
            }

            return dic;
        }

        /// <summary>
        /// Same create-on-read behaviour as GetPermanentCardEffects, for player-sourced permanents
        /// keyed by controller.
        /// </summary>
        Dictionary<object, IEffect> GetPermanentPlayerEffects(PlayerController sourceController)
        {
            Dictionary<object, IEffect> dic;

            if (!_permanentPlayerEffects.TryGetValue(sourceController, out dic))
            {
                dic = new Dictionary<object, IEffect>();
                _permanentPlayerEffects.Add(sourceController, dic);
            }

            return dic;
        }

        /// <summary>
        /// A null card means the effect is player-sourced, so the controller map is searched;
        /// otherwise only the card map is consulted and sourceController plays no part.
        /// </summary>
        public bool HasPermanentEffect(PlayerController sourceController, Card sourceCard, object sourceAction)
        {
            if (null == sourceCard)
            {
                return null != GetPermanentPlayerEffect(sourceController, sourceAction);
            }

            return null != GetPermanentCardEffect(sourceCard, sourceAction);
        }

        /// <summary>
        /// Finds or creates an effect component of the given type and files it by duration. A
        /// permanent effect is reused when an entry already exists for its card-or-controller and
        /// action, and then NewlyCreated is cleared instead of the icon animation being set. Every
        /// other duration adds a fresh component. The result is cast to EffectBase, so the type
        /// must derive from it. Any duration other than Permanent, UntilEndOfTurn and
        /// OnlyThisAbility, OnlyOnce included, falls through to the until-beginning-of-turn list.
        /// </summary>
        public IEffect GetOrAddEffect(Type type, PlayerController sourceController, Card sourceCard, object sourceAction,
            DurationType duration, int iNumTurnsDuration, bool staticTrigger)
        {
            IEffect effect;

            if (DurationType.Permanent == duration)
            {
                if (null == sourceCard)
                {
                    effect = GetPermanentPlayerEffect(sourceController, sourceAction);

                    if (null == effect)
                    {
                        // The new component is registered under the same action key that the
                        // lookup above missed, so the next call with this pair returns it.
                        effect = (IEffect)gameObject.AddComponent(type);
                        ((EffectBase)effect).ShownIconAnimation = true;
                        RegisterPermanentPlayerEffect(effect, sourceController, sourceAction);
                    }
                    else 
                    {
                        ((EffectBase)effect).NewlyCreated = false;
                    }
                }
                else
                {
                    effect = GetPermanentCardEffect(sourceCard, sourceAction);

                    if (null == effect)
                    {
                        effect = (IEffect)gameObject.AddComponent(type);
                        ((EffectBase)effect).ShownIconAnimation = true;
                        RegisterPermanentCardEffect(effect, sourceCard, sourceAction);
                    }
                    else
                    {
                        ((EffectBase)effect).NewlyCreated = false;
                    }
                }

                // Duration and the static flag are written on both new and reused effects, so for
                // a shared permanent entry the latest caller's staticTrigger wins.
                effect.DurationType = DurationType.Permanent;
                ((EffectBase)effect).IsStaticPermanent = staticTrigger;
            }
            else if (DurationType.UntilEndOfTurn == duration)
            {
                // Each call adds a separate component even for the same source, so repeated calls
                // stack independent entries in the list.
                effect = (IEffect)gameObject.AddComponent(type);
                if(effect != null)
                {
                    ((EffectBase)effect).ShownIconAnimation = true;
                    RegisterUntilEndOfTurnEffect(effect);
                    effect.DurationType = DurationType.UntilEndOfTurn;
                    // DoDestroy passes count this down: a value of 2 survives the first pass for
                    // its controller (dropping to 1) and is removed on the second; a value of 0 or
                    // 1 is removed on the first pass.
                    effect.NumTurnsDuration = iNumTurnsDuration;
                }
            }
            else if (DurationType.OnlyThisAbility == duration)
            {
                effect = (IEffect)gameObject.AddComponent(type);
                if (effect != null)
                {
                    ((EffectBase)effect).ShownIconAnimation = true;
                    RegisterOnlyThisAbilityEffect(effect);
                    effect.DurationType = DurationType.OnlyThisAbility;
                }
            }
            else
            {
                effect = (IEffect)gameObject.AddComponent(type);
                if(effect != null)
                {
                    ((EffectBase)effect).ShownIconAnimation = true;
                    RegisterUntilBeginningOfTurnEffect(effect);
                    effect.DurationType = DurationType.UntilBeginningOfTurn;
                    effect.NumTurnsDuration = iNumTurnsDuration;
                }
            }

            // On a reused card-sourced permanent this can replace SourceController, because only
            // the card and the action form its key.
            if (effect != null)
            {
                effect.SourceController = sourceController;
                effect.SourceCard = sourceCard;
                effect.SourceAction = sourceAction;
            }

            return effect;
        }

        /// <summary>
        /// Generic version of the method above. Unlike it, it also handles OnlyOnce.
        /// </summary>
        public T GetOrAddEffect<T>(PlayerController optionalContext1, Card optionalContext2, object context, DurationType durationType, int duration = 0, bool bStaticEffect = false) where T : UnityEngine.Component, IEffect
        {
            PlayerController sourceController = optionalContext1;
            Card sourceCard = optionalContext2;
            object sourceAction = context;
            bool staticTrigger = bStaticEffect;
            IEffect effect;

            // Same filing rules as the Type-based overload, with the component type fixed by T.
            if (DurationType.Permanent == durationType)
            {
                if (null == sourceCard)
                {
                    effect = GetPermanentPlayerEffect(sourceController, sourceAction);

                    if (null == effect)
                    {
                        effect = gameObject.AddComponent<T>();
                        ((EffectBase)effect).ShownIconAnimation = true;
                        RegisterPermanentPlayerEffect(effect, sourceController, sourceAction);
                    }
                    else
                    {
                        ((EffectBase)effect).NewlyCreated = false;
                    }
                }
                else
                {
                    effect = GetPermanentCardEffect(sourceCard, sourceAction);

                    if (null == effect)
                    {
                        effect = gameObject.AddComponent<T>();
                        ((EffectBase)effect).ShownIconAnimation = true;
                        RegisterPermanentCardEffect(effect, sourceCard, sourceAction);
                    } else
                    {
                        ((EffectBase)effect).NewlyCreated = false;
                    }
                }

                effect.DurationType = DurationType.Permanent;
                ((EffectBase)effect).IsStaticPermanent = staticTrigger;
            }
            else if (DurationType.UntilEndOfTurn == durationType)
            {
                effect = gameObject.AddComponent<T>();
                ((EffectBase)effect).ShownIconAnimation = true;
                RegisterUntilEndOfTurnEffect(effect);
                effect.DurationType = DurationType.UntilEndOfTurn;
                effect.NumTurnsDuration = duration;
            }
            else if (DurationType.OnlyOnce == durationType)
            {
                // OnlyOnce effects go into none of this class's collections and get no icon
                // animation, so no removal coroutine here finds or destroys them.
                effect = gameObject.AddComponent<T>();
                ((EffectBase)effect).ShownIconAnimation = false;
                effect.DurationType = DurationType.OnlyOnce;
            }
            else if (DurationType.OnlyThisAbility == durationType)
            {
                effect = gameObject.AddComponent<T>();
                ((EffectBase)effect).ShownIconAnimation = true;
                RegisterOnlyThisAbilityEffect(effect);
                effect.DurationType = DurationType.OnlyThisAbility;
            }
            else
            {
                // OnlyOnce is handled above, so only UntilBeginningOfTurn and any other duration
                // not matched earlier reach the beginning-of-turn list.
                effect = gameObject.AddComponent<T>();
                ((EffectBase)effect).ShownIconAnimation = true;
                RegisterUntilBeginningOfTurnEffect(effect);
                effect.DurationType = DurationType.UntilBeginningOfTurn;
                effect.NumTurnsDuration = duration;
            }

            effect.SourceController = sourceController;
            effect.SourceCard = sourceCard;
            effect.SourceAction = sourceAction;

            // Returns null when a reused permanent entry holds an effect of a type other than T,
            // even though that entry was still updated above.
            return effect as T;
        }

        /// <summary>
        /// Apart from the empty inner map created for an unseen card, this only reads; it returns
        /// null when the card has no effect for this action. sourceAction must be non-null, because
        /// a null dictionary key throws.
        /// </summary>
        public IEffect GetPermanentCardEffect(Card sourceCard, object sourceAction)
        {
            Dictionary<object, IEffect> permanentDic = GetPermanentCardEffects(sourceCard);

            IEffect existingEffect = null;

            permanentDic.TryGetValue(sourceAction, out existingEffect);

            return existingEffect;
        }

        /// <summary>
        /// Returns false and keeps the stored effect when the card already has one for this action;
        /// the passed effect then stays unregistered.
        /// </summary>
        public bool RegisterPermanentCardEffect(IEffect effect, Card sourceCard, object sourceAction)
        {
            Dictionary<object, IEffect> permanentDic = GetPermanentCardEffects(sourceCard);
            if (!permanentDic.ContainsKey(sourceAction))
            {
                permanentDic.Add(sourceAction, effect);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Player-side counterpart of GetPermanentCardEffect, with the same null result on a miss.
        /// </summary>
        public IEffect GetPermanentPlayerEffect(PlayerController sourceController, object sourceAction)
        {
            Dictionary<object, IEffect> permanentDic = GetPermanentPlayerEffects(sourceController);

            IEffect existingEffect = null;

            permanentDic.TryGetValue(sourceAction, out existingEffect);

            return existingEffect;
        }

        /// <summary>
        /// Looks for an existing key with a linear Equals scan rather than a hashed lookup and adds
        /// the effect only when nothing matched; a duplicate returns false without replacing the
        /// stored effect.
        /// </summary>
        public bool RegisterPermanentPlayerEffect(IEffect effect, PlayerController sourceController, object sourceAction)
        {
            Dictionary<object, IEffect> permanentDic = GetPermanentPlayerEffects(sourceController);

            Boolean bFound = false;

            foreach(KeyValuePair<object, IEffect> I in permanentDic)
            {
                // Equals is called on the stored key, so the comparison follows that key's own
                // Equals override.
                if(I.Key.Equals(sourceAction))
                {
                    bFound = true;
                    break;
                }
            }

            if (!bFound)
            {
                permanentDic.Add(sourceAction, effect);
                return true;
            }

            return false;
        }

        /// <summary>
        /// There is no duplicate check, so registering the same instance twice leaves two entries.
        /// </summary>
        public void RegisterUntilEndOfTurnEffect(IEffect effect)
        {
            _untilEndOfTurnEffects.Add(effect);
        }

        public void RegisterUntilBeginningOfTurnEffect(IEffect effect)
        {
            _untilBeginningOfTurnEffects.Add(effect);
        }

        /// <summary>
        /// Also raises the shared static flag that HasAbilityEffectsAdded reports.
        /// </summary>
        public void RegisterOnlyThisAbilityEffect(IEffect effect)
        {
            m_bAbilityEffectsAdded = true;
            m_lOnlyThisAbilityEffects.Add(effect);
        }

        /// <summary>
        /// Shared countdown-and-remove pass over one timed list that touches only effects whose
        /// SourceController is the given one. An entry that is due (forced, or NumTurnsDuration at
        /// 1 or less) has OnRemove run and awaited, is destroyed and is taken out of the list.
        /// Every other entry of that controller loses one from its counter. Example: counters 3 and
        /// 1 for the same controller leave the first at 2 and remove the second.
        /// </summary>
        IEnumerator DoDestroyEffects(List<IEffect> lEffectList, PlayerController sourceController, bool bForceDestroy)
        {
            IEffect pEffect;

            for (int i = 0; i < lEffectList.Count; i++)
            {
                
                pEffect = lEffectList[i];

                if (pEffect.SourceController == sourceController)
                {
                    if (bForceDestroy || (pEffect.NumTurnsDuration <= 1))
                    {
                        
                        // OnRemove is wrapped in a CoreTask and started as a coroutine only when
                        // Prime returns true; the pass waits for it before destroying the
                        // component.
                        CoreTask task = CoreTask.Wrap(pEffect.OnRemove());
                        if (task.Prime())
                        {
                            yield return StartCoroutine(task);
                        }

                        // Unity's Destroy removes the component later in the frame, so the
                        // reference stays valid until then, while the list entry is dropped right
                        // away below.
                        Destroy(pEffect as MonoBehaviour);

                        // The list can shrink while the removal coroutine runs, so the effect is
                        // looked up again by reference; if it is already gone, the same slot is
                        // examined again.
                        int iIndex = lEffectList.IndexOf(pEffect);
                        if (iIndex < 0)
                        {
                            i--;
                            continue;
                        }
                        // Moves i to the effect's current slot before removing it, so the correct
                        // entry goes even if earlier entries shifted during the wait.
                        i = iIndex;

                        // The post-decrement makes the loop's i++ land on the same index again,
                        // which now holds the next entry.
                        lEffectList.RemoveAt(i--);
                    }
                    else
                    {
                        // Entries that are not yet due are only counted down, never removed here.
                        pEffect.NumTurnsDuration -= 1;
                    }
                }
            }          
        }

        /// <summary>
        /// Not an iterator itself: it returns the DoDestroyEffects enumerator, which does nothing
        /// until it is run as a coroutine. bForceDestroy defaults to false, so by default only
        /// counters at 1 or less are removed.
        /// </summary>
        public IEnumerator DoDestroyUntilEndOfTurnEffects(PlayerController sourceController, bool bForceDestroy = false)
        {
            return DoDestroyEffects(_untilEndOfTurnEffects, sourceController, bForceDestroy);
        }

        /// <summary>
        /// Same pass over the beginning-of-turn list; here the caller must choose forcing
        /// explicitly.
        /// </summary>
        public IEnumerator DoDestroyUntilBeginningOfTurnEffects(PlayerController sourceController, bool bForceDestroy)
        {
            return DoDestroyEffects(_untilBeginningOfTurnEffects, sourceController, bForceDestroy);
        }

        public IEnumerator DoDestroyOnlyThisAbilityEffects(PlayerController sourceController, bool bForceDestroy)
        {
            // Because this method is not an iterator, the shared flag is cleared at call time,
            // before any effect is removed, whether or not the returned enumerator ever runs and
            // whichever controller it targets.
            m_bAbilityEffectsAdded = false;
            return DoDestroyEffects(m_lOnlyThisAbilityEffects, sourceController, bForceDestroy);
        }

        // Used to check if abilities have effects that need to be removed while they are activated.
        public static Boolean HasAbilityEffectsAdded()
        {
            // Reads the static flag, so the answer covers all controllers together, not one
            // instance.
            return m_bAbilityEffectsAdded;
        }

        /// <summary>
        /// Re-checks permanent card effects against their source action's target filter and
        /// conditions and removes the ones that no longer hold. Stats and card are read from this
        /// object, not from the card the effect is keyed by. An effect is queued only if its action
        /// sets DestroyEffectConditionFail and this object has a Card component. Removal happens
        /// afterwards through RemoveEffect, because removing while the dictionaries are enumerated
        /// would throw.
        /// </summary>
        public IEnumerator DoDestroyPermanentTargetConditionFail(PlayerController pSourceController)
        {
            List<IEffect> toRemove = new List<IEffect>();

            foreach (var dic in _permanentCardEffects)
            {
                foreach (var effectData in dic.Value)
                {
                    // Effects without an ActionData source are left untouched.
                    if (effectData.Value.SourceAction != null && effectData.Value.SourceAction is ActionData)
                    {
                        var data = (ActionData)effectData.Value.SourceAction;
                        var card = GetComponent<Card>();
                        var stats = GetComponent<Stats>();

                        bool match = true;

                        // Without a Stats component the stat checks are skipped and match stays
                        // true.
                        if (stats != null)
                        {
                            //stats check
                            int iCurrentPower = (data.TargetFilter.UseBaseStatsComparison ? stats.BasePower : stats.CurrentPower);
                            // With UseBaseStatsComparison set, base values are tested instead of
                            // current ones: a card at base power 2 and current power 4 is judged
                            // on 2.
                            int iCurrentToughness = (data.TargetFilter.UseBaseStatsComparison ? stats.BaseToughness : stats.CurrentToughness);

                            if (data.TargetFilter.Power != null && !data.TargetFilter.Power.Check(iCurrentPower, null))
                            {
                                match = false;
                            }
                            else if (data.TargetFilter.Toughness != null && !data.TargetFilter.Toughness.Check(iCurrentToughness, null))
                            {
                                match = false;
                            }
                        }

                        if ((data != null) && data.DestroyEffectConditionFail)
                        {
                            if (null != card)
                            {
                                // Checks run in a fixed order (stats, card types, subtypes,
                                // evergreen types, tags, then conditions); the first failure
                                // queues the effect and continue skips the rest.
                                if (!match)
                                {
                                    toRemove.Add(effectData.Value);
                                    continue;
                                }

                                //card types check
                                if (!card.SatisfiesFilter(data.TargetFilter.CardTypeFilter))
                                {
                                    toRemove.Add(effectData.Value);
                                    continue;
                                }

								//card sub types check
								if (!card.SatisfiesFilter(data.TargetFilter.CardSubTypeFilter))
								{
									toRemove.Add(effectData.Value);
									continue;
								}

                                //evergreen types check
                                if (!card.SatisfiesFilter(data.TargetFilter.EvergreenTypeFilter))
                                {
                                    toRemove.Add(effectData.Value);
                                    continue;
                                }

                                //tags check
                                if (!card.SatisfiesFilter(data.TargetFilter.CardTagFilter))
                                {
                                    toRemove.Add(effectData.Value);
                                    continue;
                                }

                                // Conditions are evaluated as if triggered by the given
                                // controller, with this object's card as the source card.
                                var eventData = new AbilityEventData
                                {
                                    SourceController = pSourceController,
                                    SourceCard = card
                                };

                                if (!ConditionRunner.Check(eventData, data.Conditions, data.HasOptionalConditions, true))
                                {
                                    toRemove.Add(effectData.Value);
                                    continue;
                                }
                            }
                        }
                    }
                }
            }

            // RemoveEffect picks the collection by the action's DurationType, so an effect leaves
            // the permanent maps here only when its action says Permanent; each removal is awaited
            // in turn.
            for (int i = 0; i < toRemove.Count; i++)
            {
                CoreTask task = CoreTask.Wrap(RemoveEffect(toRemove[i], false, false));
                if (task.Prime())
                {
                    yield return StartCoroutine(task);
                }
            }

            toRemove.Clear();
        }

        /// <summary>
        /// Tears down every permanent effect on this controller, card-sourced first and then
        /// player-sourced, running each OnRemove before destroying the component, and finally
        /// empties both maps.
        /// </summary>
        public IEnumerator DoDestroyPermanentEffects()
        {
            // The inner maps are copied into an array, and LINQ Reverse below buffers each inner
            // map, so the loops walk snapshots while the coroutine yields.
            Dictionary<object, IEffect>[] vValues = new Dictionary<object, IEffect>[_permanentCardEffects.Count];

            int i = 0;
            foreach (var dic in _permanentCardEffects)
            {
                vValues[i++] = dic.Value;
            }

            // Cards and their effects are visited in reverse of enumeration order.
            foreach (var dic in vValues.Reverse())
            {
                if (null != dic)
                {
                    foreach (var effectData in dic.Reverse())
                    {
                        var effect = effectData.Value;

                        CoreTask task = CoreTask.Wrap(effect.OnRemove());
                        if (task.Prime())
                        {
                            yield return StartCoroutine(task);
                        }

                        // DestroyImmediate removes the component at once, not later in the frame
                        // as Destroy does in the other removal paths.
                        DestroyImmediate(effect as MonoBehaviour);
                    }
                }
            }

            // The card map is cleared only after all removals, so its entries stay visible to
            // other lookups during the yields above.
            _permanentCardEffects.Clear();

            // The player maps are not modified inside this loop; they are emptied in one step
            // afterwards.
            foreach (var dic in _permanentPlayerEffects)
            {
                foreach (var effectData in dic.Value)
                {
                    var effect = effectData.Value;

                    CoreTask task = CoreTask.Wrap(effect.OnRemove());
                    if (task.Prime())
                    {
                        yield return StartCoroutine(task);
                    }

                    DestroyImmediate(effect as MonoBehaviour);
                }
            }

            _permanentPlayerEffects.Clear();
        }

        /// <summary>
        /// Removes the card's permanent effects whose action is missing, is not an ActionData, or
        /// has DestroyEffectWithCard set. With excludeNonStaticPermanent, EffectBase effects not
        /// marked IsStaticPermanent are kept regardless. Matching removals are added to one
        /// CoreTaskGroup and awaited together when ShouldWait reports work; only then are their
        /// keys deleted, since the map cannot change while it is being enumerated.
        /// </summary>
        public IEnumerator DestroyPermanentEffects(Card card, bool excludeNonStaticPermanent = false)
        {
            Dictionary<object, IEffect> cardEffects = GetPermanentCardEffects(card);

            List<object> toRemove = new List<object>();
            CoreTaskGroup taskGroup = new CoreTaskGroup();
            foreach (var effectData in cardEffects)
            {
                // The as cast yields null for any source that is not an ActionData, and the check
                // below treats that like a missing action.
                ActionData action = effectData.Value.SourceAction as ActionData;
                if (excludeNonStaticPermanent
                    && effectData.Value is EffectBase
                    && !(effectData.Value as EffectBase).IsStaticPermanent)
                {
                    continue;
                }
                if (null == action || action.DestroyEffectWithCard)
                {
                    taskGroup.AddTask(DirectRemoveEffect(effectData.Value));
                    toRemove.Add(effectData.Key);
                }
            }
            if (taskGroup.ShouldWait())
            {
                yield return StartCoroutine(taskGroup.Wait());
            }
            // Keys are removed after the wait, so the entries remain in the map while their
            // OnRemove routines run.
            for (int i = 0; i < toRemove.Count; i++)
            {
                cardEffects.Remove(toRemove[i]);
            }
            toRemove.Clear();
        }

        /// <summary>
        /// Removes one card's effect for one action; a miss does nothing.
        /// DestroyPermanentEffectsGlobal starts this on each controller it finds.
        /// </summary>
        public IEnumerator DestroyPermanentEffect(Card card, ActionData action)
        {
            Dictionary<object, IEffect> cardEffects = GetPermanentCardEffects(card);

            IEffect effect;

            if (cardEffects.TryGetValue(action, out effect))
            {
                CoreTask task = CoreTask.Wrap(effect.OnRemove());
                if (task.Prime())
                {
                    yield return StartCoroutine(task);
                }

                // The map entry is removed only after OnRemove has finished and the component has
                // been queued for destruction.
                Destroy(effect as MonoBehaviour);
                cardEffects.Remove(action);
            }
        }

        /// <summary>
        /// Runs OnRemove and destroys the component but leaves every collection alone; the caller
        /// must drop the reference itself, as DestroyPermanentEffects does with its key list.
        /// </summary>
        IEnumerator DirectRemoveEffect(IEffect effect)
        {
            CoreTask task = CoreTask.Wrap(effect.OnRemove());
            if (task.Prime())
            {
                yield return StartCoroutine(task);
            }
            Destroy(effect as MonoBehaviour);
        }

        /// <summary>
        /// Removes one effect from whichever collection its source action's DurationType names. The
        /// source is cast to ActionData, so a non-null source of another type throws and a null
        /// source does nothing. In the timed lists the effect is removed only when its counter is
        /// at 1 or less and is otherwise counted down by one; permanent entries are removed
        /// outright. suppressOnRemove skips OnRemove.
        /// </summary>
        public IEnumerator RemoveEffect(IEffect pEffectToRemove, bool suppressOnRemove = false, bool bForceRemove = false)
        {
            ActionData data = (ActionData)pEffectToRemove.SourceAction;

            if (data != null)
            {
                // The list is chosen by the action's DurationType, not by the effect's own, so the
                // two must agree for the effect to be found.
                if (data.DurationType == DurationType.UntilEndOfTurn)
                {
                    for (int i = 0; i < _untilEndOfTurnEffects.Count; i++)
                    {
                        IEffect pUntilEndOfTurnEffect = _untilEndOfTurnEffects[i];

                        // Only the entry being removed has its counter decremented when it is
                        // not yet due for removal.
                        if (pUntilEndOfTurnEffect == pEffectToRemove && pUntilEndOfTurnEffect.NumTurnsDuration <= 1)
                        {
                            if (!suppressOnRemove)
                            {
                                CoreTask task = CoreTask.Wrap(pUntilEndOfTurnEffect.OnRemove());
                                if (task.Prime())
                                {
                                    yield return StartCoroutine(task);
                                }
                            }

                            Destroy(pUntilEndOfTurnEffect as MonoBehaviour);
                            // i-- keeps the scan aligned after RemoveAt, and the loop carries on
                            // through the rest of the list.
                            _untilEndOfTurnEffects.RemoveAt(i--);
                        }
                        else if (pUntilEndOfTurnEffect == pEffectToRemove)
                        {
                            pUntilEndOfTurnEffect.NumTurnsDuration -= 1;
                        }
                    }
                }
                else if (data.DurationType == DurationType.UntilBeginningOfTurn)
                {
                    for (int i = 0; i < _untilBeginningOfTurnEffects.Count; i++)
                    {
                        IEffect pUntilBeginningOfTurn = _untilBeginningOfTurnEffects[i];

                        if ((pUntilBeginningOfTurn == pEffectToRemove) && (pUntilBeginningOfTurn.NumTurnsDuration <= 1))
                        {
                            if (!suppressOnRemove)
                            {
                                CoreTask task = CoreTask.Wrap(pUntilBeginningOfTurn.OnRemove());
                                if (task.Prime())
                                {
                                    yield return StartCoroutine(task);
                                }
                            }

                            Destroy(pUntilBeginningOfTurn as MonoBehaviour);
                            _untilBeginningOfTurnEffects.RemoveAt(i--);
                        }
                        else if (pUntilBeginningOfTurn == pEffectToRemove)
                        {
                            pUntilBeginningOfTurn.NumTurnsDuration -= 1;
                        }
                    }
                }
                else if (data.DurationType == DurationType.OnlyThisAbility)
                {
                    // Removal here does not clear m_bAbilityEffectsAdded; only
                    // DoDestroyOnlyThisAbilityEffects does.
                    for (int i = 0; i < m_lOnlyThisAbilityEffects.Count; i++)
                    {
                        IEffect pOnlyThisAbility = m_lOnlyThisAbilityEffects[i];

                        if ((pOnlyThisAbility == pEffectToRemove) && (pOnlyThisAbility.NumTurnsDuration <= 1))
                        {
                            if (!suppressOnRemove)
                            {
                                CoreTask task = CoreTask.Wrap(pOnlyThisAbility.OnRemove());
                                if (task.Prime())
                                {
                                    yield return StartCoroutine(task);
                                }
                            }

                            Destroy(pOnlyThisAbility as MonoBehaviour);
                            m_lOnlyThisAbilityEffects.RemoveAt(i--);
                        }
                        else if (pOnlyThisAbility == pEffectToRemove)
                        {
                            pOnlyThisAbility.NumTurnsDuration -= 1;
                        }
                    }
                }
                else if(DurationType.Permanent == data.DurationType)
                {
                    // LINQ Reverse buffers both the outer and the inner map, so removing the
                    // matched key does not break the enumeration; break then ends the scan of that
                    // card's map.
                    foreach(var cardDic in _permanentCardEffects.Reverse())
                    {
                        foreach (var effectData in cardDic.Value.Reverse())
                        {
                            // Every card's map is searched, so a component registered under
                            // several cards is removed from each of them.
                            if (pEffectToRemove == effectData.Value)
                            {
                                if (!suppressOnRemove)
                                {
                                    CoreTask task = CoreTask.Wrap(effectData.Value.OnRemove());
                                    if (task.Prime())
                                    {
                                        yield return StartCoroutine(task);
                                    }
                                }

                                Destroy(effectData.Value as MonoBehaviour);
                                cardDic.Value.Remove(effectData.Key);
                                break;
                            }
                        }
                    }

                    // These player maps are enumerated directly, so the break right after Remove
                    // keeps the modified inner map from being enumerated further.
                    foreach (var playerDic in _permanentPlayerEffects)
                    {
                        foreach (var effectData in playerDic.Value)
                        {
                            if (pEffectToRemove == effectData.Value)
                            {
                                if (!suppressOnRemove)
                                {
                                    CoreTask task = CoreTask.Wrap(effectData.Value.OnRemove());
                                    if (task.Prime())
                                    {
                                        yield return StartCoroutine(task);
                                    }
                                }

                                Destroy(effectData.Value as MonoBehaviour);
                                playerDic.Value.Remove(effectData.Key);
                                break;
                            }
                        }
                    }
                }

                // Forcing destroys the component immediately after the collection step, whether or
                // not that step removed it.
                if (bForceRemove)
                {
                    MonoBehaviour pEffect = pEffectToRemove as MonoBehaviour;
                    if (pEffect != null)
                    {
                        DestroyImmediate(pEffect);
                    }
                }
            }
        }
        
        /// <summary>
        /// Removes each effect whose component implements IEvergreenBase with the given type. In
        /// the three timed lists this covers every match, whatever its counter or controller. In
        /// the permanent maps it covers at most one match per card and per player, because each
        /// inner scan stops at its first hit. If the type is one of this object's original
        /// evergreen types and is not yet removed, its original component is destroyed too.
        /// </summary>
        public IEnumerator RemoveEffectFromEvergreenType(EvergreenType type)
        {
            for (int i = 0; i < _untilEndOfTurnEffects.Count; i++)
            {
                IEvergreenBase evergreenEffect = _untilEndOfTurnEffects[i] as IEvergreenBase;

                if (evergreenEffect != null && evergreenEffect.EvergreenType == type)
                {
                    CoreTask task = CoreTask.Wrap(_untilEndOfTurnEffects[i].OnRemove());
                    if (task.Prime())
                    {
                        yield return StartCoroutine(task);
                    }

                    Destroy(_untilEndOfTurnEffects[i] as MonoBehaviour);
                    // The element at i is destroyed and removed after OnRemove is awaited; i--
                    // re-examines the slot the next entry shifted into.
                    _untilEndOfTurnEffects.RemoveAt(i--);
                }
            }

            for (int i = 0; i < _untilBeginningOfTurnEffects.Count; i++)
            {
                IEvergreenBase evergreenEffect = _untilBeginningOfTurnEffects[i] as IEvergreenBase;

                if (evergreenEffect != null && evergreenEffect.EvergreenType == type)
                {
                    CoreTask task = CoreTask.Wrap(_untilBeginningOfTurnEffects[i].OnRemove());
                    if (task.Prime())
                    {
                        yield return StartCoroutine(task);
                    }

                    Destroy(_untilBeginningOfTurnEffects[i] as MonoBehaviour);
                    _untilBeginningOfTurnEffects.RemoveAt(i--);
                }
            }

            for (int i = 0; i < m_lOnlyThisAbilityEffects.Count; i++)
            {
                IEvergreenBase evergreenEffect = m_lOnlyThisAbilityEffects[i] as IEvergreenBase;

                if (evergreenEffect != null && evergreenEffect.EvergreenType == type)
                {
                    CoreTask task = CoreTask.Wrap(m_lOnlyThisAbilityEffects[i].OnRemove());
                    if (task.Prime())
                    {
                        yield return StartCoroutine(task);
                    }

                    Destroy(m_lOnlyThisAbilityEffects[i] as MonoBehaviour);
                    m_lOnlyThisAbilityEffects.RemoveAt(i--);
                }
            }

            foreach (var cardDic in _permanentCardEffects)
            {
                foreach (var effectData in cardDic.Value)
                {
                    IEvergreenBase evergreenEffect = effectData.Value as IEvergreenBase;

                    if (evergreenEffect != null && evergreenEffect.EvergreenType == type)
                    {
                        CoreTask task = CoreTask.Wrap(effectData.Value.OnRemove());
                        if (task.Prime())
                        {
                            yield return StartCoroutine(task);
                        }

                        Destroy(effectData.Value as MonoBehaviour);
                        cardDic.Value.Remove(effectData.Key);
                        // Leaving the inner loop right after Remove avoids advancing an enumerator
                        // over a modified dictionary, and it also limits each card to one removal
                        // per call.
                        break;
                    }
                }
            }

            foreach (var playerDic in _permanentPlayerEffects)
            {
                foreach (var effectData in playerDic.Value)
                {
                    IEvergreenBase evergreenEffect = effectData.Value as IEvergreenBase;

                    if (evergreenEffect != null && evergreenEffect.EvergreenType == type)
                    {
                        CoreTask task = CoreTask.Wrap(effectData.Value.OnRemove());
                        if (task.Prime())
                        {
                            yield return StartCoroutine(task);
                        }

                        Destroy(effectData.Value as MonoBehaviour);
                        playerDic.Value.Remove(effectData.Key);
                        break;
                    }
                }
            }

            // The removed-list check keeps a second call for the same type from recording it
            // twice.
            if (_originalEvergreenEffects.Contains(type) && !_removedOriginalEvergreenEffects.Contains(type))
            {
                RemoveOriginalEvergreenEffect(type);
            }
        }

        /// <summary>
        /// Adds the type once; duplicates are ignored.
        /// </summary>
        public void AddOriginalEvergreenEffect(EvergreenType type)
        {
            if (_originalEvergreenEffects != null  && !_originalEvergreenEffects.Contains(type))
            {
                _originalEvergreenEffects.Add(type);
            }
        }


        /// <summary>
        /// Maps the evergreen type to a component type through EffectUtility, destroys one
        /// component of that type on this object if present, and records the type as removed even
        /// when no component was found. Called directly, it does not check for an earlier removal,
        /// so the same type can be recorded twice.
        /// </summary>
        public void RemoveOriginalEvergreenEffect(EvergreenType type)
        {
            System.Type pType = EffectUtility.GetTypeFromEvergreen(type);

            Component comp = gameObject.GetComponent(pType);

            if (comp != null)
            {
                Destroy(comp);
            }

            // ClearOriginalEffect uses this record to add the component back.
            _removedOriginalEvergreenEffects.Add(type);
        }

        /// <summary>
        /// Adds one component back per recorded type, so a type recorded twice gets two components,
        /// then empties the record. The restored components are fresh AddComponent instances, not
        /// the destroyed ones.
        /// </summary>
        public void ClearOriginalEffect()
        {
            for (int i = 0; i < _removedOriginalEvergreenEffects.Count; i++)
            {
                System.Type pType = EffectUtility.GetTypeFromEvergreen(_removedOriginalEvergreenEffects[i]);
                gameObject.AddComponent(pType);
            }

            _removedOriginalEvergreenEffects.Clear();
        }

        /// <summary>
        /// Copies another controller's effects onto this object. A timed-list entry is skipped only
        /// when this controller already holds that very instance; otherwise CopyComponentTo clones
        /// the component, CopyEffect carries the effect state over, and the copy joins the matching
        /// list. A permanent effect is copied when this controller has no entry for its source and
        /// action. If one exists and the effect is a stackable StatsModifier, its Power and
        /// Toughness are added into the existing one instead.
        /// </summary>
        public void CopyEffects(EffectController otherEffects, bool restoreOriginalEffects = false)
        {
            for (int i = 0; i < otherEffects._untilBeginningOfTurnEffects.Count; i++)
            {
                if (!_untilBeginningOfTurnEffects.Contains(otherEffects._untilBeginningOfTurnEffects[i]))
                {
                    IEffect copiedEffect = (IEffect)((Component)otherEffects._untilBeginningOfTurnEffects[i]).CopyComponentTo(gameObject);
                    copiedEffect.CopyEffect(otherEffects._untilBeginningOfTurnEffects[i]);
                    _untilBeginningOfTurnEffects.Add(copiedEffect);
                }
                
            }

            for (int i = 0; i < otherEffects._untilEndOfTurnEffects.Count; i++)
            {
                if (!_untilEndOfTurnEffects.Contains(otherEffects._untilEndOfTurnEffects[i]))
                {
                    IEffect copiedEffect = (IEffect)((Component)otherEffects._untilEndOfTurnEffects[i]).CopyComponentTo(gameObject);
                    copiedEffect.CopyEffect(otherEffects._untilEndOfTurnEffects[i]);
                    _untilEndOfTurnEffects.Add(copiedEffect);
                }
            }

            for (int i = 0; i < otherEffects.m_lOnlyThisAbilityEffects.Count; i++)
            {
                if (!m_lOnlyThisAbilityEffects.Contains(otherEffects.m_lOnlyThisAbilityEffects[i]))
                {
                    IEffect copiedEffect = (IEffect)((Component)otherEffects.m_lOnlyThisAbilityEffects[i]).CopyComponentTo(gameObject);
                    copiedEffect.CopyEffect(otherEffects.m_lOnlyThisAbilityEffects[i]);
                    m_lOnlyThisAbilityEffects.Add(copiedEffect);
                    // Copying an only-this-ability effect raises the shared flag just as
                    // registering one does.
                    m_bAbilityEffectsAdded = true;
                }
            }

            foreach (var kv in otherEffects._permanentCardEffects)
            {
                foreach (var effectData in kv.Value)
                {
                    // The existence check uses the effect's own SourceCard and SourceController,
                    // while the registration below files the copy under the outer map key kv.Key.
                    if (!HasPermanentEffect(effectData.Value.SourceController, effectData.Value.SourceCard, effectData.Value.SourceAction))
                    {
                        IEffect copiedEffect = (IEffect)((Component)effectData.Value).CopyComponentTo(gameObject);
                        copiedEffect.CopyEffect(effectData.Value);
                        RegisterPermanentCardEffect(copiedEffect, kv.Key, effectData.Key);
                    }
                    else if ((effectData.Value is StatsModifier)
                        && effectData.Value.SourceAction is ActionData && ((ActionData)effectData.Value.SourceAction).EffectIsStackable)
                    {
                        // Stacking example: an existing +1/+1 modifier meeting a copied +2/+0
                        // becomes +3/+1, and no new component is created for it.
                        StatsModifier existingEffect = (StatsModifier)GetPermanentCardEffect(effectData.Value.SourceCard, effectData.Value.SourceAction);
                        existingEffect.Power += ((StatsModifier)effectData.Value).Power;
                        existingEffect.Toughness += ((StatsModifier)effectData.Value).Toughness;
                    }
                }
            }

            foreach (var kv in otherEffects._permanentPlayerEffects)
            {
                foreach (var effectData in kv.Value)
                {
                    if (!HasPermanentEffect(effectData.Value.SourceController, effectData.Value.SourceCard, effectData.Value.SourceAction))
                    {
                        IEffect copiedEffect = (IEffect)((Component)effectData.Value).CopyComponentTo(gameObject);
                        copiedEffect.CopyEffect(effectData.Value);
                        // Player-sourced copies are filed by the copy's own SourceController and
                        // SourceAction, read after CopyEffect has run.
                        RegisterPermanentPlayerEffect(copiedEffect, copiedEffect.SourceController, copiedEffect.SourceAction);
                    }
                    else if ((effectData.Value is StatsModifier)
                        && effectData.Value.SourceAction is ActionData && ((ActionData)effectData.Value.SourceAction).EffectIsStackable)
                    {
                        StatsModifier existingEffect = (StatsModifier)(GetPermanentPlayerEffect(effectData.Value.SourceController, effectData.Value.SourceAction));
                        existingEffect.Power += ((StatsModifier)effectData.Value).Power;
                        existingEffect.Toughness += ((StatsModifier)effectData.Value).Toughness;
                    }
                }
            }

            // Runs last, after every effect has been copied, and adds back the original evergreen
            // components removed earlier.
            if (restoreOriginalEffects)
            {
                ClearOriginalEffect();
            }
        }

        /// <summary>
        /// Static entry point that asks each EffectController found in the scene to drop the given
        /// card's effect for this action. Each removal is started on the CoroutineHelper singleton,
        /// not awaited, so this returns before any OnRemove has finished. A null card or action
        /// returns at once.
        /// </summary>
        public static void DestroyPermanentEffectsGlobal(Card card, ActionData action)
        {
            if (null == card || null == action)
            {
                return;
            }

            // FindObjectsOfType returns only active objects, so controllers on inactive objects
            // are left untouched.
            EffectController[] controllerArr =
                GameObject.FindObjectsOfType<EffectController>();

            for (int i = 0; i < controllerArr.Length; i++)
            {
                SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(controllerArr[i].DestroyPermanentEffect(card, action));
            }
        }

        /// <summary>
        /// Static and shared by all controllers; the setter stores the value before forwarding
        /// false, so ShowEffectHelpPopup reads the updated gate.
        /// </summary>
        public static bool CanShowEffectHelpPopup
        {
            set 
            {
                _canShowHelpPopup = value;

                if (!value)
                {
                    EffectController.ShowEffectHelpPopup(value);
                }
            }
            get
            {
                return _canShowHelpPopup;
            }
        }

        /// <summary>
        /// Spawns a help popup from the icons pool and places it by scene. In the game scene it
        /// goes under GameContext's AnimationParent with the game offsets. In the upgrade vault it
        /// goes under the icon's grandparent with the game offset and no right offset. Otherwise it
        /// is treated as a menu, parented to the icon's grandparent with menu offsets. iconView
        /// must be non-null outside the game scene, and nothing happens unless show is true, the
        /// gate is open and a prefab is given.
        /// </summary>
        public static void ShowEffectHelpPopup(bool show, UGUIEvergreenIconView iconView = null, GameObject popupPrefab = null)
        {
            if (show && _canShowHelpPopup && popupPrefab != null)
            {
                // The popup is spawned before the parent is known; when no parent is found below,
                // it stays as spawned and is not initialized.
                GameObject spawnedPopup = PoolManager.Pools[Constants.kIconsPoolName].Spawn(popupPrefab).gameObject;
                RectTransform parent = null;
                Vector3 offset = Vector3.zero;
                Vector3 rightOffset = Vector3.zero;
                bool isInMenu = false;

                if (GameContext.Instance != null)
                {
                    parent = GameContext.Instance.AnimationParent;
                    offset = _evergreenPopupGameSceneOffset;
                    rightOffset = _evergreenPopupGameSceneRightOffset;
                }
                else if (UpgradeVaultContext.Instance != null)
                {
                    parent = iconView.transform.parent.parent as RectTransform;
                    offset = _evergreenPopupGameSceneOffset;
                }
                else
                {
                    UGUIBaseDeckCardView deckCardView =
                        iconView.transform.GetComponentInParent<UGUIBaseDeckCardView>();

                    // Inside a grid, a deck card at an odd sibling index (for example 1 or 3) gets
                    // the right offset and marks the icon as not on the left side; index 0 or 2
                    // keeps the defaults.
                    if (iconView.transform.GetComponentInParent<UnityEngine.UI.GridLayoutGroup>() != null
                         && deckCardView != null && deckCardView.transform.GetSiblingIndex() % 2 != 0)
                    {
                        rightOffset = _evergreenPopupMenuRightOffset;
                        iconView.isLeftSide = false;
                    }

                    parent = iconView.transform.parent.parent as RectTransform;
                    offset = _evergreenPopupMenuOffset;
                    isInMenu = true;
                }

                if (parent != null)
                {
                    // With worldPositionStays set to false, the popup keeps its local position,
                    // rotation and scale values rather than its world placement, and its scale is
                    // then reset to one.
                    spawnedPopup.transform.SetParent(parent, false);
                    spawnedPopup.transform.localScale = Vector3.one;

                    // Each popup that receives a parent replaces the static view reference, which
                    // becomes null if that popup lacks the view component.
                    _helpPopupView = spawnedPopup.GetComponent<UGUIEvergreenHelpPopupGenericView>();
                    
                    if (_helpPopupView != null)
                    {
                        _helpPopupView.InitializePopup(iconView, offset, rightOffset, isInMenu);
                    }
                }
            }
        }
    }
}
