/*
 * Holds references assigned in the editor for a deck filter panel. These are top-bar toggles and a
 * highlight colour, a toggle and tween for showing the filters, cancel, done and clear buttons, a
 * search field, and toggle groups for mana colour, card set, deck kind, completeness and sort
 * order. It has no behaviour of its own; other code reads these public fields.
 */
using UnityEngine;
using UnityEngine.UI;

using Lorrorio.Tween;

using TMPro;

public class UGUIPwDeckFilterView : MonoBehaviour 
{
    //Top part
    public Toggle ClearFilters;
    public Color SelectedColor;
    public Toggle CollectionToggle;

    // Filters
    [Header("Filters")]
    public Toggle ShowFiltersToggle;
    public TweenGroup ShowFiltersTween;

    public Button CancelButton;
    public Button DoneButton;
    public Button ClearFiltersButton;

    // search
    [Header("Search")]
    public TMP_InputField SearchInputField;

    // mana
    [Header("Mana Filters")]
    public Toggle manaGreen;
    public Toggle manaRed;
    public Toggle manaBlack;
    public Toggle manaBlue;
    public Toggle manaWhite;
    public Toggle manaColorless;

    // set
    [Header("Set Filters")]
    public Toggle setOrigins;
    public Toggle setBFZ;
    public Toggle setSOI;
    public Toggle setEMN;
    public Toggle setKLD;
    public Toggle setAER;
    public Toggle setAKH;
    public Toggle setHOU;
    public Toggle setXLN;
    public Toggle setRIX;
    public Toggle setDOM;
    public Toggle setM19;
    public Toggle setDuelDecks_NissaVsEldrazi;
    public Toggle setGRN;
    public Toggle setHolidays;
    public Toggle setRNA;
    public Toggle setWAR;

    //deck
    [Header("Deck Filters")]
    public Toggle isTheme;
    public Toggle isCustom;

    /// <summary>
    /// The completeness toggles sit under the same Deck Filters header as the theme and custom
    /// toggles.
    /// </summary>
    public Toggle isComplete;
    public Toggle isIncomplete;

	// ordering
	[Header("Ordering")]
    public Toggle orderAZ;
    public Toggle orderZA;
    public Toggle orderCompleted;
    public Toggle orderStore;

}
