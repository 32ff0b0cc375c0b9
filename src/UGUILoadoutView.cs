/*
 * Writes the deck's total card count and the counts per type (creatures, spells, supports) into
 * labels, with the maximum shown or not depending on _showMaximum. Each label is coloured by
 * whether its count is valid.
 */
using System;

using Lorrorio.Localization;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UGUILoadoutView : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI _cardLimit;

    [SerializeField]
    TextMeshProUGUI _creaturesLimit;

    [SerializeField]
    TextMeshProUGUI _spellsLimit;

    [SerializeField]
    TextMeshProUGUI _supportsLimit;

    [SerializeField]
    bool _showMaximum;

    [SerializeField]
    Color _invalidColorFocused;
    [SerializeField]
    Color _invalidColorUnfocused;
    [SerializeField]
    Color _validColorFocused;
    [SerializeField]
    Color _validColorUnfocused;

    /// <summary>
    /// The total counts as valid only when value equals max exactly, and min is not used. For
    /// example, 59 of 60 gets an invalid colour and 60 of 60 a valid one. With _showMaximum set,
    /// the text is also upper-cased.
    /// </summary>
    public void RefreshCardLimits(int min, int max, int value, bool focused = true)
    {
        if (_cardLimit != null)
        {
            if (_showMaximum)
            {
                _cardLimit.text = string.Format(Localization.GetString("Planeswalkers_DeckEditor_DeckTitle"), (value + "/" + max)).ToUpper();
            }
            else
            {
                _cardLimit.text = string.Format(Localization.GetString("Planeswalkers_DeckEditor_DeckTitle"), value);
            }
			
			// focused picks between the focused and unfocused variants of the valid and invalid
			// colours.
			_cardLimit.color = value != max ? (focused ? _invalidColorFocused : _invalidColorUnfocused)
											: (focused ? _validColorFocused   : _validColorUnfocused);
        }
    }

    public void RefreshCreatureLimits(int max, int value)
    {
        ShowLimit(_creaturesLimit, 0, max, value);
    }

    public void RefreshSpellLimits(int max, int value)
    {
        ShowLimit(_spellsLimit, 0, max, value);
    }

    public void RefreshSupportLimits(int max, int value)
    {
        ShowLimit(_supportsLimit, 0, max, value);
    }

    /// <summary>
    /// A type count is valid anywhere in min..max inclusive, and callers pass 0 as min; for
    /// example, 5 with a max of 4 is invalid. Only the focused colours are used here.
    /// </summary>
    private void ShowLimit(TextMeshProUGUI label, int min, int max, int value)
    {
        if (_showMaximum)
        {
            label.text = value + "/" + max;
        }
        else
        {
            label.text = value.ToString();
        }

        label.color = (value >= min && value <= max) ? _validColorFocused : _invalidColorFocused;
    }
}
