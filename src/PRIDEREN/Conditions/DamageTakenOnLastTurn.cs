/*
 * Implements the DamageTakenOnLastTurn condition. It adds up positive damage entries logged
 * against the chosen players during the turn before the current one, then tests the total against
 * the filter's Count. Players are selected through AbilityUtils.GetPlayersFromLocation, and the
 * CombatLog supplies the turns. GetDescription contributes no text.
 */
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Service;
using UnityEngine;
using PRIDEREN.Abilities;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.DamageTakenOnLastTurn)]
    public class DamageTakenOnLastTurn : ConditionBase
    {

        #region CONSTRUCTOR

        public DamageTakenOnLastTurn():base()
        {
        }

        #endregion

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            // At least two logged turns are needed for a previous turn to exist. With fewer, or
            // with no CombatLog, the condition fails.
            if (CombatLog.Instance != null && CombatLog.Instance.TurnsCount >= 2)
            {
                CombatLog combatLog = CombatLog.Instance;
                List<PlayerController> players = AbilityUtils.GetPlayersFromLocation(pAbilityEventData, pConditionData.Filter, pConditionData.SourceType, GameController);
                int currentDamageTaken = 0;
                foreach (PlayerController pc in players)
                {
                    GameStats stats = combatLog.CurrentGameStatByPlayer[pc.Player];

                    // The last logged turn is treated as the current one, so the previous turn
                    // sits at TurnsCount - 2. For example, when TurnsCount is 5, index 3 is read.
                    int i = combatLog.TurnsCount - 2;

                    BattleLogTurn turn = combatLog.GetTurn(i);
                    foreach (BattleLogPhase phase in turn.Phases)
                    {
                        foreach (BattleLogEntry entry in phase.Entries)
                        {
                            if (entry.TargetPlayer == pc.Player)
                            {
                                // Only positive damage counts. The total is summed over all
                                // selected players together.
                                if (entry.TargetDamage > 0)
                                {
                                    currentDamageTaken += entry.TargetDamage;
                                }
                            }
                        }
                    }

                }

                // A missing filter or Count fails the condition even when damage was found.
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
