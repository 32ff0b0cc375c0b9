/*
 * Drives one debug row for a single card. Initialize stores the owning DebugPanelController and
 * the card, resets the row's visuals, wires the draw and cast buttons, then picks a type sprite
 * and shows one icon per mana color. Update refreshes the title line and button state every frame
 * once a card is set, so the copy count follows the owner's library as it changes. DrawCard moves
 * a matching library copy to the front and starts the owner's draw coroutine. CastCard clones the
 * card by static ID and hands the clone to the panel's cast queue, and OnDisable removes the
 * listeners Initialize added.
 */
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.LoopPrevention;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
    public class CardDebug : MonoBehaviour
    {
        [SerializeField]
        private Image m_pCardTypeImage;

        [SerializeField]
        private TextMeshProUGUI m_pCardNameText;

        [SerializeField]
        private Button m_pDrawCardButton;

        [SerializeField]
        private Button m_pCastCardButton;

        [Header("Card Image Types")]
        [SerializeField]
        private Sprite m_pCreatureSprite;
        [SerializeField]
        private Sprite m_pSupportSprite;
        [SerializeField]
        private Sprite m_pSpellSprite;

        [Header("Mana Types")]
        [SerializeField]
        private GameObject m_pBlack;
        [SerializeField]
        private GameObject m_pWhite;
        [SerializeField]
        private GameObject m_pBlue;
        [SerializeField]
        private GameObject m_pGreen;
        [SerializeField]
        private GameObject m_pRed;
        [SerializeField]
        private GameObject m_pColorless;

        private DebugPanelController m_pDebugPanel;
        /// <summary>
        /// The card shown by this row; its Owner supplies the library used for copy counts and
        /// drawing.
        /// </summary>
        private Card m_pCard;

        public void Initialize(DebugPanelController pDebugPanel, Card pCard)
        {
            m_pDebugPanel = pDebugPanel;
            m_pCard = pCard;

            // All mana icons start hidden so a reused row does not keep icons from a previous
            // card; only this card's colors are turned back on below.
            m_pBlack.gameObject.SetActive(false);
            m_pWhite.gameObject.SetActive(false);
            m_pBlue.gameObject.SetActive(false);
            m_pGreen.gameObject.SetActive(false);
            m_pRed.gameObject.SetActive(false);
            m_pColorless.gameObject.SetActive(false);

            m_pCardNameText.text = string.Empty;
            m_pCardTypeImage.sprite = null;

            m_pDrawCardButton.onClick.AddListener(DrawCard);
            m_pCastCardButton.onClick.AddListener(CastCard);

            // Fills the name text and button state right away instead of waiting for the next
            // Update.
            UpdateCardState();

            // Checks run in the order creature, support, spell; if none matches, the sprite stays
            // null from the reset above.
            if (m_pCard.IsCreature)
            {
                m_pCardTypeImage.sprite = m_pCreatureSprite;
            }
            else if (m_pCard.IsSupport)
            {
                m_pCardTypeImage.sprite = m_pSupportSprite;
            }
            else if (m_pCard.IsSpell)
            {
                m_pCardTypeImage.sprite = m_pSpellSprite;
            }

            // Colorless mana shows only the colorless icon; otherwise each listed color turns on
            // its icon, and a color with no case below shows nothing.
            if (!ManaUtilities.IsColorless(m_pCard.Mana.Data))
            {
                var lManaColors = m_pCard.Mana.Colors;
                foreach(var eManaColor in lManaColors)
                {
                    switch (eManaColor)
                    {
                        case ManaColor.Black:
                            m_pBlack.SetActive(true);
                            break;
                        case ManaColor.White:
                            m_pWhite.SetActive(true);
                            break;
                        case ManaColor.Blue:
                            m_pBlue.SetActive(true);
                            break;
                        case ManaColor.Green:
                            m_pGreen.SetActive(true);
                            break;
                        case ManaColor.Red:
                            m_pRed.SetActive(true);
                            break;
                    }
                }
            }
            else
            {
                m_pColorless.SetActive(true);
            }
        }

        public void DrawCard()
        {
            PlayerController pPlayerController = m_pCard.Owner;
            // The lookup is by static ID, so any copy of this card in the library matches, not
            // only this instance.
            Card pCardInLibrary = pPlayerController.Player.Library.FindCardByStaticID(m_pCard.StaticID);

            // With no copy left the click does nothing; UpdateCardState also disables this button
            // when the count is zero.
            if(pCardInLibrary != null)
            {
                // The reorder happens before the coroutine starts, so the draw works on the
                // updated library order.
                pPlayerController.Player.Library.SetCardFirst(pCardInLibrary);
                StartCoroutine(pPlayerController.CardController.DoDrawCard());
            }
        }

        public void CastCard()
        {
            PlayerController pPlayerController = m_pCard.Owner;
            // A fresh clone built from the static ID is cast, not the listed card, so this row
            // keeps its own card object.
            Card pCardInBoard = GameUtility.CloneCard(m_pCard.StaticID, pPlayerController, false, false);

            // The panel reference is set only by Initialize; without it the clone is built but
            // never queued.
            if(m_pDebugPanel != null)
            {
                m_pDebugPanel.CastCard(pCardInBoard);
            }
        }

        protected virtual void Update()
        {
            // Skips the refresh until Initialize has supplied a card.
            if(m_pCardNameText != null && m_pCard != null)
            {
                UpdateCardState();
            }
        }

        protected virtual void OnDisable()
        {
            if(m_pDrawCardButton != null)
            {
                m_pDrawCardButton.onClick.RemoveListener(DrawCard);
            }

            if (m_pCastCardButton != null)
            {
                m_pCastCardButton.onClick.RemoveListener(CastCard);
            }
        }

        private void UpdateCardState()
        {
            // Builds a rich-text line whose link id is the title's loc key; for example, a title
            // shown as X with 3 library copies renders as bold, underlined X followed by (x3).
            string sLocKey = DescriptionGenerator.GenerateLocKeyDesc(m_pCard.Data.Title);
            string sTitle = DescriptionGenerator.GetTitleLocalized(m_pCard);
            int copyAmount = m_pCard.Owner.Player.Library.CountCardCopies(m_pCard);
            m_pCardNameText.text = string.Format("<b><u><link={0}>{1}</link></u></b> (x{2})", sLocKey, sTitle, copyAmount);

            // Both buttons are usable only while at least one copy remains in the owner's library.
            m_pDrawCardButton.interactable = copyAmount > 0;
            m_pCastCardButton.interactable = copyAmount > 0;
        }
    }
}
