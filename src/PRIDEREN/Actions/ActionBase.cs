/*
 * Provides the shared base for action resolvers. Each subclass implements DoResolve as a
 * coroutine. The base class adds lazily cached access to the game controller and VFX factory
 * singletons, helpers that choose where a visual trail starts and which way it runs, and helpers
 * that raise triggered abilities or collect EffectController components from card collections. A
 * separate attribute tags a resolver class with the ActionType it handles.
 */
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Actions
{
    public abstract class ActionBase
    {
        /// <summary>
        /// Trail direction for actions sourced by the human player; all other sources get the left
        /// direction.
        /// </summary>
        private const int kRightTrailDirection = -1;
        private const int kLeftTrailDirection = 1;
        private GameController _gameController;
        private VFXFactory _vfxFactory;

        /// <summary>
        /// Runs as a coroutine, so callers must iterate or start it to resolve the action.
        /// </summary>
        public abstract IEnumerator DoResolve(AbilityEventData abilityEventData, Data.ActionData actionData, TargetGroup targetGroup, ActionContext actionContext);

        protected GameController GameController
        {
            get
            {
                // The singleton is fetched on first access and reused after that; it is fetched
                // again whenever the cached reference compares equal to null.
                if (null == _gameController)
                {
                    _gameController = GameController.Instance;
                }
                return _gameController;
            }
        }

        protected VFXFactory VFXFactory
        {
            get
            {
                if (null == _vfxFactory)
                {
                    _vfxFactory = global::VFXFactory.Instance;
                }
                return _vfxFactory;
            }
        }

        /// <summary>
        /// Checks are tried in order. A trigger card on a madness source, or a creature trigger
        /// card on the battlefield, wins first. Next comes the owner's planeswalker, for an
        /// unshielded Support. Then the source card itself. With no source card, the controller's
        /// planeswalker is used.
        /// </summary>
        protected static Vector3 GetTrailOrigin(AbilityEventData abilityEventData)
        {
            if (null != abilityEventData.SourceCard)
            {
                if (null != abilityEventData.TriggerCard)
                { // Triggered
                    // This branch is reached only when both the source card and the trigger card
                    // exist.
                    if (abilityEventData.SourceCard.HasMadness || (abilityEventData.TriggerCard.IsCreature && abilityEventData.TriggerCard.Location == LocationType.Battlefield))
                    {
                        return global::VFXFactory.GetCardPosition(abilityEventData.TriggerCard);
                    }
                }
                Support support = abilityEventData.SourceCard.GetComponent<Support>();
                // A Support that has a support shield falls through to the card's own position.
                if (null != support && !support.Stats.HasSupportShield)
                {
                    return global::VFXFactory.GetPlaneswalkerPosition(abilityEventData.SourceCard.Owner);
                }
                return global::VFXFactory.GetCardPosition(abilityEventData.SourceCard);
            }
            // Player triggered
            return global::VFXFactory.GetPlaneswalkerPosition(abilityEventData.SourceController);
        }

        protected int GetTrailDirection(AbilityEventData abilityEventData)
        {
            // Any controller other than the human player, such as an AI opponent, gets the left
            // direction.
            if (GameController.GetHumanPlayer() == abilityEventData.SourceController)
            {
                return kRightTrailDirection;
            }

            return kLeftTrailDirection;
        }

        protected AbilityEventData CreateTriggerAbilityData(AbilityEventData abilityEventData)
        {
            // Only the trigger, context and source fields are copied; every other field of the new
            // data keeps its default.
            AbilityEventData triggerAbilityEventData = new AbilityEventData()
            {
                TriggerController = abilityEventData.TriggerController,
                TriggerCard = abilityEventData.TriggerCard,
                ContextController = abilityEventData.ContextController,
                ContextCard = abilityEventData.ContextCard,
                SourceCard = abilityEventData.SourceCard,
                SourceController = abilityEventData.SourceController
            };

            return triggerAbilityEventData;
        }

        protected CoreTask CreateTriggerTask(AbilityEventData abilityEventData, TriggerType eTrigger, bool bExecuteThis = false)
        {
            // This reads GameController.Instance directly rather than the cached property.
            // bExecuteThis is passed through unchanged.
            return CoreTask.Wrap(PRIDEREN.Controller.GameController.Instance.DoTriggeredAbilities(CreateTriggerAbilityData(abilityEventData), eTrigger, bExecuteThis));
        }

        /// <summary>
        /// Flattens any number of collections in argument order. Null arrays, null collections,
        /// non-MonoBehaviour items and objects without an EffectController are skipped. Duplicates
        /// are kept.
        /// </summary>
        protected List<EffectController> GetEffectControllers(params System.Collections.IEnumerable[] lList)
        {
            List<EffectController> lEffectControllers = new List<EffectController>();

            if (lList != null)
            {
                for (int i = 0; i < lList.Length; i++)
                {
                    if (lList[i] != null)
                    {
                        foreach (object oObject in lList[i])
                        {
                            MonoBehaviour mono = oObject as MonoBehaviour;
                            if (mono != null)
                            {
                                EffectController effect = mono.GetComponent<EffectController>();
                                if (effect != null)
                                {
                                    lEffectControllers.Add(effect);
                                }
                            }
                        }
                    }
                }
            }

            return lEffectControllers;
        }

        protected void AddSplitCardEffectControllers(List<Card> lCards, List<EffectController> lEffectControllers)
        {
            // lCards must be non-null. Only split cards contribute, and they add the
            // EffectController of their split card's source card.
            for (int i = 0; i < lCards.Count; ++i)
            {
                Card card = lCards[i];

                if (card.IsSplitCard())
                {
                    lEffectControllers.Add(card.GetSplitCard().SourceCard.GetComponent<EffectController>());
                }
            }
        }
    }

    /// <summary>
    /// Marks a resolver class with the ActionType it resolves. The value is fixed at construction
    /// and exposed read-only.
    /// </summary>
    public class ActionResolverAttribute : Attribute
    {
        private ActionType _type;

        public ActionResolverAttribute(ActionType type)
        {
            _type = type;
        }

        public ActionType type
        {
            get
            {
                return _type;
            }
        }
    }
}
