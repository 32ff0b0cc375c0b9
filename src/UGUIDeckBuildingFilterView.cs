/*
 * Holds the scene references for the deck-building filter panel. These are the scope, mana,
 * rarity, type, set, mastery and ordering toggles, along with the search field, the action
 * buttons, a highlight colour and a searching spinner. It has no methods and only exposes these
 * references as public fields set in the Unity inspector.
 */
using Lorrorio.Tween;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UGUIDeckBuildingFilterView : MonoBehaviour
{
	public Toggle ClearFilters;
	public Color SelectedColor;
	public GameObject SearchingSpinner;

	[Header("Filters")]
	public Toggle DeckToggle;
	public Toggle CollectionToggle;
	public Toggle ShowFiltersToggle;

	public TweenGroup ShowFiltersTween; // controls the larger horizontal active filters window

	public Button CancelButton;
	public Button DoneButton;
	public Button ClearFiltersButton;

	[Header("Search")]
	public TMP_InputField SearchInputField;

	[Header("Mana Filters")]
	public Toggle manaColorless;
	public Toggle manaGreen;
	public Toggle manaRed;
	public Toggle manaBlack;
	public Toggle manaBlue;
	public Toggle manaWhite;
	
	[Header("Rarirty Filters")]
	public Toggle rarityCommon;
	public Toggle rarityUncommon;
	public Toggle rarityRare;
	public Toggle rarityMythic;
	public Toggle rarityMasterpiece;

	[Header("Type Filters")]
	public Toggle typeCreature;
	public Toggle typeSpell;
	public Toggle typeSupport;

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
    /// Two separate toggles cover mastered and not-mastered cards.
    /// </summary>
    [Header("Mastery Filters")]
	public Toggle isMastered;
	public Toggle isNotMastered;

	[Header("Ordering")]
	public Toggle orderAZ;
	public Toggle orderZA;
	public Toggle orderCmcAsc;
	public Toggle orderCmcDesc;
}
