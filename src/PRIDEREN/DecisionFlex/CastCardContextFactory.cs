/*
 * Builds the one context the decision system scores when a card is cast. AllContexts takes the
 * card given to SetSource and wraps it in a CardContext stored under the key "Card" in a single
 * ContextDictionary. When m_bUseCardInBattlefield is set, it uses the player's battlefield
 * creature with the same StaticID instead. Until SetSource is called, the wrapped card is null.
 */
using System.Collections.Generic;
using RalvoTo.DecisionFlex;
using PRIDEREN.Model;

namespace PRIDEREN.DecisionFlex
{
    public class CastCardContextFactory : GameContextFactoryBase
    {
        public bool m_bUseCardInBattlefield = false;
        private Card m_pSourceCard;

        public override IList<IContext> AllContexts ()
        {
            var contexts = new List<IContext>();

            var pCardToUse = m_pSourceCard;
            // The source card is kept when the flag is off, the source is null, or no battlefield
            // creature has that StaticID.
            if(m_bUseCardInBattlefield && null != m_pSourceCard)
            {
                var pCardInBattlefield = 
                    GetPlayerContext()
                    .PlayerController.BattlefieldController.GetCreatureByStaticID(pCardToUse.StaticID);
                if(null != pCardInBattlefield) {
                    pCardToUse = pCardInBattlefield.Card;
                }
            }

            var pDict = new ContextDictionary();
            new CardContext("Card", pCardToUse, true).AddToContextDictionary(pDict);

            contexts.Add(pDict);

            return contexts;
        }

        public void SetSource(Card pCard) {
            m_pSourceCard = pCard;
        }
    }
}
