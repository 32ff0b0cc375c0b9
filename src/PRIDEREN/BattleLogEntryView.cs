/*
 * Writes the text line and type icon for one non-combat battle log entry. SetEntryData resolves
 * player and card names up front, picks a localized format per entry type, then chooses an icon,
 * toggles the destroyed overlay and appends a repeat count. Player names come from GetPlayerName;
 * entry types with no case, or cases whose condition fails, leave the text empty.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Controller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN
{
    public class BattleLogEntryView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _genericText;
        [SerializeField] private Image _typeIcon;
        [SerializeField] private GameObject _destroyedOverlay;
        [SerializeField] private Sprite _drawCardIcon;

        /// <summary>
        /// Virtual, so a derived view can replace or extend the formatting. Names are resolved for
        /// every entry even when its type does not use them.
        /// </summary>
        public virtual void SetEntryData(BattleLogEntry entry)
        {
            // A missing player becomes a single space rather than null, so format arguments for
            // absent players still produce a string.
            var sourcePlayerName = GetPlayerName(entry.SourcePlayer);
            var targetPlayerName = GetPlayerName(entry.TargetPlayer);
            var sourceCardName = Model.DescriptionGenerator.GetCardTitleHint(entry.SourceCard);
            var targetCardName = Model.DescriptionGenerator.GetCardTitleHint(entry.TargetCard);

            // Cleared first so that a case that writes nothing, such as AbilityUse without a
            // source player, ends with empty text.
            _genericText.text = string.Empty;
            switch (entry.EntryType)
            {
                case BattleLogEntryType.CardCast:
                case BattleLogEntryType.CardSummon:
                    _genericText.text = string.Format(Localization.GetString("BattleLog_CastedBy"), sourceCardName, " ", sourcePlayerName);
                    break;
                // Same format as a normal cast, but the current encounter's game event name takes
                // the place of the player's name.
                case BattleLogEntryType.CardCastByEvent:
                    var gameEventName = Localization.GetString(ApplicationContextProxy.Encounter.GameEvent.Name);
                    _genericText.text = string.Format(Localization.GetString("BattleLog_CastedBy"), sourceCardName, " ", gameEventName);
                    break;
                case BattleLogEntryType.CardDestroyed:
                    _genericText.text = string.Format(Localization.GetString("BattleLog_Destroyed"), targetCardName);
                    break;
                case BattleLogEntryType.CardDrawn:
                    if (_typeIcon != null)
                    {
                        _typeIcon.sprite = _drawCardIcon;
                    }
                    // When the AI player drew, the line names only the player and not the card;
                    // otherwise it names the drawn card.
                    if (entry.SourcePlayer == GameController.Instance.GetAIPlayer().Player)
                    {
                        _genericText.text = string.Format(Localization.GetString("BattleLog_Draw"), sourcePlayerName);
                    }
                    else
                    {
                        _genericText.text = string.Format(Localization.GetString("BattleLog_Drawn"), sourceCardName);
                    }
                    break;
                case BattleLogEntryType.CardTriggered:
                    if (entry.SourceCard != null)
                    {
                        _genericText.text = string.Format(Localization.GetString("BattleLog_Triggered"), sourceCardName);
                    }
                    else
                    {
                        _genericText.text = string.Format(Localization.GetString("BattleLog_CardTriggered"));
                    }
                    break;
                case BattleLogEntryType.DealDamage:
                    // Cards take precedence over players on both sides, e.g. a card hitting a
                    // player shows the card name, the damage and the player name.
                    var sourceNameForDamage = entry.SourceCard != null ? sourceCardName : sourcePlayerName;
                    var targetNameForDamage = entry.TargetCard != null ? targetCardName : targetPlayerName;
                    _genericText.text = string.Format(Localization.GetString("BattleLog_Damage"), sourceNameForDamage, entry.TargetDamage, targetNameForDamage);
                    break;
                case BattleLogEntryType.ExtraSwap:
                    _genericText.text = string.Format(Localization.GetString("BattleLog_Extra"), sourcePlayerName);
                    break;
                case BattleLogEntryType.AbilityUse:
                    if (entry.SourcePlayer != null)
                    {
                        // Looks up the source player's current ability list at AbilityIndex and
                        // localizes the title of its first element.
                        var abilityNameToDisplay = Model.DescriptionGenerator.GetAbilityTitleLocalized(entry.SourcePlayer.Planeswalker.GetCurrentAbilites()[entry.AbilityIndex][0]);
                        _genericText.text = string.Format(Localization.GetString("BattleLog_UseAbility"), sourcePlayerName, abilityNameToDisplay);
                    }
                    break;
                case BattleLogEntryType.MoveCard:
                    // Only moves to exile produce text. Other moves leave the text empty.
                    if (entry.DestinationLocation == Data.LocationType.Exile)
                    {
                        _genericText.text = string.Format(Localization.GetString("BattleLog_Exiled"), sourceCardName, sourcePlayerName);
                    }
                    break;
                case BattleLogEntryType.LifeGained:
                    var targetHealed = entry.TargetHealed;
                    _genericText.text = string.Format(Localization.GetString("BattleLog_LifeGained"), targetPlayerName, targetHealed);
                    break;
                default:
                    _genericText.text = string.Empty;
                    break;
            }

            // The icon is only replaced when some text was produced; it follows the source card's
            // types, then the target card's, then the planeswalker icon, always at Common rarity.
            // For CardDrawn this replaces the draw icon set above whenever any of those is
            // present.
            if (!string.IsNullOrEmpty(_genericText.text) && _typeIcon != null)
            {
                if (entry.SourceCard != null)
                {
                    _typeIcon.sprite = IconFactory.Instance.GetCardTypeIcon(entry.SourceCard.Data.Types, Data.Rarity.Common);
                }
                else if (entry.TargetCard != null)
                {
                    _typeIcon.sprite = IconFactory.Instance.GetCardTypeIcon(entry.TargetCard.Data.Types, Data.Rarity.Common);
                }
                else if (entry.SourcePlayer != null)
                {
                    _typeIcon.sprite = IconFactory.Instance.PlaneswalkerIcon;
                }
            }

            // The overlay is optional in the prefab and is shown only for CardDestroyed entries,
            // hidden otherwise.
            if (_destroyedOverlay != null)
            {
                _destroyedOverlay.SetActive(entry.EntryType == BattleLogEntryType.CardDestroyed);
            }

            // The "x#" custom format writes a literal x then the number, so Stack 3 appends " x3".
            // This runs even when the text is empty.
            if (entry.Stack > 1)
            {
                _genericText.text += " " + entry.Stack.ToString("x#");
            }
        }

        /// <summary>
        /// Prefers the account username; falls back to the localized Name when the username is null
        /// or empty.
        /// </summary>
        private string GetPlayerName(Model.Player player)
        {
            if (player == null)
            {
                return " ";
            }

            return !string.IsNullOrEmpty(player.Username) ? player.Username : Localization.GetString(player.Name);
        }

        /// <summary>
        /// Maps a location to its localized label; locations without a case give a single space.
        /// </summary>
        private string GetLocationString(Data.LocationType location)
        {
            switch (location)
            {
                case PRIDEREN.Data.LocationType.Battlefield:
                    return Localization.GetString("BattleLog_Battlefield");
                case PRIDEREN.Data.LocationType.Hand:
                    return Localization.GetString("BattleLog_Hand");
                case PRIDEREN.Data.LocationType.Graveyard:
                    return Localization.GetString("BattleLog_Graveyard");
                case PRIDEREN.Data.LocationType.Library:
                    return Localization.GetString("BattleLog_Library");
                default:
                    return " ";
            }
        }
    }
}
