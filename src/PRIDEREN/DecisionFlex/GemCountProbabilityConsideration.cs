/*
 * Scores a gem swap by the number of gems in its outcome, using three inspector-set values: three
 * or fewer gems give _match3Probability, exactly four give _match4Probability, and anything larger
 * gives _match5Probability.
 */
using PRIDEREN.Controller;

namespace PRIDEREN.DecisionFlex
{
    public class GemCountProbabilityConsideration : GemSwapConsideration
    {
        [UnityEngine.SerializeField]
        float _match3Probability = 100;
        [UnityEngine.SerializeField]
        float _match4Probability = 100;
        [UnityEngine.SerializeField]
        float _match5Probability = 100;
        protected override float MakeConsideration(PlayerController player, PlayerController opponent, BoardController board, Model.GemSwapOutcome gemSwapOutcome)
        {
            // Counts below three, zero included, also fall into the first bucket, and a six-gem
            // outcome returns the five bucket.
            if(gemSwapOutcome.GetGemsCount() <= 3)
            {
                return _match3Probability;
            }
            else if(gemSwapOutcome.GetGemsCount() == 4)
            {
                return _match4Probability;
            }
            else
            {
                return _match5Probability;
            }
        }
    }
}
