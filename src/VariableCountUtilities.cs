/*
 * Turns a rule's variable amount into an integer for card abilities. The first Count reads one
 * fixed game quantity chosen by a VariableCountType, taking it from the given player controller,
 * card, source card, match result, board or configuration. The VariableCountData overloads instead
 * build a SelectionRequest of cards, creatures, supports and players, then fold one statistic over
 * it. Both paths end the same way: a nonzero multiplier scales the raw count, ApplyMultiplierType
 * rounds it back to an int, and an optional clamp bounds it. The selection path saves the player's
 * pending selector request and writes it back before summing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using PRIDEREN.Model;
using PRIDEREN.Controller;
using PRIDEREN.Effects;
using PRIDEREN.Selectors;
using PRIDEREN.Abilities;

/// <summary>
/// Static helpers with no fields, so each result depends only on the arguments and on the game
/// singletons read during the call (GameController, BoardController, SelectionCache, CombatLog).
/// </summary>
public class VariableCountUtilities
{
    /// <summary>
    /// Computes one built-in quantity. Arguments that a given type does not read are ignored, and
    /// most cases null-check their inputs and leave count at 0 when they are missing. After the
    /// switch, the raw count is multiplied and rounded by eMultiplierType, then clamped when
    /// pClampVariableData is given. With the defaults (multiplier 1.0, Floor) an integer count
    /// passes through unchanged: for example, 4 * 1.0 floors to 4.
    /// </summary>
    public static int Count(VariableCountType type, PlayerController pPlayerController = null, Card card = null,
        double multiplier = 1.0, MultiplierType eMultiplierType = PRIDEREN.Data.MultiplierType.Floor, ClampVariableData pClampVariableData = null, MatchResult lMatchResult = null, int validMatches = 1, Card sourceCard = null)
    {
        // Starting value for every case. A type not listed in the switch, or one whose guards
        // fail, still goes through the multiplier and clamp with 0.
        int count = 0;

        switch (type)
        {
            case VariableCountType.ActivatedGemsOnMatchCount:
                {
                    // Without a match result there is nothing to count, so the result stays 0.
                    if(lMatchResult != null)
                    {
                        List<ActivatedAbilityResult> activatedGems = lMatchResult.ActivatedAbilityResults;
                        // Counting is handed to AbilityUtils together with the player controller,
                        // so what counts as one activated gem for this player is decided there.
                        count = AbilityUtils.CountActivatedAbilities(activatedGems, pPlayerController);
                    }
                }
                break;
            case VariableCountType.CreatureBattlefieldCount:
                {
                    // Requires a controller whose Player and Battlefield exist; only the returned
                    // creature list is null-checked.
                    if (pPlayerController != null && 
                        pPlayerController.Player.Battlefield.GetCreatures() != null)
                    {
                        // Tokens are counted here too. Only NonTokenCreatureGraveyardCount filters
                        // them out.
                        count = pPlayerController.Player.Battlefield.GetCreatures().Count;
                    }
                }
                break;
            case VariableCountType.CreatureGraveyardCount:
                {
                    if (pPlayerController != null && 
                        pPlayerController.Player.Graveyard.GetCreatures() != null)
                    {
                        // Counts every creature in the controller's graveyard, tokens included.
                        count = pPlayerController.Player.Graveyard.GetCreatures().Count;
                    }
                }
                break;
            case VariableCountType.NonTokenCreatureGraveyardCount:
               {
                    int nonTokenCount = 0;
                    // Checks each link of the chain before reading the graveyard, so a missing
                    // controller, player or graveyard yields 0.
                    if (pPlayerController != null &&
                        pPlayerController.Player != null &&
                        pPlayerController.Player.Graveyard != null)
                    {
                        List<Creature> cardList = new List<Creature>(pPlayerController.Player.Graveyard.GetCreatures());
                        foreach (Creature creature in cardList)
                        {
                            // Example: a graveyard with three creatures, one of them a token,
                            // gives 2.
                            if (!creature.IsToken)
                            {
                                nonTokenCount++;
                            }
                        }
                    }
                    count = nonTokenCount;
                }
                break;
            case VariableCountType.CreaturePower:
                {
                    if (card != null)
                    {
                        // GetComponent returns null when the card has no Creature component (for
                        // example a support or spell), in which case the count stays 0.
                        PRIDEREN.Model.Creature cardCreature = card.GetComponent<PRIDEREN.Model.Creature>();
                        if (cardCreature != null)
                        {
                            // Live power, as opposed to Stats.BasePower read by CreatureBasePower.
                            count = cardCreature.CurrentPower;
                        }
                    }
                }
                break;
            case VariableCountType.CreatureToughness:
                {
                    if (card != null)
                    {
                        PRIDEREN.Model.Creature cardCreature = card.GetComponent<PRIDEREN.Model.Creature>();
                        if (cardCreature != null)
                        {
                            // Live toughness, as opposed to Stats.BaseToughness read by
                            // CreatureBaseToughness.
                            count = cardCreature.CurrentToughness;
                        }
                    }
                }
                break;
            case VariableCountType.CreatureDamageTaken:
                {
                    if (card != null)
                    {
                        PRIDEREN.Model.Creature cardCreature = card.GetComponent<PRIDEREN.Model.Creature>();

                        if (cardCreature != null)
                        {
                            // Damage is the gap between maximum and current toughness, floored at
                            // 0 so a toughness above its maximum counts as no damage. For example,
                            // max 5 and current 2 give 3; max 4 and current 6 give 0.
                            count = Mathf.Max(0, cardCreature.MaxToughness - cardCreature.CurrentToughness);
                        }
                    }
                }
                break;
            case VariableCountType.ConvergeColorCount:
                //Special case if we are using this at BasePhase (for source convergerColor count pivot boolean), we still need that color count if the card is already placed on the board. 
                if(sourceCard != null)
                {
                    // When a source card is supplied it takes priority over card, and its Converge
                    // component supplies the color count.
                    Converge cardConverge = sourceCard.GetComponent<Converge>();
                    if (cardConverge != null)
                    {
                        count = cardConverge.ColorsCount;
                    }
                    else
                    {
                        // A card without a Converge component counts as one color rather than 0.
                        count = 1;
                    }
                }
                else
                {
                    // Without a source card, the card argument is used and must be non-null, since
                    // it is dereferenced directly.
                    Converge cardConverge = card.GetComponent<Converge>();
                    if (cardConverge != null)
                    {
                        count = cardConverge.ColorsCount;
                    }
                    else
                    {
                        count = 1;
                    }
                }
                break;
            case VariableCountType.ValidMatchesCount:
                // A nonpositive match count is treated as one valid match: 0 or -2 give 1, while 3
                // gives 3.
                count = validMatches > 0 ? validMatches : 1;
                break;
            case VariableCountType.SupportBattlefieldCount:
                {
                    // Same precondition as the creature count: the controller's Player and
                    // Battlefield must exist, and only the support list is null-checked.
                    if (pPlayerController != null && 
                        pPlayerController.Player.Battlefield.GetSupports() != null)
                    {
                        count = pPlayerController.Player.Battlefield.GetSupports().Count;
                    }
                }
                break;
            case VariableCountType.SourceSupportBattlefieldCount:
                {
                    if(sourceCard != null)
                    {
                        // Counts supports of the source card's own controller rather than
                        // pPlayerController, so the result follows whoever controls the source
                        // card.
                        count = sourceCard.Controller.Player.Battlefield.GetSupports().Count;
                    }
                }
                break;
            case VariableCountType.EnergizedGemsCount:
                {
                    // Reads the whole board through the GameController singleton. No player or
                    // card argument is used.
                    count = GameController.Instance.BoardController.Board.GetGemCount(GemAbilityType.Energized);
                }
                break;
            case VariableCountType.SourceCreaturePower:
            {
                if (sourceCard != null)
                {
                    // Same lookup as CreaturePower but on the source card, so the ability's owner,
                    // not the affected card, supplies the value.
                    PRIDEREN.Model.Creature sourceCardCreature = sourceCard.GetComponent<PRIDEREN.Model.Creature>();
                    if (sourceCardCreature != null)
                    {
                        count = sourceCardCreature.CurrentPower;
                    }
                }
            }
            break;
            case VariableCountType.SourceCreatureToughness:
            {
                if (sourceCard != null)
                {
                    // Toughness of the source card's creature, or 0 if the source card is missing
                    // or not a creature.
                    PRIDEREN.Model.Creature sourceCardCreature = sourceCard.GetComponent<PRIDEREN.Model.Creature>();
                    if (sourceCardCreature != null)
                    {
                        count = sourceCardCreature.CurrentToughness;
                    }
                }
            }
            break;
            case VariableCountType.SourceCreatureDamageTaken:
            {
                if (sourceCard != null)
                {
                    PRIDEREN.Model.Creature cardCreature = sourceCard.GetComponent<PRIDEREN.Model.Creature>();

                    if (cardCreature != null)
                    {
                        // Same floored gap as CreatureDamageTaken, taken from the source card's
                        // creature.
                        count = Mathf.Max(0, cardCreature.MaxToughness - cardCreature.CurrentToughness);
                    }
                }
            }
            break;  
            case VariableCountType.CardHandCount:
            {
                // Requires the controller's Player to exist; a null Hand leaves the count at 0.
                if (pPlayerController != null &&
                    pPlayerController.Player.Hand != null)
                {
                    count = pPlayerController.Player.Hand.Count;
                }
            }
            break;
            case VariableCountType.OpponentCardHandCount:
                {
                    if (pPlayerController != null)
                    {
                        // The opponent is whichever controller GameController returns as next
                        // after this player's Id.
                        PlayerController opponentController = GameController.Instance.GetNextPlayerController(pPlayerController.Player.Id);
                        // The controller is tested through its implicit bool conversion, so a
                        // missing opponent leaves the count at 0.
                        if (opponentController && opponentController.Player.Hand != null)
                        {
                            count = opponentController.Player.Hand.Count;
                        }
                    }
                }
                break;
            case VariableCountType.CreatureBasePower:
            {
                if (card != null)
                {
                    PRIDEREN.Model.Creature cardCreature = card.GetComponent<PRIDEREN.Model.Creature>();
                    if (cardCreature != null)
                    {
                        // Printed base power from Stats, unaffected by the creature's current
                        // power.
                        count = cardCreature.Stats.BasePower;
                    }
                }
            }
            break;
            case VariableCountType.CreatureBaseToughness:
            {
                if (card != null)
                {
                    PRIDEREN.Model.Creature cardCreature = card.GetComponent<PRIDEREN.Model.Creature>();
                    if (cardCreature != null)
                    {
                        // Printed base toughness from Stats, unaffected by the creature's current
                        // toughness.
                        count = cardCreature.Stats.BaseToughness;
                    }
                }
            }
            break;
            case VariableCountType.CreaturePowerToughnessDifference:
            {
                if (card != null)
                {
                    PRIDEREN.Model.Creature cardCreature = card.GetComponent<PRIDEREN.Model.Creature>();
                    if (cardCreature != null)
                    {
                        // Absolute difference, so order does not matter: a 2/5 and a 5/2 creature
                        // both give 3. Reads Stats.CurrentToughness and Stats.CurrentPower rather
                        // than the creature's own CurrentPower and CurrentToughness used in other
                        // cases.
                        count = Mathf.Abs(cardCreature.Stats.CurrentToughness - cardCreature.Stats.CurrentPower);
                    }
                }
            }
            break;
            case VariableCountType.CreaturePowerBuff:
            {
                if (card != null)
                {
                    PRIDEREN.Model.Creature cardCreature = card.GetComponent<PRIDEREN.Model.Creature>();
                    if (cardCreature != null)
                    {
                        // The unbuffed power is taken as base power once for the creature plus
                        // once per reinforcement. The buff is how far current power is from that.
                        // For example, base 2, one reinforcement and current 7 give |7 - 2*2| = 3.
                        // Because of Mathf.Abs, a current power below the expected value also
                        // yields a positive number.
                        int reinforcements = GameUtility.GetNumberOfReinforcements(cardCreature);
                        int sumOfAllContributions = (reinforcements + 1) * cardCreature.Stats.BasePower;
                        count = Mathf.Abs(cardCreature.Stats.CurrentPower - sumOfAllContributions);
                    }
                }
            }
            break;
            case VariableCountType.CreatureAdaptedCount:
            {
                if (card != null)
                {
                    AdaptedEffect cardAdapted = card.GetComponent<AdaptedEffect>();
                    if (cardAdapted != null)
                    {
                        // Number reported by the card's AdaptedEffect component; a card without
                        // one counts 0.
                        count = cardAdapted.GetCount();
                    }
                }
            }
            break;
            case VariableCountType.CreatureToughnessBuff:
            {
                if (card != null)
                {
                    PRIDEREN.Model.Creature cardCreature = card.GetComponent<PRIDEREN.Model.Creature>();
                    if (cardCreature != null)
                    {
                        // Same scheme as CreaturePowerBuff with toughness. For example, base 3,
                        // two reinforcements and current 8 give |8 - 3*3| = 1.
                        int reinforcements = GameUtility.GetNumberOfReinforcements(cardCreature);
                        int sumOfAllContributions = (reinforcements + 1) * cardCreature.Stats.BaseToughness;
                        count = Mathf.Abs(cardCreature.Stats.CurrentToughness - sumOfAllContributions);
                    }
                }
            }
            break;
            case VariableCountType.ProliferateLoyaltyBonus:
                {
                    // Fixed bonus read from game configuration by key rather than from any card or
                    // player. It is added to the starting 0, so it equals the configured value
                    // before the multiplier.
                    count += GameUtility.GetConfigurationValueInt("proliferate_loyalty_bonus");
                }
                break;
            case VariableCountType.ProliferatePowerBonus:
                {
                    // Configured power bonus; it depends on no argument other than the type.
                    count += GameUtility.GetConfigurationValueInt("proliferate_power_bonus");
                }
                break;
            case VariableCountType.ProliferateToughnessBonus:
                {
                    // Configured toughness bonus; it depends on no argument other than the type.
                    count += GameUtility.GetConfigurationValueInt("proliferate_toughness_bonus");
                }
                break;
            case VariableCountType.ProliferateShieldBonus:
                {
                    // Configured shield bonus; it depends on no argument other than the type.
                    count += GameUtility.GetConfigurationValueInt("proliferate_shield_bonus");
                }
                break;
        }

        // A multiplier of exactly 0 skips scaling instead of zeroing the result, so 0 behaves like
        // no multiplier. Otherwise the int is widened to double, multiplied and rounded back. For
        // example, count 5 with multiplier 0.5 gives 2 under Floor and 3 under Ceil.
        if (multiplier != 0)
        {           
            count = ApplyMultiplierType(count * multiplier, eMultiplierType);
        }

        // The clamp runs after rounding, so its bounds apply to the final integer.
        if (pClampVariableData != null)
        {
            return pClampVariableData.Clamp(count);
        }

        return count;
    }

    /// <summary>
    /// Overload for ability execution. The event's source controller and source card stand in for
    /// controller and card, and the event itself is passed on, so the event-only count and target
    /// types are available. abilityEventData must be non-null here because it is dereferenced
    /// before forwarding.
    /// </summary>
    public static int Count(VariableCountData variableCountData, AbilityEventData abilityEventData, Card targetCard = null, PlayerController targetPlayer = null)
    {
        return Count(variableCountData, abilityEventData.SourceController, abilityEventData.SourceCard, abilityEventData, targetCard, targetPlayer);
    }

    /// <summary>
    /// Count using a VariableCountData structure to specify targets and filters
    /// </summary>
    public static int Count(VariableCountData variableCountData, PlayerController controller, Card card, AbilityEventData abilityEventData = null, Card targetCard = null, PlayerController targetPlayer = null)
    {
        // Without event data, the types that read event fields (ValidMatches, AttackDamage,
        // LifeGained) and the target types that read trigger, context or target-group data have
        // nothing to read. They log an error and return 0 at once, skipping the multiplier and the
        // clamp.
        if (abilityEventData == null)
        {
            if (variableCountData.VariableCountType == VariableCountType.ValidMatches || variableCountData.VariableCountType == VariableCountType.AttackDamage || variableCountData.VariableCountType == VariableCountType.LifeGained)
            {
                Debug.LogErrorFormat("[VariableCountUtilities] Type {0} is not supported outside of action", variableCountData.VariableCountType);
                return 0;
            }

            if (variableCountData.TargetType == VariableCountTargetType.TriggerCard ||
                variableCountData.TargetType == VariableCountTargetType.TriggerController ||
                variableCountData.TargetType == VariableCountTargetType.ContextCard ||
                variableCountData.TargetType == VariableCountTargetType.ContextController ||
                variableCountData.TargetType == VariableCountTargetType.TargetGroup)
            {
                Debug.LogErrorFormat("[VariableCountUtilities] Target type {0} is not supported outside of action", variableCountData.TargetType);
                return 0;
            }
        }

        // Stays 0 for VariableCountType.None, which skips every computation and the multiplier but
        // still passes through the clamp at the end.
        int count = 0;

        if (variableCountData.VariableCountType != VariableCountType.None)
        {
            // The three event-based types read straight from abilityEventData and ignore
            // TargetType and FilterData.
            if (variableCountData.VariableCountType == VariableCountType.ValidMatches)
            {
                // A nonpositive match count is treated as one, matching ValidMatchesCount in the
                // other Count.
                count = abilityEventData.ValidMatches > 0 ? abilityEventData.ValidMatches : 1;
            }
            else if (variableCountData.VariableCountType == VariableCountType.AttackDamage)
            {
                // Damage taken wins when positive; otherwise damage dealt is used. For example,
                // taken 0 and dealt 4 give 4, while taken 2 and dealt 4 give 2.
                if (abilityEventData.DamageTaken > 0)
                    count = abilityEventData.DamageTaken;
                else
                    count = abilityEventData.DamageDealt;
            }
            else if (variableCountData.VariableCountType == VariableCountType.LifeGained)
            {
                // Life gained as carried by the event, with no selection involved.
                count = abilityEventData.LifeGained;
            }
            else if (variableCountData.TargetType == VariableCountTargetType.Gems)
            {
                // Gems are counted straight from the board rather than through a selection. With a
                // non-empty list of gem ability types, the gem filter takes part in matching;
                // without one, only mana colors are considered.
                if (variableCountData.FilterData.GemFilter != null && variableCountData.FilterData.GemFilter.GemAbilityTypes != null && variableCountData.FilterData.GemFilter.GemAbilityTypes.Count > 0)
                {
                    // With no color restriction, the board count uses the gem filter, the filter's
                    // control type and the calling controller. The control type and controller are
                    // passed only on this path.
                    if (variableCountData.FilterData.ManaColorFilter.ManaColors.Count == 0)
                    {
                        count = BoardController.Instance.Board.GetGemCount(variableCountData.FilterData.GemFilter, variableCountData.FilterData.ControlType, controller);
                    }
                    else
                    {
                        // An operator other than And or Or leaves count at 0.
                        switch (variableCountData.FilterData.ManaColorFilter.Operator)
                        {
                            case BooleanOperator.And:
                                // And passes all colors in one call, leaving the board to decide
                                // how a gem must match the whole color list together with the gem
                                // filter.
                                count = BoardController.Instance.Board.GetGemCount(variableCountData.FilterData.ManaColorFilter.ManaColors, variableCountData.FilterData.GemFilter);
                                break;
                            case BooleanOperator.Or:
                                // Or adds one board count per listed color. For example, two
                                // colors with 3 and 2 matching gems give 5.
                                for (int i = 0; i < variableCountData.FilterData.ManaColorFilter.ManaColors.Count; i++)
                                {
                                    count += BoardController.Instance.Board.GetGemCount(variableCountData.FilterData.ManaColorFilter.ManaColors[i], variableCountData.FilterData.GemFilter);
                                }
                                break;
                        }


                    }
                }
                else
                {
                    // Without gem ability types, the same And/Or handling runs on colors alone.
                    // Under Or, an empty color list gives 0 because the loop never runs.
                    switch (variableCountData.FilterData.ManaColorFilter.Operator)
                    {
                        case BooleanOperator.And:
                            count = BoardController.Instance.Board.GetGemCount(variableCountData.FilterData.ManaColorFilter.ManaColors);
                            break;
                        case BooleanOperator.Or:
                            for (int i = 0; i < variableCountData.FilterData.ManaColorFilter.ManaColors.Count; i++)
                            {
                                count += BoardController.Instance.Board.GetGemCount(variableCountData.FilterData.ManaColorFilter.ManaColors[i]);
                            }
                            break;
                    }


                }
            }
            else
            {
                //Selection
                SelectorBase selector = controller.Selector;
                // The selector's current request is saved before the Select* calls below and
                // written back after the switch. Whatever those calls leave in the selector, the
                // caller's selection in progress is what remains afterwards.
                SelectionRequest originalRequest = selector.SelectionRequest;
                // Stays null when a target type finds nothing to build, which leaves the count at
                // 0.
                SelectionRequest countSelectionRequest = null;

                #region Implement Target Type to Count

                switch (variableCountData.TargetType)
                {
                    // The ability's own card becomes a one-item request in the list matching its
                    // kind: creatures by their Creature component, supports by their Support
                    // component, spells as plain cards. A null card, or one of none of these
                    // kinds, gives an empty request.
                    case VariableCountTargetType.AbilityCard:
                        countSelectionRequest = new SelectionRequest();
                        if(card != null)
                        {
                            if(card.IsCreature)
                            {
                                PRIDEREN.Model.Creature creatureComponent = card.GetComponent<PRIDEREN.Model.Creature>();
                                if(null != creatureComponent)
                                {
                                    countSelectionRequest.Creatures.Add(creatureComponent);
                                }
                            }
                            else if(card.IsSupport)
                            {
                                Support supportComponent = card.GetComponent<Support>();
                                if(null != supportComponent)
                                {
                                    countSelectionRequest.Supports.Add(supportComponent);
                                }
                            }
                            else if(card.IsSpell)
                            {
                                countSelectionRequest.Cards.Add(card);
                            }
                        }

                        // Marked successful even when empty, so for a missing card Count yields 0
                        // and ConvergeColors yields 1.
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.AbilityController:
                        countSelectionRequest = new SelectionRequest();
                        // The calling controller itself is the only selected player.
                        countSelectionRequest.Players.Add(controller);
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.Opponent:
                        countSelectionRequest = new SelectionRequest();
                        // The opponent is the controller GameController returns as next after this
                        // player's Id.
                        countSelectionRequest.Players.Add(GameController.Instance.GetNextPlayerController(controller.Player.Id));
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.TriggerCard:
                        countSelectionRequest = new SelectionRequest();
                        // Same wrapping as AbilityCard, but for the event's trigger card. That
                        // card is dereferenced without a null check, so this type needs a trigger
                        // card.
                        if(abilityEventData.TriggerCard.IsCreature)
                        {
                            PRIDEREN.Model.Creature creatureComponent = abilityEventData.TriggerCard.GetComponent<PRIDEREN.Model.Creature>();
                            if(null != creatureComponent)
                            {
                                countSelectionRequest.Creatures.Add(creatureComponent);
                            }
                        }
                        else if(abilityEventData.TriggerCard.IsSupport)
                        {
                            Support supportComponent = abilityEventData.TriggerCard.GetComponent<Support>();
                            if(null != supportComponent)
                            {
                                countSelectionRequest.Supports.Add(supportComponent);
                            }
                        }
                        else if(abilityEventData.TriggerCard.IsSpell)
                        {
                            countSelectionRequest.Cards.Add(abilityEventData.TriggerCard);
                        }
                        
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.TriggerController:
                        countSelectionRequest = new SelectionRequest();
                        // The event's trigger controller is the only selected player.
                        countSelectionRequest.Players.Add(abilityEventData.TriggerController);
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.ContextCard:
                        countSelectionRequest = new SelectionRequest();
                        // Unlike AbilityCard and TriggerCard, a context card that is neither
                        // creature nor support, such as a spell, is not added. A null context card
                        // gives an empty successful request.
                        if(null != abilityEventData.ContextCard)
                        {
                            if(abilityEventData.ContextCard.IsCreature)
                            {
                                PRIDEREN.Model.Creature creatureComponent = abilityEventData.ContextCard.GetComponent<PRIDEREN.Model.Creature>();
                                if(null != creatureComponent)
                                {
                                    countSelectionRequest.Creatures.Add(creatureComponent);
                                }
                            }
                            else if(abilityEventData.ContextCard.IsSupport)
                            {
                                Support supportComponent = abilityEventData.ContextCard.GetComponent<Support>();
                                if(null != supportComponent)
                                {
                                    countSelectionRequest.Supports.Add(supportComponent);
                                }
                            }
                        }
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.ContextController:
                        countSelectionRequest = new SelectionRequest();
                        // The event's context controller is the only selected player.
                        countSelectionRequest.Players.Add(abilityEventData.ContextController);
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.Each:
                        // Gathers every object matching FilterData for this controller and card.
                        // The only argument differing from Other below is the first boolean, true
                        // there and false here.
                        countSelectionRequest = selector.SelectEach(variableCountData.FilterData, controller, null, card, false, true, null, null, null);
                        // Status is forced to Success, so an empty selection still counts as zero
                        // items rather than being discarded.
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.Other:
                        countSelectionRequest = selector.SelectEach(variableCountData.FilterData, controller, null, card, true, true, null, null, null);
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.FirstCount:
                        // FirstCount is the only Select* call here that also receives the event
                        // data.
                        countSelectionRequest = selector.SelectFirstCount(abilityEventData, variableCountData.FilterData, null, controller, card);
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.RandomCount:
                        // RandomCount is the only selector-based type whose status is not forced
                        // to Success. Its result is counted only if the selector itself reports
                        // success.
                        countSelectionRequest = selector.SelectRandomCount(variableCountData.FilterData, null, controller, card);
                        break;
                    case VariableCountTargetType.LastCount:
                        countSelectionRequest = selector.SelectLastCount(variableCountData.FilterData, null, controller, card);
                        // Forced to Success like the other selector-based types, so an empty
                        // result still folds to 0.
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.Target:
                        // Uses the explicit targetCard and targetPlayer, so a card and a player
                        // can be counted together. For example, Count over a target creature and a
                        // target player gives 2.
                        countSelectionRequest = new SelectionRequest();
                        if (targetCard != null)
                        {
                            if(targetCard.IsCreature)
                            {
                                countSelectionRequest.Creatures.Add(targetCard.GetComponent<PRIDEREN.Model.Creature>());
                            }
                            else if (targetCard.IsSupport)
                            {
                                countSelectionRequest.Supports.Add(targetCard.GetComponent<Support>());
                            }
                            else
                            {
                                // Anything that is neither creature nor support, spells included,
                                // goes into Cards.
                                countSelectionRequest.Cards.Add(targetCard);
                            }
                        }

                        if (targetPlayer != null)
                        {
                            countSelectionRequest.Players.Add(targetPlayer);
                        }
                        countSelectionRequest.Status = SelectionStatus.Success;
                        break;
                    case VariableCountTargetType.TargetGroup:
                        {
                            // A missing target group leaves the request null and the count 0.
                            // Otherwise all four of its lists are copied in.
                            TargetGroup pTargetGroup = abilityEventData.TargetGroup;
                            if (null != pTargetGroup)
                            {
                                countSelectionRequest = new SelectionRequest();
                                countSelectionRequest.Creatures.AddRange(pTargetGroup.Creatures);
                                countSelectionRequest.Cards.AddRange(pTargetGroup.Cards);
                                countSelectionRequest.Supports.AddRange(pTargetGroup.Supports);
                                countSelectionRequest.Players.AddRange(pTargetGroup.Players);

                                countSelectionRequest.Status = SelectionStatus.Success;
                            }
                        }
                        break;
                        case VariableCountTargetType.DualFilterCount:
                            // Selects with both FilterData and FilterDataExtra, plus the event
                            // data, for this controller and card.
                            countSelectionRequest = selector.SelectDualFilterCount(abilityEventData, variableCountData.FilterData, variableCountData.FilterDataExtra, controller, card);
                            countSelectionRequest.Status = SelectionStatus.Success;
                            break;
                        case VariableCountTargetType.LastSelectOneTarget:
                            // Reads the last selection cached by SelectionCache. Only its
                            // creatures are used, and an empty creature list leaves the request
                            // null.
                            SelectionRequest pLastSelectOneTarget = SelectionCache.Instance.LastSelectOneTargetSelection;
                            if (pLastSelectOneTarget != null && pLastSelectOneTarget.Creatures != null && pLastSelectOneTarget.Creatures.Count > 0)
                            {
                                countSelectionRequest = new SelectionRequest();
                                countSelectionRequest.Creatures.AddRange(pLastSelectOneTarget.Creatures);
                                countSelectionRequest.Status = SelectionStatus.Success;
                            }
                            break;
                        case VariableCountTargetType.LastPickOneTarget:
                            // Takes the first non-empty list in the order creatures, supports,
                            // cards, so a cached selection holding both creatures and supports
                            // counts only the creatures. If all are empty, the new request is
                            // never set to Success here.
                            SelectionRequest pLastTarget = SelectionCache.Instance.LastPickOneTargetSelection;
                            if (pLastTarget != null)
                            {
                                countSelectionRequest = new SelectionRequest();

                                if (pLastTarget.Creatures != null && pLastTarget.Creatures.Count > 0)
                                {
                                    countSelectionRequest.Creatures.AddRange(pLastTarget.Creatures);
                                    countSelectionRequest.Status = SelectionStatus.Success;
                                }
                                else if (pLastTarget.Supports != null && pLastTarget.Supports.Count > 0)
                                {
                                    countSelectionRequest.Supports.AddRange(pLastTarget.Supports);
                                    countSelectionRequest.Status = SelectionStatus.Success;
                                }
                                else if (pLastTarget.Cards != null && pLastTarget.Cards.Count > 0)
                                {
                                    countSelectionRequest.Cards.AddRange(pLastTarget.Cards);
                                    countSelectionRequest.Status = SelectionStatus.Success;
                                }
                            }
                            break;
                    default:
                        // An unhandled target type leaves the request null, so the count falls
                        // through as 0.
                        Debug.LogErrorFormat("[VariableCountUtilities] Target type {0} not supported for variable count", variableCountData.TargetType.ToString());
                        break;
                }

                #endregion

                #region  Restore actual selection
                // Runs for every target type, including ones that never touched the selector.
                selector.SelectionRequest = originalRequest;
                #endregion

                // Only a request marked Success is folded. Otherwise count stays 0, and only the
                // multiplier and clamp run.
                if (countSelectionRequest != null && countSelectionRequest.Status == SelectionStatus.Success)
                {
                    switch (variableCountData.VariableCountType)
                    {
                        case VariableCountType.Count:
                            // Total size of the selection across all four lists. For example, 2
                            // creatures, 1 support and 1 player give 4.
                            count = countSelectionRequest.Cards.Count + countSelectionRequest.Supports.Count + countSelectionRequest.Creatures.Count + countSelectionRequest.Players.Count;
                            break;
                        case VariableCountType.Power:
                            for (int i = 0; i < countSelectionRequest.Creatures.Count; i++)
                            {
                                Creature creature = countSelectionRequest.Creatures[i];
                                // Base stats ignore location. Otherwise, a creature whose card is
                                // in exile, out of game or in the graveyard contributes its
                                // recorded power instead of its live value.
                                if (variableCountData.UseBaseStats)
                                {
                                    count += creature.Stats.BasePower;
                                }
                                else
                                {
                                    if (creature.Card.Location == LocationType.Exile || 
                                        creature.Card.Location == LocationType.OutOfGame || 
                                        creature.Card.Location == LocationType.Graveyard)
                                    {
                                        count += creature.Stats.GetRecordedPower();
                                    }
                                    else
                                    {
                                        count += creature.CurrentPower;
                                    }
                                }
                            }

                            // Creature cards held in Cards also add power, without the location
                            // check used above. Non-creature cards add nothing.
                            for (int i = 0; i < countSelectionRequest.Cards.Count; i++)
                            {
                                if (countSelectionRequest.Cards[i].IsCreature)
                                {
                                    if (variableCountData.UseBaseStats)
                                    {
                                        count += countSelectionRequest.Cards[i].GetComponent<Creature>().Stats.BasePower;
                                    }
                                    else
                                    {
                                        count += countSelectionRequest.Cards[i].GetComponent<Creature>().CurrentPower;
                                    }
                                }
                            }
                            break;
                        case VariableCountType.Toughness:
                            for (int i = 0; i < countSelectionRequest.Creatures.Count; i++)
                            {
                                Creature creature = countSelectionRequest.Creatures[i];

                                // The two flags add independently. With both set, a creature
                                // contributes base toughness plus its toughness modifier plus
                                // reinforced toughness, e.g. 3 + 1 + 2 = 6. With only
                                // UseReinforceStats, it contributes just the modifier and
                                // reinforced parts.
                                if (variableCountData.UseBaseStats)
                                {
                                    count += creature.Stats.BaseToughness;
                                }

                                if (variableCountData.UseReinforceStats)
                                {
                                    count += (creature.Stats.TotalToughnessModifier + creature.Stats.ReinforcedToughness);
                                }

                                // With neither flag, live toughness is used, or the recorded
                                // toughness for a creature whose card is out of game, in the
                                // graveyard or in exile.
                                if (!variableCountData.UseReinforceStats && !variableCountData.UseBaseStats)
                                {
                                    if (creature.Card.Location == LocationType.OutOfGame ||
                                        creature.Card.Location == LocationType.Graveyard ||
                                        creature.Card.Location == LocationType.Exile)
                                    {
                                        count += creature.Stats.GetRecordedToughness();
                                    }
                                    else
                                    {
                                        count += creature.CurrentToughness;
                                    }
                                }
                                    
                            }

                            // Creature cards in Cards use base or current toughness only.
                            // UseReinforceStats and location are not consulted for this list.
                            for (int i = 0; i < countSelectionRequest.Cards.Count; i++)
                            {
                                if (countSelectionRequest.Cards[i].IsCreature)
                                {
                                    if (variableCountData.UseBaseStats)
                                    {
                                        count += countSelectionRequest.Cards[i].GetComponent<Creature>().Stats.BaseToughness;
                                    }
                                    else
                                    {
                                        count += countSelectionRequest.Cards[i].GetComponent<Creature>().CurrentToughness;
                                    }
                                }
                            }

                            // Players also add to Toughness: the planeswalker's maximum HP with
                            // base stats, otherwise the player's current health.
                            for (int i = 0; i < countSelectionRequest.Players.Count; i++)
                            {
                                if (variableCountData.UseBaseStats)
                                {
                                    count += countSelectionRequest.Players[i].Player.Planeswalker.MaxHp;
                                }
                                else
                                {
                                    count += countSelectionRequest.Players[i].Player.Health;
                                }
                            }
                            break;
                        case VariableCountType.DamageTaken:
                            for (int i = 0; i < countSelectionRequest.Creatures.Count; i++)
                            {
                                // Each creature adds its maximum minus current toughness, floored
                                // at 0. For example, max 5 and current 2 add 3.
                                count += Mathf.Max(0, countSelectionRequest.Creatures[i].MaxToughness - countSelectionRequest.Creatures[i].CurrentToughness);
                            }

                            for (int i = 0; i < countSelectionRequest.Players.Count; i++)
                            {
                                // Each selected player adds the damage recorded on their
                                // planeswalker. Cards and supports add nothing to this type.
                                count += countSelectionRequest.Players[i].Player.Planeswalker.DamageTaken;
                            }
                            break;
                        case VariableCountType.ConvergeColors:
                            for (int i = 0; i < countSelectionRequest.Creatures.Count; i++)
                            {
                                // Colors are summed across all selected objects, so two converge
                                // creatures with 2 and 3 colors give 5.
                                Converge converge = countSelectionRequest.Creatures[i].GetComponent<Converge>();
                                if (converge != null)
                                {
                                    count += converge.ColorsCount;
                                }
                            }
                            for (int i = 0; i < countSelectionRequest.Cards.Count; i++)
                            {
                                Converge converge = countSelectionRequest.Cards[i].GetComponent<Converge>();
                                if (converge != null)
                                {
                                    count += converge.ColorsCount;
                                }
                            }
                            for (int i = 0; i < countSelectionRequest.Supports.Count; i++)
                            {
                                Converge converge = countSelectionRequest.Supports[i].GetComponent<Converge>();
                                if (converge != null)
                                {
                                    count += converge.ColorsCount;
                                }
                            }
                            // Objects without a Converge component add nothing, and a total of 0
                            // is raised to 1, matching the one-color fallback of
                            // ConvergeColorCount in the other Count.
                            if (count == 0)
                            {
                                count = 1;
                            }
                            break;
                        case VariableCountType.Shield:
                            for (int i = 0; i < countSelectionRequest.Supports.Count; i++)
                            {
                                if (variableCountData.UseBaseStats)
                                {
                                    // Only supports add shield. Base stats read the shield value
                                    // from the support's data; otherwise its live shield is read.
                                    count += countSelectionRequest.Supports[i].Stats.Data.Shield;
                                }
                                else
                                {
                                    count += countSelectionRequest.Supports[i].Stats.SupportShield;
                                }
                            }
                            break;
                        case VariableCountType.Countdown:
                            for (int i = 0; i < countSelectionRequest.Supports.Count; i++)
                            {
                                if (variableCountData.UseBaseStats)
                                {
                                    // With base stats, the support's BaseToughness is added as its
                                    // countdown; otherwise the live Countdown is read.
                                    count += countSelectionRequest.Supports[i].Stats.BaseToughness;
                                }
                                else
                                {
                                    count += countSelectionRequest.Supports[i].Countdown;
                                }
                            }
                            break;			
                        case VariableCountType.ConvertedCost:
                            for (int i = 0; i < countSelectionRequest.Cards.Count; i++)
                            {
                                // Converted casting cost is summed over all three lists; creatures
                                // and supports reach it through their Card.
                                count += countSelectionRequest.Cards[i].Mana.ConvertedCastingCost;
                            }
                            for (int i = 0; i < countSelectionRequest.Creatures.Count; i++)
                            {
                                count += countSelectionRequest.Creatures[i].Card.Mana.ConvertedCastingCost;
                            }
                            for (int i = 0; i < countSelectionRequest.Supports.Count; i++)
                            {
                                count += countSelectionRequest.Supports[i].Card.Mana.ConvertedCastingCost;
                            }
                            break;
                        case VariableCountType.NumberOfReinforcements:
                            for (int i = 0; i < countSelectionRequest.Creatures.Count; i++)
                            {
                                Creature creature = countSelectionRequest.Creatures[i];
                                // A card may carry several Reinforced components, and all their
                                // ReinforceCount values are summed. For example, components with 1
                                // and 2 give 3.
                                Reinforced[] reinforceList = creature.Card.GetComponents<Reinforced>();
                                for (int re = 0; re < reinforceList.Length; re++)
                                {
                                    count += reinforceList[re].ReinforceCount;
                                }
                            }
                            for (int i = 0; i < countSelectionRequest.Supports.Count; i++)
                            {
                                Support support = countSelectionRequest.Supports[i];
                                Reinforced[] reinforceList = support.Card.GetComponents<Reinforced>();
                                for (int re = 0; re < reinforceList.Length; re++)
                                {
                                    count += reinforceList[re].ReinforceCount;
                                }
                            }
                            break;
                        case VariableCountType.NumberOfReinforcementsPlusCreature:
                            for (int i = 0; i < countSelectionRequest.Creatures.Count; i++)
                            {
                                Creature creature = countSelectionRequest.Creatures[i];
                                Reinforced[] reinforceList = creature.Card.GetComponents<Reinforced>();
                                for (int re = 0; re < reinforceList.Length; re++)
                                {
                                    count += reinforceList[re].ReinforceCount;
                                }

                                // Adds one for the creature itself, so the example above gives 4
                                // and an unreinforced creature gives 1.
                                count++;
                            }
                            for (int i = 0; i < countSelectionRequest.Supports.Count; i++)
                            {
                                Support support = countSelectionRequest.Supports[i];
                                Reinforced[] reinforceList = support.Card.GetComponents<Reinforced>();
                                for (int re = 0; re < reinforceList.Length; re++)
                                {
                                    count += reinforceList[re].ReinforceCount;
                                }

                                // Adds one per support in the same way, so a selection of one
                                // unreinforced creature and one unreinforced support gives 2.
                                count++;
                            }
                            break;
                        case VariableCountType.ToughnessMinusPower:
                            for (int i = 0; i < countSelectionRequest.Creatures.Count; i++)
                            {
                                // Each creature's surplus toughness is floored at 0 before
                                // summing, so a creature with more power than toughness adds
                                // nothing instead of subtracting. For example, a 2/5 and a 4/1
                                // give 3 + 0 = 3.
                                int creatureCount = 0;
                                if (variableCountData.UseBaseStats)
                                {
                                    creatureCount = Mathf.Max(0,(countSelectionRequest.Creatures[i].Stats.BaseToughness - countSelectionRequest.Creatures[i].Stats.BasePower));
                                }
                                else
                                {
                                    creatureCount = Mathf.Max(0, countSelectionRequest.Creatures[i].CurrentToughness - countSelectionRequest.Creatures[i].CurrentPower);
                                }
                                count += creatureCount;
                            }
                            break;
                        case VariableCountType.MatchBonus:
                            // Colors in the bonus filter become gem types, with the planeswalker
                            // gem type added when requested. Each selected player's planeswalker
                            // then adds its match bonus for every one of those types.
                            List<GemType> gemTypes = Gem.ManaColorToGemTypesList(variableCountData.MatchBonusFilter.ManaColors, false);
                            if (variableCountData.MatchBonusFilter.IncludePlaneswalker)
                                gemTypes.Add(GemType.Planeswalker);

                            for (int i = 0; i < countSelectionRequest.Players.Count; i++)
                            {
                                Planeswalker planeswalker = countSelectionRequest.Players[i].Player.Planeswalker;

                                foreach (GemType gemType in gemTypes)
                                {
                                    count += planeswalker.MatchBonusPool.GetMatchBonus(gemType);
                                }
                            }
                            break;
                        case VariableCountType.LifeGainedOnThisTurn:
                            CombatLog combatLog = CombatLog.Instance;

                            if (combatLog != null)
                            {
                                // The last logged turn, at index TurnsCount - 1, is taken as the
                                // current one.
                                BattleLogTurn currentTurn = combatLog.GetTurn(combatLog.TurnsCount - 1);

                                if(currentTurn != null && countSelectionRequest != null && countSelectionRequest.Players != null)
                                {
                                    foreach(PlayerController pPlayerController in countSelectionRequest.Players)
                                    {
                                        foreach (BattleLogPhase phase in currentTurn.Phases)
                                        {
                                            foreach (BattleLogEntry entry in phase.Entries)
                                            {
                                                // Every healing entry aimed at the selected player,
                                                // in any phase of that turn, is added. For example,
                                                // heals of 2 and 3 give 5. Players are matched by
                                                // comparing Player objects.
                                                if (entry.TargetPlayer != null && entry.TargetPlayer == pPlayerController.Player)
                                                {
                                                    count += entry.TargetHealed;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case VariableCountType.StoredMana:
                            if(countSelectionRequest != null)
                            {
                                int storedMana = 0;
                                // Stored mana is read from each selected card's accumulated mana.
                                foreach (Card target in countSelectionRequest.Cards)
                                {
                                    storedMana += target.Mana.Accumulated.StoredMana;
                                }

                                foreach (Creature target in countSelectionRequest.Creatures)
                                {
                                    Card card1 = target.GetComponent<Card>();
                                    // Creatures and supports are resolved back to their Card
                                    // component and added only when that card still reports the
                                    // matching kind.
                                    if (card1.IsCreature)
                                    {
                                        storedMana += card1.Mana.Accumulated.StoredMana;
                                    }
                                }

                                foreach (Support target in countSelectionRequest.Supports)
                                {
                                    Card card1 = target.GetComponent<Card>();
                                    if (card1.IsSupport)
                                    {
                                        storedMana += card1.Mana.Accumulated.StoredMana;
                                    }
                                }
                                count += storedMana;
                            }
                            break;
                    }
                }
            }

            //Apply the rest of the shabang after the count calc
            if (variableCountData.Multiplier != 0)
            {
                // Same scaling as the first Count: a zero multiplier leaves the value as it is,
                // otherwise the value is multiplied and rounded by MultiplierType. This sits
                // inside the None check, so None is never scaled.
                count = ApplyMultiplierType(count * variableCountData.Multiplier, variableCountData.MultiplierType);
            }
        }

        if (variableCountData.ClampVariableData != null)
        {
            // The clamp applies to every path that reaches this point, None included, and runs
            // after scaling.
            return variableCountData.ClampVariableData.Clamp(count);
        }

        return count;

    }
    /// <summary>
    /// Rounds a scaled double to int by the chosen mode. Floor rounds toward negative infinity,
    /// Ceil toward positive infinity, and every other mode uses Math.Round, which rounds halves to
    /// the nearest even number. Example with 2.5: Floor 2, Ceil 3, default 2. With -1.5: Floor -2,
    /// Ceil -1, default -2.
    /// </summary>
    public static int ApplyMultiplierType(double dValue, MultiplierType eMultiplierType)
    {
        double doubleResult = 0.0;
        switch (eMultiplierType)
        {
            case PRIDEREN.Data.MultiplierType.Floor:
                doubleResult = System.Math.Floor(dValue);
                break;
            case PRIDEREN.Data.MultiplierType.Ceil:
                doubleResult = System.Math.Ceiling(dValue);
                break;
            default:
                doubleResult = System.Math.Round(dValue);
                break;
        }
        
        // The value is already whole at this point. Convert.ToInt32 throws OverflowException if it
        // falls outside the int range.
        return System.Convert.ToInt32(doubleResult);
    }
}
