/*
 * Panel that shows one deck's planeswalker, header, icon and description, with optional ability
 * and mana-bonus sections. Setup fills every part from the deck and its card list. It also rewires
 * the header's data-changed event so header changes are re-raised through OnDeckChanged. The icon
 * is chosen in order of precedence: theme deck first, then a deck with a source, otherwise custom.
 * Mana bonuses are written as signed text. Ability slots are filled from the current ability
 * groups, and slots past the groups' count fall back to first-rank data.
 */
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.UI;
using PRIDEREN.Utilities;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace PRIDEREN.View
{
    public class ThemeDeckInfoView : MonoBehaviour
    {
        /// <summary>
        /// Listeners should subscribe here rather than on the header, because Setup clears the
        /// header's own listeners.
        /// </summary>
        public readonly UnityEvent OnDeckChanged = new UnityEvent();

        [SerializeField]
        private Button _claimRewardButton;

        [SerializeField]
        private Button _closeButton;
        
        [SerializeField]
        private PlaneswalkerHeaderView _planeswalkerHeader;
        
        [SerializeField]
        private Image _deckIcon;

        [SerializeField]
        private DeckViewHeader _deckHeader;
        
        [SerializeField]
        private TextMeshProUGUI _descriptionText;

        [SerializeField]
        private GameObject _abilityContent;

        [SerializeField]
        private GameObject _gemStatsContent;

        [SerializeField]
        private UGUIPlaneswalkerAbilityView[] _planeswalkerAbilities;

        [Header("Mana Stats")]
        [SerializeField]
        private Text _redModifier;

        [SerializeField]
        private Text _blackModifier;

        [SerializeField]
        private Text _greenModifier;

        [SerializeField]
        private Text _whiteModifier;

        [SerializeField]
        private Text _blueModifier;

        public void Setup(Deck deck, List<CollectionCard> cards, bool showRename, bool showAbilityContent)
        {
            Planeswalker planeswalker = deck.GetPlaneswalker();

            _planeswalkerHeader.Setup(planeswalker);
            _deckHeader.Setup(deck, cards, showRename, 0);
            // Clearing first stops repeated Setup calls from stacking forwarding listeners, so one
            // header change fires OnDeckChanged exactly once.
            _deckHeader.OnDeckDataChanged.RemoveAllListeners();
            _deckHeader.OnDeckDataChanged.AddListener(OnDeckChanged.Invoke);

            _abilityContent.SetActive(showAbilityContent);
            _gemStatsContent.SetActive(showAbilityContent);

            // A theme deck gets the themed icon even when it also has a source.
            if (deck.IsThemeDeck)
            {
                _deckIcon.sprite = IconFactory.Instance.ThemedDeckIcon;
            }
            else if (deck.DeckHasSource)
            {
                _deckIcon.sprite = IconFactory.Instance.EventDeckIcon;
            }
            else
            {
                _deckIcon.sprite = IconFactory.Instance.CustomDeckIcon;
            }

            // While hidden, the ability and stats sections are not refreshed, so they keep the
            // values from an earlier Setup.
            if (showAbilityContent)
            {
                SetupAbilities(planeswalker);
                SetManaStats(planeswalker);
            }

            // Each Setup hides the claim button and shows the close button.
            _claimRewardButton.gameObject.SetActive(false);
            _closeButton.gameObject.SetActive(true);

            _descriptionText.text = Localization.GetString(deck.Description);
        }

        private void SetManaStats(Planeswalker planeswalker)
        {
            SetMana(_redModifier, planeswalker.MatchBonusPool.Red);
            SetMana(_blackModifier, planeswalker.MatchBonusPool.Black);
            SetMana(_greenModifier, planeswalker.MatchBonusPool.Green);
            SetMana(_whiteModifier, planeswalker.MatchBonusPool.White);
            SetMana(_blueModifier, planeswalker.MatchBonusPool.Blue);
        }

        /// <summary>
        /// Positive counts get an explicit plus sign (2 gives "+2"). Negative counts keep the minus
        /// sign from ToString ("-1"). Zero leaves the label blank.
        /// </summary>
        private void SetMana(Text mana, int count)
        {
            if (count > 0)
            {
                mana.text = "+" + count;
            }
            else if (count < 0)
            {
                mana.text = count.ToString();
            }
            else
            {
                mana.text = string.Empty;
            }
        }

        private void SetupAbilities(Planeswalker planeswalker)
        {
            List<List<PlaneswalkerAbilityData>> abilities = planeswalker.GetCurrentAbilites();
            List<PlaneswalkerAbilityData> firstRankAbilityData = GameUtility.GetFirstRankAbilityData(planeswalker);

            // Slot i shows the first entry of the i-th ability group. With 3 slots and 2 groups,
            // slot 2 instead takes firstRankAbilityData[2] with the last argument true.
            // firstRankAbilityData must therefore have an entry for every slot index not covered
            // by a group.
            for (int i = 0; i < _planeswalkerAbilities.Length; ++i)
            {
                if (i < abilities.Count)
                {
                    _planeswalkerAbilities[i].Setup(planeswalker, abilities[i][0], false);
                }
                else
                {
                    _planeswalkerAbilities[i].Setup(planeswalker, firstRankAbilityData[i], true);
                }
            }
        }

        public void ToggleRename(bool value)
        {
            _deckHeader.ToggleRename(value);
        }

        public void OnClose()
        {
            // Only deactivates the panel, so listeners and displayed values stay until the next
            // Setup.
            gameObject.SetActive(false);
        }
    }
}
