/*
 * Builds the scoring inputs that the game's decision factories hand to the DecisionFlex library.
 * Each nested context class wraps one game object (a player, an action, a card or a planeswalker
 * ability) and writes its facts into a ContextDictionary under keys of the form
 * ReferenceName.Property. Subclasses create these wrappers in AllContexts, usually a Player and an
 * Opponent snapshot plus one per-candidate context, and call AddToContextDictionary on each into a
 * fresh dictionary per candidate. Card stats and costs are clamped to 0..1 against fixed maxima,
 * while health and battlefield counts are divided without clamping. The GameController reference
 * used by the player helpers is fetched lazily and kept.
 */
using System;
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Model;
using RalvoTo.DecisionFlex;
using UnityEngine;

namespace PRIDEREN.DecisionFlex
{
    public abstract class GameContextFactoryBase : ContextFactory
    {
        protected GameContextFactoryBase()
        {
        }

        /// <summary>
        /// Looks up the GameController singleton on first use and keeps it; while Instance is null
        /// the field stays null and the lookup repeats on the next access.
        /// </summary>
        protected PRIDEREN.Controller.GameController GameController
        {
            get
            {
                if (null == _gameController)
                {
                    _gameController = PRIDEREN.Controller.GameController.Instance;
                }

                return _gameController;
            }
        }

        /// <summary>
        /// The player whose turn it is becomes "Player" with Controlled true; a new snapshot is
        /// built on each call, so its values reflect the board at that moment.
        /// </summary>
        protected PlayerContext GetPlayerContext()
        {
            return new PlayerContext("Player", GameController.GetCurrentPlayerController(), true);
        }

        /// <summary>
        /// The next player in turn order becomes "Opponent" with Controlled false.
        /// </summary>
        protected PlayerContext GetOpponentContext()
        {
            return new PlayerContext("Opponent", GameController.GetNextPlayerController(), false);
        }

        /// <summary>
        /// Snapshot of one player's standing taken in the constructor; later board changes are not
        /// seen until a new PlayerContext is built.
        /// </summary>
        protected class PlayerContext
        {
            public PlayerContext(string referenceName, PRIDEREN.Controller.PlayerController playerController, bool controlled)
            {
                ReferenceName = referenceName;

                PlayerController = playerController;

                Controlled = controlled;

                // The float casts keep this from being integer division; half the starting health
                // gives 0.5, and the result is not clamped, so health above kStartingHealth gives
                // a value over 1.
                NormalizedHealth = ((float) playerController.Player.Health) / ((float) Constants.kStartingHealth);

                // Creature counts are divided by kMaxCreatures and supports by kMaxSupports, so an
                // empty battlefield gives 0 and a count equal to the maximum gives 1.
                NormalizedCreatureCount = ((float) playerController.BattlefieldController.GetCreatureCount()) / ((float) Constants.kMaxCreatures);

                NormalizedCanAttackCreatureCount = ((float) playerController.BattlefieldController.GetCanAttackCreatureCount()) / ((float) Constants.kMaxCreatures);

                // Counts only creatures that carry the Token evergreen.
                NormalizedTokenCreatureCount = ((float) playerController.BattlefieldController.GetCreatureWithEvergreensCount(new List<EvergreenType>() { EvergreenType.Token })) / ((float) Constants.kMaxCreatures);

                NormalizedSupportCount = ((float) playerController.BattlefieldController.GetSupportCount()) / ((float) Constants.kMaxSupports);
            }

            public string ReferenceName { get; private set; }

            public PRIDEREN.Controller.PlayerController PlayerController { get; private set; }

            public bool Controlled { get; private set; }

            public float NormalizedHealth { get; private set; }

            public float NormalizedCreatureCount { get; private set; }

            public float NormalizedCanAttackCreatureCount { get; private set; }

            public float NormalizedTokenCreatureCount { get; private set; }

            public float NormalizedSupportCount { get; private set; }

