/*
 * Produces one candidate context per possible gem swap on the board, each holding the current
 * player as "Player", the next player as "Opponent", the outcome under "GemSwapOutcome" and the
 * BoardController under "Board".
 */
using System.Collections.Generic;
using RalvoTo.DecisionFlex;

namespace PRIDEREN.DecisionFlex
{
    public class GemSwapContextFactory : ContextFactory
    {
        public override IList<IContext> AllContexts()
        {
            PRIDEREN.Controller.GameController gameController = PRIDEREN.Controller.GameController.Instance;

            // Without a game controller there is nothing to score, so an empty list is returned
            // and the decision has no candidates.
            if (null == gameController)
            {
                return new List<IContext>();
            }

            PRIDEREN.Controller.PlayerController playerController = gameController.GetCurrentPlayerController();

            PRIDEREN.Controller.PlayerController opponentController = gameController.GetNextPlayerController();

            List<PRIDEREN.Model.GemSwapOutcome> gemSwapOutcomes = gameController.BoardController.Board.GetGemSwapOutcomes();

            List<IContext> contexts = new List<IContext>();

            // Each outcome gets its own dictionary; the player objects are stored as plain
            // references, not the normalized snapshots the other factories write.
            for (int index = 0; index < gemSwapOutcomes.Count; ++index)
            {
                ContextDictionary contextDictionary = new ContextDictionary();

                contextDictionary.SetContext<PRIDEREN.Controller.PlayerController>("Player", playerController);

                contextDictionary.SetContext<PRIDEREN.Controller.PlayerController>("Opponent", opponentController);

                contextDictionary.SetContext<PRIDEREN.Model.GemSwapOutcome>("GemSwapOutcome", gemSwapOutcomes[index]);

                contextDictionary.SetContext<PRIDEREN.Controller.BoardController>("Board", gameController.BoardController);

                contexts.Add(contextDictionary);
            }

            return contexts;
        }
    }
}
