/*
 * Implements the LifeGainedOnThisTurn condition. It totals the healing logged against the selected
 * players in the most recent CombatLog turn and compares that total with the filter's Count.
 * Players come from AbilityUtils.GetPlayersFromLocation. GetDescription returns no text.
 */
using System.Collections.Generic;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Service;
using UnityEngine;
using PRIDEREN.Model;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.LifeGainedOnThisTurn)]
    public class LifeGainedOnThisTurnCondition : ConditionBase
    {

        #region CONSTRUCTOR

        public LifeGainedOnThisTurnCondition():base()
        {
        }

        #endregion


        public override bool Check(AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            CombatLog combatLog = CombatLog.Instance;

            if (combatLog == null)
                return false;

            int currentLifeGained = 0;

            // The latest turn is at TurnsCount - 1. If GetTurn returns null, the total stays 0 and
            // is still compared, so a Count of "equal 0" can pass.
            BattleLogTurn turn = combatLog.GetTurn(combatLog.TurnsCount - 1);
            if (turn != null)
            {
                List<PlayerController> players = AbilityUtils.GetPlayersFromLocation(pAbilityEventData, pConditionData.Filter, pConditionData.SourceType, GameController);
                foreach (PlayerController pc in players)
                {
                    foreach (BattleLogPhase phase in turn.Phases)
                    {
                            
                        foreach (BattleLogEntry entry in phase.Entries)
                        {
                            if (entry.TargetPlayer != null && entry.TargetPlayer == pc.Player)
                            {
                                // Unlike the damage conditions, every TargetHealed value is added
                                // without a positive check. For example, heals of 2 and 3 give 5.
                                currentLifeGained += entry.TargetHealed;
                            }
                        }
                    }
                }
            }
            // A missing filter or Count fails the condition after the total has been computed.
            if (pConditionData == null || pConditionData.Filter == null || pConditionData.Filter.Count == null)
                return false;
            return pConditionData.Filter.Count.Check(currentLifeGained);
        }

        public override string GetDescription(CardData pCard, ConditionData pConditionData)
        {
            return string.Empty;
        }
    }


}
