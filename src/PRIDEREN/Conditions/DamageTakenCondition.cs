/*
 * Implements the DamageTaken condition, which compares an amount of damage taken against the
 * filter's Count. When ExtraBoolValue is set, Check adds up damage entries across every turn in
 * the CombatLog for the players picked by AbilityUtils.GetPlayersFromLocation. Otherwise it reads
 * the running DamageTaken value kept on the source player or on the source creature. The
 * DifferenceGreaterEqual comparison instead ranks the source against every member of the ability's
 * TargetGroup. GetDescription builds matching card text from the SourceType and the Count
 * comparison.
 */
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.DamageTaken)]
    public class DamageTakenCondition : ConditionBase
    {

        #region CONSTRUCTOR

        public DamageTakenCondition()
        {
        }

        #endregion
        public override bool Check(AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            // Unlike CurrentTurn, a missing filter fails this condition.
            if (pConditionData.Filter == null)
                return false;

            // ExtraBoolValue selects the combat-log total instead of the stored DamageTaken
            // counters. This path ends in its own return, so the code below does not run for it.
            if (pConditionData.ExtraBoolValue)
            {
                if (CombatLog.Instance != null)
                {
                    CombatLog combatLog = CombatLog.Instance;
					// A single total is shared by every player returned here. With two players, it
					// tests their combined damage.
					List<PlayerController> players = AbilityUtils.GetPlayersFromLocation(pAbilityEventData, pConditionData.Filter, pConditionData.SourceType, GameController);
                    int currentDamageTaken = 0;
                    foreach (PlayerController pc in players)
                    {
                        GameStats stats = combatLog.CurrentGameStatByPlayer[pc.Player];
                        // Every logged turn is scanned, not only the current one. For example,
                        // entries of 3 and 2 damage to the player in different turns give a total
                        // of 5, which is passed to Count.Check.
                        for (int i = 0; i < combatLog.TurnsCount; i++)
                        {
                            BattleLogTurn turn = combatLog.GetTurn(i);
                            foreach (BattleLogPhase phase in turn.Phases)
                            {
                                foreach (BattleLogEntry entry in phase.Entries)
                                {
                                    if (entry.TargetPlayer == pc.Player)
                                    {
                                        // Entries with zero or negative damage are ignored, so
                                        // heals or blocked hits logged against the player do not
                                        // lower the total.
                                        if (entry.TargetDamage > 0)
                                        {
                                            currentDamageTaken += entry.TargetDamage;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if(pConditionData.Filter != null && pConditionData.Filter.Count != null)        
                        return pConditionData.Filter.Count.Check(currentDamageTaken);
                }
                // This is reached when there is no CombatLog or no Count, and the condition fails
                // in both cases.
                return false;
            }

            FilterData filter = pConditionData.Filter;
            TargetGroup targetGroup = pAbilityEventData.TargetGroup;
            Creature creature = null;
            // The source card may not be a creature. In that case creature stays null and only the
            // player-based checks can pass.
            if (pAbilityEventData.SourceCard != null)
            {
                creature = pAbilityEventData.SourceCard.GetComponent<Creature>();
            }

            if (filter.Count != null)
            {
                // DifferenceGreaterEqual ignores the Count value. It passes only if the source has
                // taken at least as much damage as each targeted player, and its creature at least
                // as much as each targeted creature.
                if (filter.Count.ComparisonType == ComparisonType.DifferenceGreaterEqual)
                {
                    for (int i = 0; i < targetGroup.Players.Count; i++)
                    {
                        if (targetGroup.Players[i] != null)
                        {
                            if (pAbilityEventData.SourceController.Player.DamageTaken < targetGroup.Players[i].Player.DamageTaken)
                            {
                                return false;
                            }
                        }
                    }
                    for (int i = 0; i < targetGroup.Creatures.Count; i++)
                    {
                        // A source with no creature fails as soon as any creature is targeted. An
                        // empty TargetGroup passes the whole block.
                        if (creature == null || creature.DamageTaken < targetGroup.Creatures[i].DamageTaken)
                        {
                            return false;
                        }
                    }
                    return true;
                }


                // SourceType.Any tests the owning player's damage. Any other SourceType tests the
                // source creature's damage and fails if the source is not a creature.
                if (pConditionData.SourceType == SourceType.Any)
                {
                    if (pAbilityEventData.SourceController != null && pAbilityEventData.SourceController.Player != null)
                    {
                        return filter.Count.Check(pAbilityEventData.SourceController.Player.DamageTaken);
                    }
                }
                else
                {
                    if (creature != null)
                    {
                        return filter.Count.Check(creature.DamageTaken);
                    }
                }

            }
            return false;
        }

        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filter = conditionData.Filter;
            // Without a Count there is no comparison to word, so the condition adds no text.
            if (filter.Count == null)
                return string.Empty;



            StringBuilder sb = new StringBuilder();

            // SourceTypes other than This and Any add no subject, and the text then starts with
            // the comparison.
            switch (conditionData.SourceType)
            {
                case SourceType.This:
                    sb.AppendFormat("{0} has", cardData.Title);
                    break;
                case SourceType.Any:
                    sb.AppendFormat("{0} has", ("the owner of the card"));
                    break;
            }


            sb.AppendFormat(" {0} damage taken", DescriptionGenerator.GetComparisonValue(filter.Count));

            // This suffix matches the target-relative test in Check, giving text like
            // "<comparison> damage taken than the target of the ability".
            if (filter.Count.ComparisonType == ComparisonType.DifferenceGreaterEqual)
            {
                sb.Append(" than the target of the ability");
            }


            return sb.ToString();
        }
    }
}
