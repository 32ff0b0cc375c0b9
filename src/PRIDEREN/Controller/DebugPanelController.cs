/*
 * Runs the in-game debug panel. Each frame it mirrors loop-prevention timing values into text
 * labels. When the panel is opened, it fills the player and opponent CardDebug rows from each
 * side's base deck. Cast requests from those rows or from ClearBoard go into a queue that one
 * coroutine drains in order, waiting for each cast to finish before starting the next. Holding
 * left Control while requesting a cast first gives the card a permanent Haste effect.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Events;
using PRIDEREN.LoopPrevention;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
    public class DebugPanelController : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_pDebugPanelOptions;

        /// <summary>
        /// Pre-placed rows, one per base deck slot; rows past the deck size are hidden by DrawDeck.
        /// </summary>
        [SerializeField]
        private List<CardDebug> m_lPlayerCardDebugs = new List<CardDebug>();
        [SerializeField]
        private List<CardDebug> m_lOpponentCardDebugs = new List<CardDebug>();

        [Header("Loop Prevention System")]
        [SerializeField]
        private Text m_pTotalTurnTimeText;
        [SerializeField]
        private Text m_pRemainingTurnTimeText;
        [SerializeField]
        private Text m_pNextBonusTurnTimeText;
        [SerializeField]
        private Text m_pCountdownRunningText;
        [SerializeField]
        private Text m_pRemoveExtraSwapLabelText;


        /// <summary>
        /// Pending casts; the head card stays queued until its cast finishes, so a count of 1 right
        /// after an enqueue means no drain is running.
        /// </summary>
        private Queue<Card> m_pCardsToCast = new Queue<Card>();
        private static Coroutine m_pCastingCardCoroutine;


        protected virtual void Update()
        {
            if(GameController.Instance != null)
            {
                LoopPreventionSystem pLoopPreventionSystem = GameController.Instance.LoopPreventionSystem;
                // A debugger wrapper is built each frame only to read the extra swap count for its
                // label.
                LoopPreventionSystem.LoopPreventionDebugger pLoopPreventionDebugger = new LoopPreventionSystem.LoopPreventionDebugger(pLoopPreventionSystem);

                if (pLoopPreventionSystem != null)
                {
                    m_pTotalTurnTimeText.text = "Total Turn Time: " + pLoopPreventionSystem.GetTotalTurnTime();
                    // Remaining time is shown with two decimals; total time uses the default
                    // number formatting.
                    m_pRemainingTurnTimeText.text = "Remaining Turn Time: " + pLoopPreventionSystem.GetRemainingTurnTime().ToString("0.00");

                    string strCounDownRunning = pLoopPreventionSystem.IsCountdownRunning() ? "Yes" : "No";
                    m_pCountdownRunningText.text = "Countdown Running: " + strCounDownRunning;
                    m_pRemoveExtraSwapLabelText.text = "Remove Extra Swap ("+pLoopPreventionDebugger.GetNumExtraSwaps() + ")";
                }
            }
        }

        public void ToggleDebugPanel()
        {
            // Visibility flips first, and rows are rebuilt only when this call opened the panel.
            m_pDebugPanelOptions.SetActive(!m_pDebugPanelOptions.activeSelf);

            if(m_pDebugPanelOptions.activeSelf && GameController.Instance != null)
            {
                PlayerController pHumanPlayerController = GameController.Instance.GetHumanPlayer();
                if(pHumanPlayerController != null)
                {
                    DrawDeck(pHumanPlayerController, m_lPlayerCardDebugs);
                }

                PlayerController pAIPlayerController = GameController.Instance.GetAIPlayer();
                if (pAIPlayerController != null)
                {
                    DrawDeck(pAIPlayerController, m_lOpponentCardDebugs);
                }
            }
        }

        private void DrawDeck(PlayerController pPlayerController, List<CardDebug> lCardDebugs)
        {
            Library pLibrary = pPlayerController.Player.Library;
            // Rows come from the base deck, not the current library, so cards already drawn still
            // get a row and show a remaining count of zero.
            List<Card> lOriginalLibraryCards = pPlayerController.Player.BaseDeck;

            for (int i = 0; i < lCardDebugs.Count; i++)
            {
                CardDebug pCardDebug = lCardDebugs[i];
                // Each row needs a CanvasGroup on the same object; it hides unused rows without
                // deactivating them.
                CanvasGroup pCanvasGroup = pCardDebug.GetComponent<CanvasGroup>();

                // Example: with 5 rows and 3 base deck cards, rows 0 to 2 are shown and
                // initialized, and rows 3 and 4 become transparent and non-interactive.
                if(i < lOriginalLibraryCards.Count)
                {
                    pCanvasGroup.alpha = 1f;
                    pCanvasGroup.interactable = true;
                    Card pCard = lOriginalLibraryCards[i];
                    pCardDebug.Initialize(this, pCard);
                }
                else
                {
                    pCanvasGroup.alpha = 0f;
                    pCanvasGroup.interactable = false;
                }
            }
        }

        public void ClearBoard()
        {
            string strClearBoardFileName = "Clear Board";
            // Loads a card definition named Clear Board from file; if it fails to load or no game
            // is running, nothing is cast.
            Card pCard = CardSerializer.CreateCardFromFile(strClearBoardFileName);
            if(pCard != null && GameController.Instance != null)
            {
                // The owner must be set because the cast coroutine goes through the owner's card
                // controller.
                pCard.Owner = GameController.Instance.GetCurrentPlayerController();
                CastCard(pCard);
            }
        }

        public void CastCard(Card pCard)
        {
            // The key is read when the cast is requested, so the modifier applies at queue time,
            // not when the card is finally cast.
            if (Input.GetKey(KeyCode.LeftControl))
            {
                var pEffectController = pCard.GetComponent<EffectController>();
                if(pEffectController != null)
                {
                    var pPlayerController = GameController.Instance.GetHumanPlayer();
                    // The human player is passed as the effect's player argument whichever player
                    // owns the card.
                    pEffectController.GetOrAddEffect<Haste>(pPlayerController, pCard, pCard, DurationType.Permanent);
                }
            }

            m_pCardsToCast.Enqueue(pCard);
            // Only the first enqueue starts a drain; later requests wait in the queue for the
            // running one.
            if(m_pCardsToCast.Count == 1)
            {
                m_pCastingCardCoroutine = CoroutineHelper.Instance.StartCoroutine(CastCards());
            }
        }

        private System.Collections.IEnumerator CastCards()
        {
            while (m_pCardsToCast.Count > 0)
            {
                Card pCard = m_pCardsToCast.Peek();
                // Tokens are cast without their cast ability; every other card runs it.
                bool bDoCastCardAbility = !pCard.IsToken;
                yield return CoroutineHelper.Instance.StartCoroutine(pCard.Owner.CardController.DoCastCard(pCard, true, bDoCastCardAbility));
                // Dequeue runs only after the cast completes, so the head keeps the count above
                // zero and no second drain is started meanwhile.
                m_pCardsToCast.Dequeue();
            }
        }
    }
}
