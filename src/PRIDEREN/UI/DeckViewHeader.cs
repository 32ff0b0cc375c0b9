/*
 * Shows a deck's icon, title, completion state and per-category card counts, and lets the player
 * rename custom decks. Setup must run first: it stores the deck, decides whether the deck is
 * custom, fills the labels and wires the title field's callbacks. A finished edit goes through
 * OnRenameDone. That method either rejects the name and restores the old one, or applies the new
 * name and starts DoRenameDeck, which saves through the backend request queue and rolls the name
 * back if the save fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

namespace PRIDEREN.UI
{
    public class DeckViewHeader : MonoBehaviour
    {
        [SerializeField]
        private TMP_InputField _deckTitleText;
        [SerializeField]
        private Image _deckIcon;
        [SerializeField]
        private GameObject _renameButton;
        [SerializeField]
        private TextMeshProUGUI _deckCompletionText;
        [SerializeField]
        private TextMeshProUGUI _deckCompletionCountText;
        [SerializeField]
        private Color _completeColor;
        [SerializeField]
        private Color _incompleteColor;
        [SerializeField]
        private TextMeshProUGUI _creatureCountText;
        [SerializeField]
        private TextMeshProUGUI _spellCountText;
        [SerializeField]
        private TextMeshProUGUI _supportCountText;
        [SerializeField]
        private GameObject _legacyContent;

        [SerializeField]
        private DeckEditEventDispatcher _eventDispatcher;

        private Deck _deck;

        // instead of having a callback that gets passed down a few decks, we can just have one that gets push down to the deck header
        public readonly UnityEvent OnDeckDataChanged = new UnityEvent();

        /// <summary>
        /// Set in Setup, and true only for decks that are neither theme decks nor event decks.
        /// ToggleRename shows the rename button only when this is set.
        /// </summary>
        private bool _isCustomDeck;

        #region Character validation

        /// <summary>
        /// The only non-alphanumeric characters allowed in a deck name.
        /// </summary>
        private static readonly char[] ControlArray = { '-', '_', '*', ' ', '$' };
        /// <summary>
        /// Returns true for a character that is not allowed: one that is neither a letter, a digit
        /// nor a member of ControlArray.
        /// </summary>
        private static bool ValidateChar(char c)
        {
            return (!char.IsLetterOrDigit(c) && !ControlArray.Contains(c));
        }

        /// <summary>
        /// Input hook for the title field. Returning the character accepts it as typed, while
        /// returning '\0' drops the keystroke, so a disallowed character never reaches the text.
        /// </summary>
        private static char OnValidateInput(string text, int charIndex, char addedChar)
        {
            if (char.IsLetterOrDigit(addedChar))
                return addedChar;

            for (int i = 0; i < ControlArray.Length; i++)
            {
                if (addedChar == ControlArray[i])
                    return addedChar;

            }

            return '\0';
        }
        #endregion

        public void Setup(Deck deck, List<CollectionCard> cards, bool showRename, int vipIndex)
        {
            _deck = deck;

            _isCustomDeck = false;
            if (deck.IsThemeDeck)
            {
                _deckIcon.sprite = IconFactory.Instance.ThemedDeckIcon;
            }
            else if (deck.IsEventDeck)
            {
                _deckIcon.sprite = IconFactory.Instance.EventDeckIcon;
            }
            else
            {
                _deckIcon.sprite = IconFactory.Instance.CustomDeckIcon;
                _isCustomDeck = true;
            }

            // legacy
            _legacyContent.SetActive(deck.IsLegacy);

            // rename
            string name = deck.LocalizedName;
            // The localized name is used as a format string here, so a {0} in it becomes vipIndex.
            if (deck.IsDeckVIP)
            {
                name = String.Format(name, vipIndex);
            }
            _deckTitleText.text = name;
            // Rename is offered only when asked for and when the deck is neither fake info nor an
            // event deck. ToggleRename also requires a custom deck.
            ToggleRename(showRename && !deck.IsFakeInfo && !deck.IsEventDeck);

            // A fake-info deck counts as complete when it holds exactly kMaxCardsInDeck cards,
            // whatever IsCompleted says.
            bool isCompleted = deck.IsCompleted || (deck.IsFakeInfo && deck.Cards.Count == Constants.kMaxCardsInDeck);

            // completion
            _deckCompletionText.text = isCompleted ?
                TextUtil.Colorize(Localization.GetString("Deck_Info_Complete"), _completeColor) :
                TextUtil.Colorize(Localization.GetString("Deck_Info_Incomplete"), _incompleteColor);
            // When the deck is incomplete, only the current count is colored. For example, 12
            // appears in the incomplete color, followed by a slash and kMaxCardsInDeck.
            _deckCompletionCountText.text = string.Format("{0}/{1}", isCompleted ? deck.Cards.Count.ToString() : TextUtil.Colorize(deck.Cards.Count, _incompleteColor), Constants.kMaxCardsInDeck);

            // card count
            _creatureCountText.text = DeckManager.GetCardCountByTypes(cards, FilterUtilities.CreatureCategoryTypes, null).ToString();
            _spellCountText.text = DeckManager.GetCardCountByTypes(cards, FilterUtilities.SpellCategoryTypes, null).ToString();
            _supportCountText.text = DeckManager.GetCardCountByTypes(cards, FilterUtilities.SupportCategoryTypes, null).ToString();

            // setup events
            _deckTitleText.onEndEdit.RemoveAllListeners();
            // Listeners on both events are cleared before adding, so repeated Setup calls do not
            // stack OnRenameDone handlers.
            _deckTitleText.onSubmit.RemoveAllListeners();
            _deckTitleText.onEndEdit.AddListener(OnRenameDone);
            _deckTitleText.onSubmit.AddListener(OnRenameDone);

            // character validation
            _deckTitleText.onValidateInput = OnValidateInput;
        }

        /// <summary>
        /// Depends on _isCustomDeck from the latest Setup, so non-custom decks never show the
        /// button.
        /// </summary>
        public void ToggleRename(bool value)
        {
            _renameButton.SetActive(_isCustomDeck && value);
        }

        /// <summary>
        /// Makes the title field editable, focuses it and opens it for typing. OnRenameDone turns
        /// editing off again.
        /// </summary>
        public void OnRenamePressed()
        {
            _deckTitleText.interactable = true;
            EventSystem.current.SetSelectedGameObject(_deckTitleText.gameObject);
            _deckTitleText.ActivateInputField();
        }

        /// <summary>
        /// A name passes when it is non-empty, at most 20 characters long and free of disallowed
        /// characters. For example, "My Deck_1" passes, while "Deck!" fails on '!'.
        /// </summary>
        private bool IsDeckNameValid(string newName)
        {
            if (string.IsNullOrEmpty(newName)) return false;
            if (newName.Length > 20) return false;
            if (newName.Where(x => ValidateChar(x)).Any()) return false;

            return true;
        }

        private void OnRenameDone(string content)
        {
            string oldName = _deck.Info.Name;

            _deckTitleText.interactable = false;
            // Check name is valid
            if (IsDeckNameValid(content))
            {
                // The new name is applied before the save, so the deck carries it into the
                // request. The coroutine runs on the CoroutineHelper singleton, so its lifetime is
                // tied to that object rather than to this header.
                _deck.Info.Name = content;
                // Backup in case the save fails
                SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(DoRenameDeck(_deck, oldName)); 
            }
            else // revert changes
            {
                _eventDispatcher.TriggerEvent(DeckEditState.DeckEditEvents.InvalidDeckName);
                _deck.Info.Name = oldName;
            }
            // Runs on both paths, so the field shows the localized form of whichever name the deck
            // now has.
            _deck.UpdateLocalizedName();
            _deckTitleText.text = _deck.LocalizedName;
        }

        /// <summary>
        /// Pushes the renamed deck to the server.
        /// </summary>
        /// <param name="inDeck"></param>
        /// <param name="oldName"></param>
        private IEnumerator DoRenameDeck(Deck inDeck, string oldName)
        {
            var factory = ServiceRequestFactory.CreateFactory(() => ProfileService.SaveDeck(inDeck.GetPlaneswalker(), inDeck));

            // Queues the save, then polls once per frame until the repository reports the request
            // completed.
            int requestId = ApplicationContextProxy.BackendServiceRequestRepo.QueueBackendServiceRequest(Localization.GetString("profileservice_savedeck"), factory, null);

            while (!ApplicationContextProxy.BackendServiceRequestRepo.IsBackendServiceRequestCompleted(requestId))
            {
                yield return null;
            }

            if (ApplicationContextProxy.BackendServiceRequestRepo.IsBackendServiceRequestSuccessful(requestId))
            {
                OnDeckDataChanged.Invoke();
            }
            else
            {
                // if deck save fails, the deck name reverts to the old name
                inDeck.Info.Name = oldName;
                inDeck.UpdateLocalizedName();
                // The check "this != null" is false once the header has been destroyed. The deck
                // comparison avoids overwriting a header that has since been set up with another
                // deck.
                if (this != null && _deck == inDeck)
                    RefreshName();
            }
        }

        public void RefreshName()
        {
            _deckTitleText.text = _deck.LocalizedName;
        }
    }
}
