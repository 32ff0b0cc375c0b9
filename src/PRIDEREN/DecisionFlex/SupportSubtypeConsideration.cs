/*
 * Scores a gem swap by the supports on its matched gems, filtered by card subtype. A player
 * support counts only if it passes the player's subtype list and operator, and an opponent support
 * only if it passes the opponent's. CheckSubtype applies the filter, and MakeConsideration tallies
 * both sides, weights them and scales the sum by m_fTotalWeight. The lists and operators are
 * serialized but hidden from the inspector and are reached through the public properties.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Model;

namespace PRIDEREN.DecisionFlex
{
	public class SupportSubtypeConsideration : GemSwapConsideration
    {
        [SerializeField]
        float m_fTotalWeight = 1f;
        [SerializeField]
        float m_fPlayerWeight = 1f;
        [SerializeField]
        float m_fOpponentWeight = 1f;

        /// <summary>
        /// Subtypes the player's supports are tested against; a null or empty list lets every
        /// player support count.
        /// </summary>
        [SerializeField]
        [HideInInspector]
		List<CardSubType> m_lPlayerSupportSubtypes = new List<CardSubType>();
        /// <summary>
        /// Or needs any listed subtype, And needs all of them, and any other value makes
        /// CheckSubtype require that none be present.
        /// </summary>
        [SerializeField]
        [HideInInspector]
		BooleanOperator ePlayerSupportSubtypesOperator;
		public List<CardSubType> PlayerSupportSubtypes {
			get{return m_lPlayerSupportSubtypes;}
			set{m_lPlayerSupportSubtypes = value;}
		}

		public BooleanOperator PlayerSupportSubtypesOperator {
			get{return ePlayerSupportSubtypesOperator;}
			set{ePlayerSupportSubtypesOperator = value;}
		}

        /// <summary>
        /// Same filter for opponent-controlled supports, applied with the opponent operator below.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        List<CardSubType> m_lOpponentSupportSubtypes = new List<CardSubType>();
        [SerializeField]
        [HideInInspector]
        BooleanOperator m_eOpponentSupportSubtypesOperator;
		public List<CardSubType> OpponentSupportSubtypes {
			get{return m_lOpponentSupportSubtypes;}
			set{m_lOpponentSupportSubtypes = value;}
		}

		public BooleanOperator OpponentSupportSubtypesOperator {
			get{return m_eOpponentSupportSubtypesOperator;}
			set{m_eOpponentSupportSubtypesOperator = value;}
		}

		protected override float MakeConsideration 
		(
			PlayerController pPlayer,
			PlayerController pOpponent, 
			BoardController pBoard, 
			GemSwapOutcome pGemSwapOutcome
		)
		{
			int iAlliedCount = 0;
			int iOpponentCount = 0;

			for (int i = 0; i < pGemSwapOutcome.MatchResults.Count; ++i)
			{
				for (int j = 0; j < pGemSwapOutcome.MatchResults[i].Matches.Count; ++j) 
				{
					var match = pGemSwapOutcome.MatchResults[i].Matches[j];
					for (int g = 0; g < match.Gems.Count; ++g) 
					{
						var gem = pBoard.Board.GetGem(match.Gems[g].X, match.Gems[g].Y);
						// Null gems are skipped as well as gems without a support.
						if(null != gem && null != gem.Support) 
						{
							var support = gem.Support;
							if(support.Card.Controller == pPlayer
								&& CheckSubtype(support.Card.SubTypes, PlayerSupportSubtypes, PlayerSupportSubtypesOperator))
							{
								iAlliedCount++;
							}
							else if(support.Card.Controller == pOpponent
								&& CheckSubtype(support.Card.SubTypes, OpponentSupportSubtypes, OpponentSupportSubtypesOperator))
							{
								iOpponentCount++;
							}
						}
					}
				}
			}

			float fAlliedPoints = iAlliedCount * m_fPlayerWeight;
			float fOpponentPoints = iOpponentCount * m_fOpponentWeight;

			return (fAlliedPoints + fOpponentPoints) * m_fTotalWeight;
		}

		/// <summary>
		/// Returns whether a support's subtypes pass the filter. A null or empty filter passes
		/// every support, and a null subtype list on the support fails a non-empty filter. E.g.
		/// filter {A, B} against support {A} gives true for Or, false for And and false for any
		/// other operator.
		/// </summary>
		bool CheckSubtype(List<CardSubType> lSupportSubtypes, 
						List<CardSubType> lCompareSupportSubtypes, 
						BooleanOperator eBooleanOperator) 
		{
			//If the list of subtypes we're looking for is not empty then we
			//look for subtypes that we're allied with.
			if(null != lCompareSupportSubtypes 
				&& lCompareSupportSubtypes.Count > 0)
			{
				if(null != lSupportSubtypes)
				{
					// For Or, leaving the loop without a hit falls through to the final false
					// below.
					if(eBooleanOperator == BooleanOperator.Or) {

						for (int st = 0; st < lCompareSupportSubtypes.Count; ++st) {
							var eSubtype = lCompareSupportSubtypes[st];
							if(lSupportSubtypes.Contains(eSubtype))
							{
								return true;
							}
						}
					}
					else if(eBooleanOperator == BooleanOperator.And)
					{
						for (int st = 0; st < lCompareSupportSubtypes.Count; ++st) {
							var eSubtype = lCompareSupportSubtypes[st];
							if(!lSupportSubtypes.Contains(eSubtype))
							{
								return false;
							}
						}
						return true;
					}
					else 
					{
						for (int st = 0; st < lCompareSupportSubtypes.Count; ++st) {
							var eSubtype = lCompareSupportSubtypes[st];
							if(lSupportSubtypes.Contains(eSubtype))
							{
								return false;
							}
						}
						return true;
					}
				}

				return false;
			}

			return true;
		}
    }
}
