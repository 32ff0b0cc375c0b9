/*
 * Gem swap considerations for the AI's decision making: each class overrides MakeConsideration,
 * which is given the player, the opponent, the board and a predicted GemSwapOutcome, and returns a
 * float score. The scores come from the outcome's match results and bonus counts, scaled by
 * weights that are serialized fields and can be set per instance in the Unity inspector.
 */
using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Model;

using RalvoTo.DecisionFlex;

namespace PRIDEREN.DecisionFlex
{
    /// <summary>
    /// Scores a swap by how many matched gems carry an activated ability, counting those the player
    /// controls apart from all others.
    /// </summary>
    public class ActivatedAbilityConsideration : GemSwapConsideration
    {
        [SerializeField]
        private float m_fTotalWeight = 1.0f;
        [SerializeField]
        private float m_fPlayerAbilityWeight = 1.0f;
        [SerializeField]
        private float m_fOpponentAbilityWeight = 1.0f;

        public ActivatedAbilityConsideration()
        {

        }

        protected override float MakeConsideration(PlayerController pPlayer, PlayerController pOpponent, BoardController pBoard, GemSwapOutcome pGemSwapOutcome)
        {
            int iPlayerActivateCount = 0;
            int iOpponentActivateCount = 0;

            for (int i = 0; i < pGemSwapOutcome.MatchResults.Count; ++i)
            {
                var matchResult = pGemSwapOutcome.MatchResults[i];

                for (int j = 0; j < matchResult.Matches.Count; ++j)
                {
                    var match = matchResult.Matches[j];

                    for (int k = 0; k < match.Gems.Count; ++k)
                    {
                        var coordinate = match.Gems[k];
                        // The gem is read from the board's current state at the match's
                        // coordinate, and an empty cell is skipped.
                        Gem currentGem = pBoard.Board.GetGem(coordinate.X, coordinate.Y);

                        if (currentGem != null)
                        {
                            ActivatedAbility activatedAbility = currentGem.ActivatedAbility;
                            if (activatedAbility != null)
                            {
                                // Any controller other than pPlayer counts toward the opponent's
                                // tally.
                                if (activatedAbility.Ability.Controller == pPlayer)
                                {
                                    // In a match with an activated ability owned by the player
                                    iPlayerActivateCount++;
                                }
                                else
                                {
                                    // In a match with an activated ability owned by the opponent
                                    iOpponentActivateCount++;
                                }
                            }
                        }
                    }
                }
            }

            // With two player gems, one opponent gem and every weight at its default of 1.0, this
            // gives (2 + 1) * 1.0 = 3. Opponent abilities raise the score unless
            // m_fOpponentAbilityWeight is set negative.
            float fPlayerWeight = iPlayerActivateCount * m_fPlayerAbilityWeight;
            float fOpponentWeight = iOpponentActivateCount * m_fOpponentAbilityWeight;

            return (fPlayerWeight + fOpponentWeight) * m_fTotalWeight;
        }
    }

    public class ExtraSwapConsideration : GemSwapConsideration
    {
        [SerializeField]
        private float m_fPositiveWeight = 1.0f;
        [SerializeField]
        private float m_fNegativeWeight = -1.0f;

        public ExtraSwapConsideration()
        {
            
        }

        protected override float MakeConsideration(PlayerController pPlayer, PlayerController pOpponent, BoardController board, GemSwapOutcome pGemSwapOutcome)
        {
			// A shape bonus or a line bonus counts the same, and the score is a fixed weight that
			// does not grow with the number of bonuses.
			bool hasExtraSwap = (pGemSwapOutcome.GetShapeBonusCount() > 0 || pGemSwapOutcome.GetLineBonusCount() > 0);
            if(hasExtraSwap)
            {
                return m_fPositiveWeight;
            }

            return m_fNegativeWeight;
        }
    }

    public class ExtraSwapLineConsideration : GemSwapConsideration
    {
        [SerializeField]
        private float m_fPositiveWeight = 1.0f;
        [SerializeField]
        private float m_fNegativeWeight = -1.0f;

        public ExtraSwapLineConsideration()
        {

        }

        protected override float MakeConsideration(PlayerController player, PlayerController opponent, BoardController board, GemSwapOutcome gemSwapOutcome)
        {
            // The score grows with the count: two line bonuses at weight 1.0 give 2.0, and none
            // gives 0.
            return gemSwapOutcome.GetLineBonusCount() * m_fPositiveWeight;
        }
    }

    public class FillCardConsideration : GemSwapConsideration
    {
        [SerializeField]
        private float _value = 5;

        public FillCardConsideration() { }

        protected override float MakeConsideration(PlayerController player, PlayerController opponent, BoardController board, GemSwapOutcome gemSwapOutcome)
        {
            // The first match result that would fill any of the player's cards returns _value (5
            // by default), so more fills score no higher. If no result fills a card, the score is
            // 0.
            for (int i = 0; i < gemSwapOutcome.MatchResults.Count; i++)
            {
                if (player.ManaController.WillMatchResultFillAnyCard(gemSwapOutcome.MatchResults[i]))
                {
                    return _value;
                }
            }
            
            return 0f;
        }
    }
}
