/*
 * Counts non-token creatures across the graveyards of the players that
 * AbilityUtils.GetPlayersFromLocation picks for the filter and source type. It checks that single
 * total against the filter's Count and adds no description text.
 */
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.NonTokenCreatureGraveyardCount)]
    public class NonTokenCreatureGraveyardCountCondition : ConditionBase
    {
        public override bool Check(Abilities.AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            if (pConditionData.Filter == null)
            {
                return false;
            }
            FilterData filterData = pConditionData.Filter;
            if (filterData == null)
            {
                return false;
            }
            
            List<PlayerController> lLocations = AbilityUtils.GetPlayersFromLocation(pAbilityEventData, pConditionData.Filter, pConditionData.SourceType, GameController);
            int n = 0;
            // The total spans all players, so graveyards holding 2 and 1 non-token creatures give
            // 3. Null players, and players with no Player or no graveyard, add nothing.
            foreach(var player in lLocations)
            {
                if(player!=null && player.Player != null && player.Player.Graveyard != null)
                {
                    // The loop walks a new list built from GetCreatures rather than the returned
                    // collection itself.
                    List<Creature> creatures = new List<Creature>(player.Player.Graveyard.GetCreatures());
                    foreach(var creature in creatures)
                    {
                        if(!creature.IsToken)
                        {
                            n++;
                        }
                    }
                }
            }
            return filterData.Count.Check(n);
        }
        
        public override string GetDescription(CardData card, ConditionData conditionData)
        {
            return string.Empty;
        }
    }
}
