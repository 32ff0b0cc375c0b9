/*
 * Implements the DamageTakenOnThisTurn condition. It totals positive damage logged against the
 * selected players in the most recent CombatLog turn and compares that total with the filter's
 * Count. The structure matches DamageTakenOnLastTurn, but it reads the latest turn instead of the
 * one before it. GetDescription returns no text.
 */
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Service;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.DamageTakenOnThisTurn)]
    public class DamageTakenOnThisTurn : ConditionBase
    {

        #region CONSTRUCTOR

        public DamageTakenOnThisTurn():base()
        {
        }

        #endregion

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            // Without a CombatLog nothing can be counted, and the condition fails.
            if (CombatLog.Instance != null)
            {
                CombatLog combatLog = CombatLog.Instance;
                List<PlayerController> players = AbilityUtils.GetPlayersFromLocation(pAbilityEventData, pConditionData.Filter, pConditionData.SourceType, GameController);
                int currentDamageTaken = 0;
                foreach (PlayerController pc in players)
                {
                    GameStats stats = combatLog.CurrentGameStatByPlayer[pc.Player];

                    // The latest turn is at TurnsCount - 1. For example, when TurnsCount is 5,
                    // index 4 is read.
                    int i = combatLog.TurnsCount - 1;

                    BattleLogTurn turn = combatLog.GetTurn(i);
                    foreach (BattleLogPhase phase in turn.Phases)
                    {
                        foreach (BattleLogEntry entry in phase.Entries)
                        {
                            if (entry.TargetPlayer == pc.Player)
                            {
                                // Zero or negative entries are skipped. Damage to all selected
                                // players adds into one total.
                                if (entry.TargetDamage > 0)
                                {
                                    currentDamageTaken += entry.TargetDamage;
                                }
                            }
                        }
                    }
                }

                // With no Count to compare against, the condition fails regardless of the damage.
                if (pConditionData.Filter != null && pConditionData.Filter.Count != null)
                    return pConditionData.Filter.Count.Check(currentDamageTaken);
            }
            return false;
        }

        public override string GetDescription(CardData pCard, ConditionData pConditionData)
        {
            return string.Empty;
        }
    }


}