            /// <summary>
            /// Writes the controller under the bare ReferenceName and each property under
            /// ReferenceName.Property, for example "Opponent.NormalizedHealth".
            /// </summary>
            public void AddToContextDictionary(ContextDictionary context)
            {
                context.SetContext<PRIDEREN.Controller.PlayerController>(ReferenceName, PlayerController);

                // This key has no prefix, so every context written into the same dictionary
                // overwrites it and the last one added decides its value; the order of
                // AddToContextDictionary calls in the factories therefore matters.
                context.SetContext(string.Format("{0}", "Controlled"), Controlled);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "Controlled"), Controlled);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "NormalizedHealth"), NormalizedHealth);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "NormalizedCreatureCount"), NormalizedCreatureCount);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "NormalizedCanAttackCreatureCount"), NormalizedCanAttackCreatureCount);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "NormalizedTokenCreatureCount"), NormalizedTokenCreatureCount);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "NormalizedSupportCount"), NormalizedSupportCount);

                // Raw counts read the Battlefield lists directly, alongside the normalized values
                // taken from BattlefieldController.
                context.SetContext(string.Format("{0}.{1}", ReferenceName, "CreatureCount"), PlayerController.BattlefieldController.Battlefield.GetCreatures().Count);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "BerserkerCount"), PlayerController.BattlefieldController.Battlefield.GetBerserkers().Count);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "AttackerCount"), PlayerController.BattlefieldController.Battlefield.GetBerserkers().Count);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "DefenderCount"), PlayerController.BattlefieldController.Battlefield.GetDefenders().Count);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "SupportCount"), PlayerController.BattlefieldController.Battlefield.GetSupports().Count);
            }
        }

        /// <summary>
        /// Wraps the ActionData being evaluated; each flag compares its one ActionConsiderationType
        /// against a single value, so at most one of IsNeutral, IsFriendly and IsHostile is true.
        /// </summary>
        protected class ActionContext
        {
            public ActionContext(string referenceName, ActionData actionData)
            {
                ReferenceName = referenceName;

                ActionData = actionData;
            }

            public string ReferenceName { get; private set; }

            public ActionData ActionData { get; private set; }

            public void AddToContextDictionary(ContextDictionary context)
            {
                context.SetContext<ActionData>(ReferenceName, ActionData);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsNeutral"), ActionData.ActionConsiderationType == ActionConsiderationType.Neutral);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsFriendly"), ActionData.ActionConsiderationType == ActionConsiderationType.Friendly);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsHostile"), ActionData.ActionConsiderationType == ActionConsiderationType.Hostile);
            }
        }

        /// <summary>
        /// Describes one card; Controlled is supplied by the caller, for example by comparing the
        /// card's controller with the acting player.
        /// </summary>
        protected class CardContext
        {
            public CardContext(string referenceName, PRIDEREN.Model.Card card, bool controlled)
            {
                ReferenceName = referenceName;

                Card = card;

                Controlled = controlled;
            }

            public string ReferenceName { get; private set; }

            public PRIDEREN.Model.Card Card { get; private set; }

            public bool Controlled { get; private set; }

            /// <summary>
            /// Appends a bar after every subtype, so subtypes X and Y give "X|Y|" and an empty list
            /// gives an empty string.
            /// </summary>
            public string GetSubtypeString(List<CardSubType> subTypes)
            {
                string cardSubTypes = string.Empty;

                for (int index = 0; index < subTypes.Count; ++index)
                {
                    cardSubTypes += subTypes[index] + "|";
                }

                return cardSubTypes;
            }

            public void AddToContextDictionary(ContextDictionary context)
            {
                // With no dictionary or no card nothing is written, so considerations reading keys
                // under this ReferenceName find them absent rather than false.
                if (null == context || null == Card)
                {
                    return;
                }

                context.SetContext<PRIDEREN.Model.Card>(ReferenceName, Card);

                // The same shared unprefixed key as in PlayerContext; a CardContext added after
                // the player contexts wins it.
                context.SetContext(string.Format("{0}", "Controlled"), Controlled);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "Controlled"), Controlled);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsCreature"), Card.IsCreature);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsSupport"), Card.IsSupport);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsSpell"), Card.IsSpell);

                // A card counts as neutral, friendly or hostile if any action of any of its
                // abilities has that type, so one card can be all three at once.
                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsNeutral"), ContainsAnyActionConsiderationType(Card, ActionConsiderationType.Neutral));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsFriendly"), ContainsAnyActionConsiderationType(Card, ActionConsiderationType.Friendly));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsHostile"), ContainsAnyActionConsiderationType(Card, ActionConsiderationType.Hostile));

                Mana mana = Card.GetComponent<PRIDEREN.Model.Mana>();

                // Cost is divided by kMaxCastingCost (30) and clamped: a cost of 6 gives 0.2, a
                // cost of 45 gives 1, and a card without a Mana component gives 0; the remaining
                // cost below is scaled the same way.
                context.SetContext(string.Format("{0}.{1}", ReferenceName, "Mana.NormalizedCost"), (null == mana ? 0.0f : Mathf.Clamp01(mana.ConvertedCastingCost / ((float) kMaxCastingCost))));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "Mana.NormalizedRequired"), (null == mana ? 0.0f : Mathf.Clamp01(mana.ConvertedCastingCostRemaining / ((float) kMaxCastingCost))));

                Creature creature = Card.GetComponent<PRIDEREN.Model.Creature>();

                // Creature-only facts default to false when the card has no Creature component.
                context.SetContext(string.Format("{0}.{1}", ReferenceName, "HasDefender"), (null == creature ? false : creature.IsDefenderActive));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "HasVigilance"), (null == creature ? false : creature.IsVigilanceActive));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "HasSummoningSickness"), (null == creature ? false : creature.SummoningSickness));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "CanAttack"), (null == creature ? false : creature.CanAttack()));

                // A creature is treated as able to block when any of defender, reach or vigilance
                // is active.
                context.SetContext(string.Format("{0}.{1}", ReferenceName, "CanBlock"), (null == creature ? false : creature.IsDefenderActive || creature.IsReachActive || creature.IsVigilanceActive));

                // These keys, and IsAutoCastDisabledForTurn below, are written only when the card
                // has a controller, so for a card without one they are missing, not false.
                if (null != Card.Controller)
                {
                    context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsVulnerable"), (null == creature ? false : Card.Controller.BattlefieldController.IsCreatureVulnerable(creature)));

                    // Whether the creature has any evergreen; a target context replaces it with
                    // whether the target has the action's evergreen.
                    context.SetContext(string.Format("{0}.{1}", ReferenceName, "HasEvergreen"), (null == creature ? false : null != Card.GetComponent<PRIDEREN.Effects.IEvergreenBase>()));
                }

                // True only for cards that have a Creature component and carry the Reinforced
                // evergreen.
                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsReinforced"), (null != creature && Card.HasAnyEvergreens(new List<EvergreenType>() { EvergreenType.Reinforced })));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "Subtype"), GetSubtypeString(Card.SubTypes));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "HasHaste"), (null == creature ? false : creature.IsHasteActive));

                Stats stats = Card.GetComponent<PRIDEREN.Model.Stats>();

                // Raw stats are stored as floats, with 0 when the card has no Stats component.
                context.SetContext(string.Format("{0}.{1}", ReferenceName, "Stats.CurrentPower"), (null == stats ? 0.0f : stats.CurrentPower));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "Stats.CurrentToughness"), (null == stats ? 0.0f : stats.CurrentToughness));

                // Power and toughness are divided by 20 and clamped to 0..1: power 5 gives 0.25
                // and power 25 gives 1.
                context.SetContext(string.Format("{0}.{1}", ReferenceName, "Stats.NormalizedPower"), (null == stats ? 0.0f : Mathf.Clamp01(stats.CurrentPower / ((float) kMaxPower))));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "Stats.NormalizedToughness"), (null == stats ? 0.0f : Mathf.Clamp01(stats.CurrentToughness / ((float) kMaxToughness))));

                Castable castable = Card.Castable;

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsCastable"), castable.IsCastable);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "HasValidTarget"), castable.HasValidTarget);

                if (null != Card.Controller)
                {
                    context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsAutoCastDisabledForTurn"), Card.Controller.CardController.IsAutoCastDisabledForTurn(Card));
                }
            }

            /// <summary>
            /// Scans every Ability component on this context's Card and each action in its data,
            /// returning at the first action whose type matches; a card with no abilities gives
            /// false.
            /// </summary>
            private bool ContainsAnyActionConsiderationType(PRIDEREN.Model.Card card, ActionConsiderationType type)
            {
                PRIDEREN.Model.Ability[] abilities = Card.GetComponents<PRIDEREN.Model.Ability>();

                for (int abilitiesIndex = 0; abilitiesIndex < abilities.Length; ++abilitiesIndex)
                {
                    for (int actionIndex = 0; actionIndex < abilities[abilitiesIndex].Data.Actions.Count; ++actionIndex)
                    {
                        if (abilities[abilitiesIndex].Data.Actions[actionIndex].ActionConsiderationType == type)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Describes one planeswalker ability together with the controller that owns its loyalty
        /// pool and disabled state.
        /// </summary>
        protected class PlaneswalkerAbilityContext
        {
            public PlaneswalkerAbilityContext(string referenceName, PRIDEREN.Controller.PlaneswalkerAbilityController planeswalkerAbilityController, PlaneswalkerAbilityData planeswalkerAbilityData)
            {
                ReferenceName = referenceName;

                PlaneswalkerAbilityController = planeswalkerAbilityController;

                PlaneswalkerAbilityData = planeswalkerAbilityData;
            }

            public string ReferenceName { get; private set; }

            public PRIDEREN.Controller.PlaneswalkerAbilityController PlaneswalkerAbilityController { get; private set; }

            public PlaneswalkerAbilityData PlaneswalkerAbilityData { get; private set; }

            public void AddToContextDictionary(ContextDictionary context)
            {
                context.SetContext<PlaneswalkerAbilityData>(ReferenceName, PlaneswalkerAbilityData);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsNeutral"), ContainsAnyActionConsiderationType(PlaneswalkerAbilityData, ActionConsiderationType.Neutral));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsFriendly"), ContainsAnyActionConsiderationType(PlaneswalkerAbilityData, ActionConsiderationType.Friendly));

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsHostile"), ContainsAnyActionConsiderationType(PlaneswalkerAbilityData, ActionConsiderationType.Hostile));

                // The ability is affordable when the pool's accumulated amount reaches its cost;
                // equality counts, so 5 accumulated against a cost of 5 gives true.
                bool checkHasLoyality = (PlaneswalkerAbilityController.PlaneswalkerAbilityPool.Accumulated >= PlaneswalkerAbilityData.Cost);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "HasLoyalty"), checkHasLoyality);

                // Covers both a per-turn block and a failed condition check, so true means the
                // ability cannot be used now for either reason.
                bool checkIsAbilityDisabled = PlaneswalkerAbilityController.IsAbilityDisabledForTurn(PlaneswalkerAbilityData) || !PlaneswalkerAbilityController.CheckCondition(PlaneswalkerAbilityData);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "IsAbilityDisabled"), checkIsAbilityDisabled);

                // InverseLerp maps the cost over 0..30 and clamps: a cost of 15 gives 0.5, 40
                // gives 1, and a negative cost gives 0.
                float normWeightCost = Mathf.InverseLerp(0.0f, 30.0f, PlaneswalkerAbilityData.Cost);

                context.SetContext(string.Format("{0}.{1}", ReferenceName, "WeightCost"), normWeightCost);
            }

            /// <summary>
            /// Returns true at the first action of this ability whose type matches; an ability with
            /// no actions gives false.
            /// </summary>
            private bool ContainsAnyActionConsiderationType(PlaneswalkerAbilityData planeswalkerAbilityData, ActionConsiderationType type)
            {
                for (int actionIndex = 0; actionIndex < planeswalkerAbilityData.Data.Actions.Count; ++actionIndex)
                {
                    if (planeswalkerAbilityData.Data.Actions[actionIndex].ActionConsiderationType == type)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        private PRIDEREN.Controller.GameController _gameController;

        /// <summary>
        /// Upper bounds for the clamped normalizations in CardContext; values at or above them map
        /// to 1.
        /// </summary>
        private const int kMaxCastingCost = 30;

        private const int kMaxPower = 20;

        private const int kMaxToughness = 20;
    }
}
