using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    /// <summary>
    /// Base of the log-reading missions: the objective's card and player filters and the owner
    /// test they share.
    /// </summary>
    public abstract class MissionBase : IMissionBase
    {
        public abstract bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition);

        public abstract int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition);

        public abstract int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition);

        public abstract bool IsIncremental();

        /// <summary>
        /// A card passes when the condition names no card ids or names its static id, and names
        /// no subtypes or one of its subtypes. No card (a player source) has nothing to fail.
        /// </summary>
        protected bool SatisfiesFilter(Card pCard, ObjectiveCondition pObjectiveCondition)
        {
            if (pCard == null || pObjectiveCondition == null)
            {
                return true;
            }

            if (pObjectiveCondition.EntityIds != null && pObjectiveCondition.EntityIds.Count > 0 &&
                !pObjectiveCondition.EntityIds.Contains(pCard.StaticID))
            {
                return false;
            }

            if (pObjectiveCondition.SubTypes != null && pObjectiveCondition.SubTypes.Count > 0)
            {
                if (pCard.SubTypes == null)
                {
                    return false;
                }

                for (int i = 0; i < pObjectiveCondition.SubTypes.Count; i++)
                {
                    if (pCard.SubTypes.Contains(pObjectiveCondition.SubTypes[i]))
                    {
                        return true;
                    }
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// A player passes when the condition names no ids or names the player's planeswalker.
        /// </summary>
        protected bool SatisfiesFilter(Player pPlayer, ObjectiveCondition pObjectiveCondition)
        {
            if (pPlayer == null || pObjectiveCondition == null ||
                pObjectiveCondition.EntityIds == null || pObjectiveCondition.EntityIds.Count == 0)
            {
                return true;
            }

            return pPlayer.Planeswalker != null && pObjectiveCondition.EntityIds.Contains(pPlayer.Planeswalker.StaticId);
        }

        protected bool HasSameOwner(Card pCard, Player pPlayer)
        {
            return pCard != null && pCard.Owner != null && pCard.Owner.Player == pPlayer;
        }
    }
}
