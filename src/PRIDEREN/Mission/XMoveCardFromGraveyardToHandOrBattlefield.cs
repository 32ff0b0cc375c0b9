using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Mission
{
    /// <summary>
    /// Registered for XMoveCardFromGraveyardToHandOrBattlefieldSingleFight. Completion and the
    /// returned value come from the base class, which reads GetTotalProgress.
    /// </summary>
    [MissionResolver(new[] { ObjectiveType.XMoveCardFromGraveyardToHandOrBattlefieldSingleFight})]
    public class XMoveCardFromGraveyardToHandOrBattlefield : XMoveCardToFromBase
    {
        // Accepts only the player's own moves out of the Graveyard into Battlefield or Hand.
        protected override bool Verify(BattleLogEntry pEntry, Player pPlayer)
        {
            return pEntry.EntryType == BattleLogEntryType.MoveCard &&
                   pEntry.SourcePlayer == pPlayer &&
                   pEntry.SourceLocation == LocationType.Graveyard &&
                   (pEntry.DestinationLocation == LocationType.Battlefield || pEntry.DestinationLocation == LocationType.Hand);
        }
    }
}
