/*
 * Holds inspector references for an avatar filter panel: toggles for clearing filters, collection,
 * mana colors, sets, lock status and ordering, plus a search field, buttons and a show-filters
 * tween. It declares no behavior, so other code reads and wires these fields.
 */
using Lorrorio.Tween;
using PRIDEREN.Data;
using PRIDEREN.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UGUIAvatarFilterView : MonoBehaviour
{
    public Toggle ClearFilters;
    /// <summary>
    /// SelectedColor is exposed for other code to use, since nothing in this class reads it.
    /// </summary>
    public Color SelectedColor;

    [Header("Filters")]
    public Toggle CollectionToggle;
    public Toggle ShowFiltersToggle;
    public TweenGroup ShowFiltersTween;
    public Button CancelButton;
    public Button DoneButton;
    public Button ClearFiltersButton;

    [Header("Search")]
    public InputField SearchInputField;

    [Header("Mana Filters")]
    public Toggle manaColorless;
    public Toggle manaGreen;
    public Toggle manaRed;
    public Toggle manaBlack;
    public Toggle manaBlue;
    public Toggle manaWhite;

    [Header("Set Filters")]
    public Toggle setOrigins;
    public Toggle setBFZ;
    public Toggle setGatewatch;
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

    /// <summary>
    /// This class does not keep the locked and unlocked toggles exclusive of each other.
    /// </summary>
    [Header("Status")]
    public Toggle locked;
    public Toggle unlocked;

    /// <summary>
    /// This class does not keep the A-to-Z and Z-to-A toggles exclusive of each other.
    /// </summary>
    [Header("Ordering")]
    public Toggle orderAZ;
    public Toggle orderZA;

}
