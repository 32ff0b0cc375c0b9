/*
 * Runs the deck-building card filter panel. It resets the view's mana, rarity, type, set, mastery,
 * sort and search controls and wires them up, then turns their state into a CollectionCardFilter
 * and a sort order that callers apply to card lists. Toggle handlers set IsChanged and show or
 * hide the clear and done/cancel controls. Eligibility data and deck colors hide toggles that do
 * not apply, and hidden toggles mostly drop out when the filter is built. Text search keeps a card
 * only when every space-separated term appears in one string: the localized title, the transform
 * side's title, or a cached lowercase string of subtypes, keywords and description. Showing and
 * hiding the panel run tweens in coroutines that wait on the inherited IsTweening flag, so a new
 * animation starts only after the running one ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using Lorrorio.Tween;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// View, IsChanged, IsOpened, IsTweening, InactiveSeries, OnFilterChanged, ChildrenTransforms and
/// LayoutElement are not declared in this class and come from the generic base. Initialize must run
/// before anything else, because every other member reads View.
/// </summary>
public class DeckBuildingFilterController : BaseFilterController<UGUIDeckBuildingFilterView>
{
	/// <summary>
	/// Cache that contains a string that represents the card throughout all it's parameters for search purposes.
	/// This avoids going through a lot of stringification process (ie. Looking up subtypes, titles, etc.)
	/// </summary>
	readonly Dictionary<string, string> _cardSearchCache = new Dictionary<string, string>();

	/// <summary>
	/// The starting value matches Initialize switching orderCmcDesc on, so the sort order and the
	/// selected toggle agree before the user touches anything.
	/// </summary>
	DeckSortingType _currentSorting = DeckSortingType.CmcDesc;

	/// <summary>
	/// These indexes map enum keys to their toggles so ApplyEligibilityFilter can show or hide
	/// toggles in a loop. They are empty until the end of Initialize fills them.
	/// </summary>
	readonly Dictionary<Rarity, Toggle> _rarityTogglesIndex = new Dictionary<Rarity, Toggle>();
	readonly Dictionary<SeriesType, Toggle> _setTogglesIndex = new Dictionary<SeriesType, Toggle>();


	/// <summary>
	/// Calls base.Initialize before touching any View member. Then it clears every filter toggle,
	/// selects descending-CMC order, hides set toggles whose series is in InactiveSeries,
	/// subscribes the handlers, and builds the two enum-to-toggle indexes.
	/// </summary>
	public override void Initialize(UGUIDeckBuildingFilterView view)
	{
		base.Initialize(view);

		// These resets come before any listener is added further down, so they do not run
		// OnValueChange or OnSortingChange, and IsChanged is not set by initialization.
		View.manaColorless.isOn = false;
		View.manaGreen.isOn = false;
		View.manaRed.isOn = false;
		View.manaBlack.isOn = false;
		View.manaBlue.isOn = false;
		View.manaWhite.isOn = false;

		View.rarityCommon.isOn = false;
		View.rarityUncommon.isOn = false;
		View.rarityRare.isOn = false;
		View.rarityMythic.isOn = false;
		View.rarityMasterpiece.isOn = false;

		View.typeCreature.isOn = false;
		View.typeSpell.isOn = false;
		View.typeSupport.isOn = false;


		View.setOrigins.isOn = false;
		// A set toggle whose series is listed in InactiveSeries is deactivated. AllSetsOff then
		// ignores it through IsActive, and GetCurrentFilter leaves that series out through its own
		// InactiveSeries checks.
		View.setOrigins.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.Origins));
		View.setBFZ.isOn = false;
		View.setBFZ.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.BFZ));
		View.setGatewatch.isOn = false;
		View.setGatewatch.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.Gatewatch));
		View.setSOI.isOn = false;
		View.setSOI.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.SOI));
		View.setEMN.isOn = false;
		View.setEMN.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.EMN));
		View.setKLD.isOn = false;
		View.setKLD.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.KLD));
		View.setAER.isOn = false;
		View.setAER.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.AER));
		View.setAKH.isOn = false;
		View.setAKH.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.AKH));
		View.setHOU.isOn = false;
		View.setHOU.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.HOU));
		View.setXLN.isOn = false;
		View.setXLN.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.XLN));
		View.setRIX.isOn = false;
		View.setRIX.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.RIX));
		View.setDOM.isOn = false;
		View.setDOM.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.DOM));
		View.setM19.isOn = false;
		View.setM19.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.M19));
		View.setDuelDecks_NissaVsEldrazi.isOn = false;
		View.setDuelDecks_NissaVsEldrazi.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.DuelDecks_NissaVsEldrazi));
		View.setGRN.isOn = false;
		View.setGRN.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.GRN));
		View.setHolidays.isOn = false;
		View.setHolidays.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.Holidays));
		View.setRNA.isOn = false;
		View.setRNA.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.RNA));
		View.setWAR.isOn = false;
		View.setWAR.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.WAR));

		// Exactly one ordering toggle starts on, matching the initial _currentSorting of CmcDesc.
		View.orderCmcDesc.isOn = true;
		View.orderCmcAsc.isOn = false;
		View.orderAZ.isOn = false;
		View.orderZA.isOn = false;

		// The collection toggle and the show-filters toggle's parent start hidden. The DeckToggle
		// branch below decides when they appear.
		View.CollectionToggle.gameObject.SetActive(false);
		View.ShowFiltersToggle.transform.parent.gameObject.SetActive(false);

		View.ClearFilters.gameObject.SetActive(false);
		View.ClearFiltersButton.gameObject.SetActive(false);
		View.DoneButton.gameObject.SetActive(true);
		View.CancelButton.gameObject.SetActive(false);

		// Every filter toggle shares OnValueChange. That handler ignores the new value and
		// re-evaluates all categories together to decide whether the clear controls should show.
		View.manaColorless.onValueChanged.AddListener(OnValueChange);
		View.manaGreen.onValueChanged.AddListener(OnValueChange);
		View.manaRed.onValueChanged.AddListener(OnValueChange);
		View.manaBlack.onValueChanged.AddListener(OnValueChange);
		View.manaBlue.onValueChanged.AddListener(OnValueChange);
		View.manaWhite.onValueChanged.AddListener(OnValueChange);

		View.rarityCommon.onValueChanged.AddListener(OnValueChange);
		View.rarityUncommon.onValueChanged.AddListener(OnValueChange);
		View.rarityRare.onValueChanged.AddListener(OnValueChange);
		View.rarityMythic.onValueChanged.AddListener(OnValueChange);
		View.rarityMasterpiece.onValueChanged.AddListener(OnValueChange);

		View.typeCreature.onValueChanged.AddListener(OnValueChange);
		View.typeSpell.onValueChanged.AddListener(OnValueChange);
		View.typeSupport.onValueChanged.AddListener(OnValueChange);

		View.setOrigins.onValueChanged.AddListener(OnValueChange);
		View.setBFZ.onValueChanged.AddListener(OnValueChange);
		View.setGatewatch.onValueChanged.AddListener(OnValueChange);
		View.setSOI.onValueChanged.AddListener(OnValueChange);
		View.setEMN.onValueChanged.AddListener(OnValueChange);
		View.setKLD.onValueChanged.AddListener(OnValueChange);
		View.setAER.onValueChanged.AddListener(OnValueChange);
		View.setAKH.onValueChanged.AddListener(OnValueChange);
		View.setHOU.onValueChanged.AddListener(OnValueChange);
		View.setXLN.onValueChanged.AddListener(OnValueChange);
		View.setRIX.onValueChanged.AddListener(OnValueChange);
		View.setDOM.onValueChanged.AddListener(OnValueChange);
		View.setM19.onValueChanged.AddListener(OnValueChange);
		View.setDuelDecks_NissaVsEldrazi.onValueChanged.AddListener(OnValueChange);
		View.setGRN.onValueChanged.AddListener(OnValueChange);
		View.setHolidays.onValueChanged.AddListener(OnValueChange);
		View.setRNA.onValueChanged.AddListener(OnValueChange);
		View.setWAR.onValueChanged.AddListener(OnValueChange);

		View.isMastered.onValueChanged.AddListener(OnValueChange);
		View.isNotMastered.onValueChanged.AddListener(OnValueChange);

		// Ordering toggles use a separate handler, which acts only on the toggle that turns on.
		View.orderAZ.onValueChanged.AddListener(OnSortingChange);
		View.orderZA.onValueChanged.AddListener(OnSortingChange);
		View.orderCmcAsc.onValueChanged.AddListener(OnSortingChange);
		View.orderCmcDesc.onValueChanged.AddListener(OnSortingChange);

		View.ShowFiltersToggle.onValueChanged.AddListener(OnToggleFilters);
		View.DoneButton.onClick.AddListener(OnCloseFilters);
		View.CancelButton.onClick.AddListener(OnCloseFilters);
		View.SearchInputField.onValueChanged.AddListener(OnInputFieldValueChange);

		// The clear button does not clear anything itself. It only turns the ClearFilters toggle
		// on, and this listener on that toggle performs the clear and raises OnFilterChanged.
		View.ClearFilters.onValueChanged.AddListener(OnQuickClearFilters);
		View.ClearFiltersButton.onClick.AddListener(OnClearFiltersBtn);

		// Without a DeckToggle, OnDeckToggled(false) runs once so the collection and show-filters
		// controls become visible. With one, their visibility follows that toggle's later changes.
		if (View.DeckToggle != null)
		{
			View.DeckToggle.onValueChanged.AddListener(OnDeckToggled);
		}
		else
		{
			OnDeckToggled(false);
		}

		// Caches the view's direct children. A child without a RectTransform is stored as null
		// because of the as cast.
		ChildrenTransforms = new List<RectTransform>();
		for (var i = 0; i < View.gameObject.transform.childCount; i++)
		{
			ChildrenTransforms.Add(View.gameObject.transform.GetChild(i) as RectTransform);
		}

		LayoutElement = View.gameObject.GetComponent<LayoutElement>();


		// Each index is cleared before Add, because Dictionary.Add throws on a duplicate key;
		// without the Clear, a second Initialize call would throw here.
		_rarityTogglesIndex.Clear();
		_rarityTogglesIndex.Add(Rarity.Common, View.rarityCommon);
		_rarityTogglesIndex.Add(Rarity.Uncommon, View.rarityUncommon);
		_rarityTogglesIndex.Add(Rarity.Rare, View.rarityRare);
		_rarityTogglesIndex.Add(Rarity.Mythic, View.rarityMythic);
		_rarityTogglesIndex.Add(Rarity.Masterpiece, View.rarityMasterpiece);

		_setTogglesIndex.Clear();
		_setTogglesIndex.Add(SeriesType.Origins, View.setOrigins);
		_setTogglesIndex.Add(SeriesType.BFZ, View.setBFZ);
		_setTogglesIndex.Add(SeriesType.Gatewatch, View.setGatewatch);
		_setTogglesIndex.Add(SeriesType.SOI, View.setSOI);
		_setTogglesIndex.Add(SeriesType.EMN, View.setEMN);
		_setTogglesIndex.Add(SeriesType.KLD, View.setKLD);
		_setTogglesIndex.Add(SeriesType.AER, View.setAER);
		_setTogglesIndex.Add(SeriesType.AKH, View.setAKH);
		_setTogglesIndex.Add(SeriesType.HOU, View.setHOU);
		_setTogglesIndex.Add(SeriesType.XLN, View.setXLN);
		_setTogglesIndex.Add(SeriesType.RIX, View.setRIX);
		_setTogglesIndex.Add(SeriesType.DOM, View.setDOM);
		_setTogglesIndex.Add(SeriesType.M19, View.setM19);
		_setTogglesIndex.Add(SeriesType.DuelDecks_NissaVsEldrazi, View.setDuelDecks_NissaVsEldrazi);
		_setTogglesIndex.Add(SeriesType.GRN, View.setGRN);
		_setTogglesIndex.Add(SeriesType.Holidays, View.setHolidays);
		_setTogglesIndex.Add(SeriesType.RNA, View.setRNA);
		_setTogglesIndex.Add(SeriesType.WAR, View.setWAR);
	}

	/// <summary>
	/// Unity calls this when the component is destroyed. It detaches listeners that Initialize
	/// attached to the view's controls.
	/// </summary>
	void OnDestroy()
	{
		View.manaColorless.onValueChanged.RemoveListener(OnValueChange);
		View.manaGreen.onValueChanged.RemoveListener(OnValueChange);
		View.manaRed.onValueChanged.RemoveListener(OnValueChange);
		View.manaBlack.onValueChanged.RemoveListener(OnValueChange);
		View.manaBlue.onValueChanged.RemoveListener(OnValueChange);
		View.manaWhite.onValueChanged.RemoveListener(OnValueChange);

		View.rarityCommon.onValueChanged.RemoveListener(OnValueChange);
		View.rarityUncommon.onValueChanged.RemoveListener(OnValueChange);
		View.rarityRare.onValueChanged.RemoveListener(OnValueChange);
		View.rarityMythic.onValueChanged.RemoveListener(OnValueChange);
		View.rarityMasterpiece.onValueChanged.RemoveListener(OnValueChange);

		View.typeCreature.onValueChanged.RemoveListener(OnValueChange);
		View.typeSpell.onValueChanged.RemoveListener(OnValueChange);
		View.typeSupport.onValueChanged.RemoveListener(OnValueChange);

		View.isMastered.onValueChanged.RemoveListener(OnValueChange);
		View.isNotMastered.onValueChanged.RemoveListener(OnValueChange);

		View.orderAZ.onValueChanged.RemoveListener(OnSortingChange);
		View.orderZA.onValueChanged.RemoveListener(OnSortingChange);
		View.orderCmcAsc.onValueChanged.RemoveListener(OnSortingChange);
		View.orderCmcDesc.onValueChanged.RemoveListener(OnSortingChange);

		View.ShowFiltersToggle.onValueChanged.RemoveListener(OnToggleFilters);

		View.DoneButton.onClick.RemoveListener(OnCloseFilters);
		View.CancelButton.onClick.RemoveListener(OnCloseFilters);
		View.SearchInputField.onValueChanged.RemoveListener(OnInputFieldValueChange);

		View.ClearFilters.onValueChanged.RemoveListener(OnQuickClearFilters);
		View.ClearFiltersButton.onClick.RemoveListener(OnClearFiltersBtn);

		// Mirrors the null check in Initialize, where no listener is added when there is no
		// DeckToggle.
		if (View.DeckToggle != null)
		{
			View.DeckToggle.onValueChanged.RemoveListener(OnDeckToggled);
		}
	}

	/// <summary>
	/// Only shows or hides rarity and set toggles; their isOn values stay as they are. A null
	/// argument leaves every toggle untouched. Rarity toggles change only when FilterRarity is set;
	/// set toggles are always re-evaluated.
	/// </summary>
	public void ApplyEligibilityFilter(ElligibilityData elligibilityData)
	{
		if (elligibilityData == null)
		{
			return;
		}

		//First let's handle rarity filtering

		if (elligibilityData.FilterRarity)
		{
			foreach (var rarityKv in _rarityTogglesIndex)
			{
				// A rarity is hidden when a non-empty include list lacks it or the exclude list
				// holds it. For example, include {Rare, Mythic} with exclude {Mythic} leaves only
				// Rare visible. A null or empty include list means no include restriction.
				if (
					(elligibilityData.IncludeRarities != null && elligibilityData.IncludeRarities.Count > 0 && !elligibilityData.IncludeRarities.Contains(rarityKv.Key))
					||
					((elligibilityData.ExcludeRarities != null) && elligibilityData.ExcludeRarities.Contains(rarityKv.Key))
					)
				{
					rarityKv.Value.gameObject.SetActive(false);
				}
				else
				{
					rarityKv.Value.gameObject.SetActive(true);
				}
			}
		}

		//Then, filter by set
		var allowedSeries = FilterUtilities.GetAllowedSeries(elligibilityData);

		// A null or empty allowed list reactivates every set toggle without checking
		// InactiveSeries. GetCurrentFilter still leaves inactive series out of the filter.
		foreach (var seriesKv in _setTogglesIndex)
		{
			if ((allowedSeries != null && allowedSeries.Count > 0 && !allowedSeries.Contains(seriesKv.Key)))
			{
				seriesKv.Value.gameObject.SetActive(false);
			}
			else
			{
				seriesKv.Value.gameObject.SetActive(true);
			}
		}
	}


    /// <summary>
    /// The colorless toggle is always shown. A colorless deck shows every color. Otherwise a color
    /// is shown only when the deck's count for it is above zero: Red=2, Green=1 and the rest 0
    /// shows colorless, red and green. Hidden toggles keep their isOn value, but AllManaOff and
    /// GetCurrentFilter ignore them.
    /// </summary>
    public void ActivateColorFilter(ManaData deckColors)
    {
        View.manaColorless.gameObject.SetActive(true);
        if (ManaUtilities.IsColorless(deckColors))
        {
            View.manaRed.gameObject.SetActive(true);
            View.manaGreen.gameObject.SetActive(true);
            View.manaBlack.gameObject.SetActive(true);
            View.manaBlue.gameObject.SetActive(true);
            View.manaWhite.gameObject.SetActive(true);
        }
        else
        {
            View.manaRed.gameObject.SetActive(deckColors.Red > 0);
            View.manaGreen.gameObject.SetActive(deckColors.Green > 0);
            View.manaBlack.gameObject.SetActive(deckColors.Black > 0);
            View.manaBlue.gameObject.SetActive(deckColors.Blue > 0);
            View.manaWhite.gameObject.SetActive(deckColors.White > 0);
        }
    }

    /// <summary>
    /// Returns false as soon as one toggle is both on and active. IsActive also needs the toggle
    /// enabled and active in the hierarchy, so a toggle that is on but hidden counts as off.
    /// </summary>
    private bool AllManaOff()
    {
        if (View.manaColorless.isOn && View.manaColorless.IsActive()) return false;
        if (View.manaGreen.isOn && View.manaGreen.IsActive()) return false;
        if (View.manaRed.isOn && View.manaRed.IsActive()) return false;
        if (View.manaBlack.isOn && View.manaBlack.IsActive()) return false;
        if (View.manaBlue.isOn && View.manaBlue.IsActive()) return false;
        if (View.manaWhite.isOn && View.manaWhite.IsActive()) return false;
        return true;
    }

    private bool AllRaritiesOff()
    {
        if (View.rarityCommon.isOn && View.rarityCommon.IsActive()) return false;
        if (View.rarityUncommon.isOn && View.rarityUncommon.IsActive()) return false;
        if (View.rarityRare.isOn && View.rarityRare.IsActive()) return false;
        if (View.rarityMythic.isOn && View.rarityMythic.IsActive()) return false;
        if (View.rarityMasterpiece.isOn && View.rarityMasterpiece.IsActive()) return false;
        return true;
    }

    /// <summary>
    /// Unlike the other checks, this one ignores visibility: a type toggle that is on counts even
    /// when hidden.
    /// </summary>
    private bool AllTypesOff()
    {
        if (View.typeCreature.isOn) return false;
        if (View.typeSpell.isOn) return false;
        if (View.typeSupport.isOn) return false;
        return true;
    }

    private bool AllSetsOff()
    {
        if (View.setOrigins.isOn && View.setOrigins.IsActive()) return false;
        if (View.setBFZ.isOn && View.setBFZ.IsActive()) return false;
        if (View.setGatewatch.isOn && View.setGatewatch.IsActive()) return false;
        if (View.setSOI.isOn && View.setSOI.IsActive()) return false;
        if (View.setEMN.isOn && View.setEMN.IsActive()) return false;
        if (View.setKLD.isOn && View.setKLD.IsActive()) return false;
        if (View.setAER.isOn && View.setAER.IsActive()) return false;
        if (View.setAKH.isOn && View.setAKH.IsActive()) return false;
        if (View.setHOU.isOn && View.setHOU.IsActive()) return false;
        if (View.setXLN.isOn && View.setXLN.IsActive()) return false;
        if (View.setRIX.isOn && View.setRIX.IsActive()) return false;
        if (View.setDOM.isOn && View.setDOM.IsActive()) return false;
        if (View.setM19.isOn && View.setM19.IsActive()) return false;
        if (View.setDuelDecks_NissaVsEldrazi.isOn && View.setDuelDecks_NissaVsEldrazi.IsActive()) return false;
        if (View.setGRN.isOn && View.setGRN.IsActive()) return false;
        if (View.setHolidays.isOn && View.setHolidays.IsActive()) return false;
        if (View.setRNA.isOn && View.setRNA.IsActive()) return false;
        if (View.setWAR.isOn && View.setWAR.IsActive()) return false;
        return true;
    }

	/// <summary>
	/// Returns a new filter on every call. In each category, "nothing selected" is widened to
	/// "everything available" rather than sent as an empty selection.
	/// </summary>
	public CollectionCardFilter GetCurrentFilter()
	{
		var ccFilter = new CollectionCardFilter();

		// With no visible color selected, every visible color is set to 1. For example, in a
		// red-green deck with nothing ticked, Colorless, Green and Red become 1. With only Red
		// ticked, just Red becomes 1. activeSelf checks the toggle's own flag, not its parents.
		if (AllManaOff())
		{
		    ccFilter.Colors.Colorless = View.manaColorless.gameObject.activeSelf ? 1 : 0;
		    ccFilter.Colors.Green = View.manaGreen.gameObject.activeSelf ? 1 : 0;
		    ccFilter.Colors.Red = View.manaRed.gameObject.activeSelf ? 1 : 0;
		    ccFilter.Colors.Black = View.manaBlack.gameObject.activeSelf ? 1 : 0;
		    ccFilter.Colors.Blue = View.manaBlue.gameObject.activeSelf ? 1 : 0;
		    ccFilter.Colors.White = View.manaWhite.gameObject.activeSelf ? 1 : 0;
		}
		else
		{
		    ccFilter.Colors.Colorless = View.manaColorless.isOn && View.manaColorless.gameObject.activeSelf ? 1 : 0;
		    ccFilter.Colors.Green = View.manaGreen.isOn && View.manaGreen.gameObject.activeSelf ? 1 : 0;
		    ccFilter.Colors.Red = View.manaRed.isOn && View.manaRed.gameObject.activeSelf ? 1 : 0;
		    ccFilter.Colors.Black = View.manaBlack.isOn && View.manaBlack.gameObject.activeSelf ? 1 : 0;
		    ccFilter.Colors.Blue = View.manaBlue.isOn && View.manaBlue.gameObject.activeSelf ? 1 : 0;
		    ccFilter.Colors.White = View.manaWhite.isOn && View.manaWhite.gameObject.activeSelf ? 1 : 0;
		}

		var rarities = new List<Rarity>();
        // When no visible rarity is on, all five are sent. Otherwise the else branch reads isOn
        // alone, so a hidden rarity that is on is included whenever some visible rarity is also
        // on.
        if (AllRaritiesOff())
        {
            rarities.Add(Rarity.Common);
            rarities.Add(Rarity.Uncommon);
            rarities.Add(Rarity.Rare);
            rarities.Add(Rarity.Mythic);
            rarities.Add(Rarity.Masterpiece);
        }
        else
        {
            if (View.rarityCommon.isOn) rarities.Add(Rarity.Common);
            if (View.rarityUncommon.isOn) rarities.Add(Rarity.Uncommon);
            if (View.rarityRare.isOn) rarities.Add(Rarity.Rare);
            if (View.rarityMythic.isOn) rarities.Add(Rarity.Mythic);
            if (View.rarityMasterpiece.isOn) rarities.Add(Rarity.Masterpiece);
        }

		ccFilter.Rarities = rarities;

		var types = new List<CardType>();
        if (AllTypesOff())
        {
            types.Add(CardType.Creature);
            types.Add(CardType.Spell);
            types.Add(CardType.Support);
        }
        else
        {
            if (View.typeCreature.isOn) types.Add(CardType.Creature);
            if (View.typeSpell.isOn) types.Add(CardType.Spell);
            if (View.typeSupport.isOn) types.Add(CardType.Support);
        }

		ccFilter.CardTypes = types;

		var sets = new List<SeriesType>();
        // When no visible set is on, every series not listed in InactiveSeries is sent, whether or
        // not ApplyEligibilityFilter hid its toggle.
        if (AllSetsOff())
        {
            if (!InactiveSeries.Contains(SeriesType.Origins)) sets.Add(SeriesType.Origins);
            if (!InactiveSeries.Contains(SeriesType.BFZ)) sets.Add(SeriesType.BFZ);
            if (!InactiveSeries.Contains(SeriesType.Gatewatch)) sets.Add(SeriesType.Gatewatch);
            if (!InactiveSeries.Contains(SeriesType.SOI)) sets.Add(SeriesType.SOI);
            if (!InactiveSeries.Contains(SeriesType.EMN)) sets.Add(SeriesType.EMN);
            if (!InactiveSeries.Contains(SeriesType.KLD)) sets.Add(SeriesType.KLD);
            if (!InactiveSeries.Contains(SeriesType.AER)) sets.Add(SeriesType.AER);
            if (!InactiveSeries.Contains(SeriesType.AKH)) sets.Add(SeriesType.AKH);
            if (!InactiveSeries.Contains(SeriesType.HOU)) sets.Add(SeriesType.HOU);
            if (!InactiveSeries.Contains(SeriesType.XLN)) sets.Add(SeriesType.XLN);
            if (!InactiveSeries.Contains(SeriesType.RIX)) sets.Add(SeriesType.RIX);
            if (!InactiveSeries.Contains(SeriesType.DOM)) sets.Add(SeriesType.DOM);
            if (!InactiveSeries.Contains(SeriesType.M19)) sets.Add(SeriesType.M19);
            if (!InactiveSeries.Contains(SeriesType.DuelDecks_NissaVsEldrazi)) sets.Add(SeriesType.DuelDecks_NissaVsEldrazi);
            if (!InactiveSeries.Contains(SeriesType.GRN)) sets.Add(SeriesType.GRN);
            if (!InactiveSeries.Contains(SeriesType.Holidays)) sets.Add(SeriesType.Holidays);
            if (!InactiveSeries.Contains(SeriesType.RNA)) sets.Add(SeriesType.RNA);
            if (!InactiveSeries.Contains(SeriesType.WAR)) sets.Add(SeriesType.WAR);

        }
        else
        {
            if (View.setOrigins.isOn && !InactiveSeries.Contains(SeriesType.Origins)) sets.Add(SeriesType.Origins);
            if (View.setBFZ.isOn && !InactiveSeries.Contains(SeriesType.BFZ)) sets.Add(SeriesType.BFZ);
            if (View.setGatewatch.isOn && !InactiveSeries.Contains(SeriesType.Gatewatch)) sets.Add(SeriesType.Gatewatch);
            if (View.setSOI.isOn && !InactiveSeries.Contains(SeriesType.SOI)) sets.Add(SeriesType.SOI);
            if (View.setEMN.isOn && !InactiveSeries.Contains(SeriesType.EMN)) sets.Add(SeriesType.EMN);
            if (View.setKLD.isOn && !InactiveSeries.Contains(SeriesType.KLD)) sets.Add(SeriesType.KLD);
            if (View.setAER.isOn && !InactiveSeries.Contains(SeriesType.AER)) sets.Add(SeriesType.AER);
            if (View.setAKH.isOn && !InactiveSeries.Contains(SeriesType.AKH)) sets.Add(SeriesType.AKH);
            if (View.setHOU.isOn && !InactiveSeries.Contains(SeriesType.HOU)) sets.Add(SeriesType.HOU);
            if (View.setXLN.isOn && !InactiveSeries.Contains(SeriesType.XLN)) sets.Add(SeriesType.XLN);
            if (View.setRIX.isOn && !InactiveSeries.Contains(SeriesType.RIX)) sets.Add(SeriesType.RIX);
            if (View.setDOM.isOn && !InactiveSeries.Contains(SeriesType.DOM)) sets.Add(SeriesType.DOM);
            if (View.setM19.isOn && !InactiveSeries.Contains(SeriesType.M19)) sets.Add(SeriesType.M19);
            if (View.setDuelDecks_NissaVsEldrazi.isOn && !InactiveSeries.Contains(SeriesType.DuelDecks_NissaVsEldrazi)) sets.Add(SeriesType.DuelDecks_NissaVsEldrazi);
            if (View.setGRN.isOn && !InactiveSeries.Contains(SeriesType.GRN)) sets.Add(SeriesType.GRN);
            if (View.setHolidays.isOn && !InactiveSeries.Contains(SeriesType.Holidays)) sets.Add(SeriesType.Holidays);
            if (View.setRNA.isOn && !InactiveSeries.Contains(SeriesType.RNA)) sets.Add(SeriesType.RNA);
            if (View.setWAR.isOn && !InactiveSeries.Contains(SeriesType.WAR)) sets.Add(SeriesType.WAR);
        }

		ccFilter.Series = sets;

        // The two mastery flags are independent, so both can be true at once. Each counts only
        // while its toggle is on and active.
        ccFilter.IsMastered = View.isMastered.isOn && View.isMastered.IsActive();
        ccFilter.IsNotMastered = View.isNotMastered.isOn && View.isNotMastered.IsActive();

		// The raw, untrimmed search text goes into the filter. SynchronousSearch reads the field
		// directly and does not use this value.
		ccFilter.Search = View.SearchInputField.text;

		return ccFilter;
	}

	/// <summary>
	/// Sorts the list in place according to _currentSorting. AZ and ZA compare localized titles.
	/// The CMC orders break ties on the unlocalized Title: ascending CMC puts tied titles Z to A,
	/// and descending CMC puts them A to Z. For example, CmcAsc over Bolt(2), Axe(2), Cat(1) gives
	/// Cat, Bolt, Axe. List.Sort is not stable, so only these keys fix the order.
	/// </summary>
	public void ApplySorting(List<CollectionCard> stacks)
	{
		switch (_currentSorting)
		{
			case DeckSortingType.AZ:
				stacks.Sort(delegate(CollectionCard x, CollectionCard y)
				{
					var cardX = x.Data;
					var cardY = y.Data;
					return cardX.GetTitleLocalized().CompareTo(cardY.GetTitleLocalized());
				});
				break;
			case DeckSortingType.ZA:
				stacks.Sort(delegate (CollectionCard x, CollectionCard y)
				{
					var cardX = x.Data;
					var cardY = y.Data;
					return cardY.GetTitleLocalized().CompareTo(cardX.GetTitleLocalized());
				});
				break;
			case DeckSortingType.CmcAsc:
				stacks.Sort(delegate (CollectionCard x, CollectionCard y)
				{
					var cardxManaData = x.ManaData;
					var cardyManaData = y.ManaData;

					var cardxCMC = cardxManaData.GetCMC();
					var cardyCMC= cardyManaData.GetCMC();
					if (cardxCMC.CompareTo(cardyCMC) == 0)
					{
						return y.Data.Title.CompareTo(x.Data.Title);
					}
					return cardxCMC.CompareTo(cardyCMC);
				});
				break;
			case DeckSortingType.CmcDesc:
				stacks.Sort(delegate (CollectionCard x, CollectionCard y)
				{
					var cardxManaData = x.ManaData;
					var cardyManaData = y.ManaData;

					var cardxCMC = cardxManaData.GetCMC();
					var cardyCMC = cardyManaData.GetCMC();
					if (cardyCMC.CompareTo(cardxCMC) == 0)
					{
						return x.Data.Title.CompareTo(y.Data.Title);
					}
					return cardyCMC.CompareTo(cardxCMC);
				});
				break;

		}
	}

    /// <summary>
    /// Turning the toggle off raises its onValueChanged, which runs OnToggleFilters(false) and the
    /// hide animation.
    /// </summary>
    public void HideFilter()
    {
		if (View.ShowFiltersToggle.isOn)
		{
			View.ShowFiltersToggle.isOn = false;
		}
    }

	/// <summary>
	/// Calls with false return early, so only the toggle turning on updates the order. The CMC
	/// checks are separate ifs that run after the A-Z/Z-A pair, so if several ordering toggles were
	/// on, CmcDesc would win over CmcAsc, and either would win over AZ/ZA.
	/// </summary>
	void OnSortingChange(bool value)
	{
		if (!value)
		{
			return;
		}
		IsChanged = true;

		if (View.orderAZ.isOn)
		{
			_currentSorting = DeckSortingType.AZ;
		}
		else if (View.orderZA.isOn)
		{
			_currentSorting = DeckSortingType.ZA;
		}
		if (View.orderCmcAsc.isOn)
		{
			_currentSorting = DeckSortingType.CmcAsc;
		}
		if (View.orderCmcDesc.isOn)
		{
			_currentSorting = DeckSortingType.CmcDesc;
		}

		View.DoneButton.gameObject.SetActive(true);
		View.CancelButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Setting isOn to true raises ClearFilters' onValueChanged, which reaches
	/// OnQuickClearFilters(true).
	/// </summary>
	void OnClearFiltersBtn()
	{
		View.ClearFilters.isOn = true;
	}

    /// <summary>
    /// OnFilterChanged is raised whatever isOn is. During a clear, OnClearFilters turns
    /// ClearFilters back off, which re-enters here with false. The nested call does nothing but
    /// raise OnFilterChanged, so one clear raises it twice.
    /// </summary>
    public void OnQuickClearFilters(bool isOn)
    {
		OnClearFilters(isOn);
        OnFilterChanged.Invoke();
    }

	/// <summary>
	/// Acts only when isOn is true. Each reset of a toggle that was on fires OnValueChange, and
	/// clearing non-empty search text fires OnInputFieldValueChange; both set IsChanged. So if
	/// nothing was selected and IsChanged was false, the final step shows Cancel instead of Done.
	/// </summary>
	public void OnClearFilters(bool isOn)
	{
		if (isOn)
		{
			View.manaColorless.isOn = false;
			View.manaGreen.isOn = false;
			View.manaRed.isOn = false;
			View.manaBlack.isOn = false;
			View.manaBlue.isOn = false;
			View.manaWhite.isOn = false;

			View.rarityCommon.isOn = false;
			View.rarityUncommon.isOn = false;
			View.rarityRare.isOn = false;
			View.rarityMythic.isOn = false;
			View.rarityMasterpiece.isOn = false;

			View.typeCreature.isOn = false;
			View.typeSpell.isOn = false;
			View.typeSupport.isOn = false;

			View.setOrigins.isOn = false;
			View.setBFZ.isOn = false;
			View.setGatewatch.isOn = false;
			View.setSOI.isOn = false;
			View.setEMN.isOn = false;
			View.setKLD.isOn = false;
			View.setAER.isOn = false;
			View.setAKH.isOn = false;
			View.setHOU.isOn = false;
			View.setXLN.isOn = false;
			View.setRIX.isOn = false;
			View.setDOM.isOn = false;
			View.setM19.isOn = false;
			View.setDuelDecks_NissaVsEldrazi.isOn = false;
			View.setGRN.isOn = false;
			View.setHolidays.isOn = false;
			View.setRNA.isOn = false;
			View.setWAR.isOn = false;

			View.isMastered.isOn = false;
			View.isNotMastered.isOn = false;

			View.SearchInputField.text = string.Empty;

			View.ClearFilters.isOn = false;
			View.ClearFilters.gameObject.SetActive(false);
			View.ClearFiltersButton.gameObject.SetActive(false);
			View.DoneButton.gameObject.SetActive(IsChanged);
			View.CancelButton.gameObject.SetActive(!IsChanged);
		}
	}

	/// <summary>
	/// Marks the panel changed and hides the clear controls only when every category, both mastery
	/// toggles and the search text are empty. Done is always shown and Cancel hidden afterwards.
	/// </summary>
	void OnValueChange(bool value)
	{
		IsChanged = true;
		if (AllManaOff() && AllRaritiesOff() && AllTypesOff() && AllSetsOff() && !View.isMastered.isOn && !View.isNotMastered.isOn && View.SearchInputField.text == string.Empty)
		{
			View.ClearFilters.gameObject.SetActive(false);
			View.ClearFiltersButton.gameObject.SetActive(false);
		}
		else
		{
			View.ClearFilters.gameObject.SetActive(true);
			View.ClearFiltersButton.gameObject.SetActive(true);
		}

		View.DoneButton.gameObject.SetActive(true);
		View.CancelButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Non-empty text always shows the clear controls. Empty text hides them only when mana,
	/// rarity, type and set are all off; the mastery toggles are not checked here. If some of those
	/// filters are still on, the clear controls keep their current state.
	/// </summary>
	void OnInputFieldValueChange(string searchText)
	{
		IsChanged = true;
		if (searchText != string.Empty)
		{
			View.ClearFilters.gameObject.SetActive(true);
			View.ClearFiltersButton.gameObject.SetActive(true);
		}
		else
		{
			if (AllManaOff() && AllRaritiesOff() && AllTypesOff() && AllSetsOff())
			{
				View.ClearFilters.gameObject.SetActive(false);
				View.ClearFiltersButton.gameObject.SetActive(false);
			}
		}

		View.DoneButton.gameObject.SetActive(true);
		View.CancelButton.gameObject.SetActive(false);
	}

    /// <summary>
    /// Raises OnFilterChanged before closing. Switching ShowFiltersToggle off then runs
    /// OnToggleFilters(false) if the panel was open.
    /// </summary>
    public void OnCloseFilters()
	{
        OnFilterChanged.Invoke();
		View.ShowFiltersToggle.isOn = false;
	}

	/// <summary>
	/// An overload for string events: null or empty text does nothing, and any other text closes
	/// the panel the same way as the buttons.
	/// </summary>
	public void OnCloseFilters(string sText)
	{
		if (!string.IsNullOrEmpty(sText))
		{
			OnCloseFilters();
		}
	}

	/// <summary>
	/// In deck mode (toggle on), the collection toggle and the filter button's parent are hidden,
	/// and an open panel is closed through the show-filters toggle.
	/// </summary>
	void OnDeckToggled(bool toggle)
	{
		View.CollectionToggle.gameObject.SetActive(!toggle);
		View.ShowFiltersToggle.transform.parent.gameObject.SetActive(!toggle);
		if (toggle && IsOpened)
		{
			View.ShowFiltersToggle.isOn = false;
		}
	}

	/// <summary>
	/// Tints the toggle graphic to mark the open state and starts the matching tween coroutine. The
	/// coroutines themselves serialize playback through IsTweening.
	/// </summary>
	void OnToggleFilters(bool show)
	{
		if (show)
		{
			View.ShowFiltersToggle.targetGraphic.color = View.SelectedColor;
			StartCoroutine(ShowAndWait(View.ShowFiltersTween));
		}
		else
		{
			View.ShowFiltersToggle.targetGraphic.color = Color.white;
			StartCoroutine(HideFilters(View.ShowFiltersTween));
		}
	}

	/// <summary>
	/// Waits one frame at a time until no tween is running, then claims IsTweening with no yield in
	/// between, so two coroutines cannot both pass the wait. IsOpened is set before playback, and
	/// the toggle cannot be clicked while the tween plays.
	/// </summary>
	IEnumerator ShowAndWait(TweenGroup tween)
	{
		while (IsTweening)
		{
			yield return null;
		}

		IsOpened = true;
		IsTweening = true;

		View.ShowFiltersToggle.interactable = false;
		yield return StartCoroutine(tween.PlayAndWait());
		View.ShowFiltersToggle.interactable = true;
		IsTweening = false;
	}

	/// <summary>
	/// Plays the same tween reversed and reverses it again afterwards, so the next show plays
	/// forward. IsChanged and IsOpened are reset only once the animation finishes.
	/// </summary>
	IEnumerator HideFilters(TweenGroup tween)
	{
		while (IsTweening)
		{
			yield return null;
		}

		IsTweening = true;
		View.ShowFiltersToggle.interactable = false;
		tween.ReverseAll();
		yield return StartCoroutine(tween.PlayAndWait());
		tween.ReverseAll();
		View.ShowFiltersToggle.interactable = true;
		IsTweening = false;

		IsChanged = false;
		IsOpened = false;
		View.DoneButton.gameObject.SetActive(true);
	}

    /// <summary>
    /// Empty search text returns a new list holding the same cards, so the caller can change it
    /// without touching the input. Otherwise the search runs on the calling thread with a fresh
    /// handle that nothing aborts, so it covers every card before returning.
    /// </summary>
    public List<CollectionCard> SynchronousSearch(List<CollectionCard> searchableCards)
    {
        if (string.IsNullOrEmpty(View.SearchInputField.text))
        {
            return new List<CollectionCard>(searchableCards);
        }

		var hdl = new ThreadedSearchHandle<CollectionCard>();
        ThreadedSearch(View.SearchInputField.text, searchableCards, hdl);
        return hdl.Results;
    }

	/// <summary>
	/// Lowercases the query and splits it on single spaces. Repeated spaces produce empty terms,
	/// and string.Contains of an empty string is true, so "fly  dragon" behaves like "fly dragon".
	/// The two localization dictionaries live only for this call and are shared across all its
	/// cards.
	/// </summary>
	void ThreadedSearch(string searchTerm, List<CollectionCard> searchableCards, ThreadedSearchHandle<CollectionCard> searchHandle)
	{
		var localizedEvergreens = new Dictionary<EvergreenType, string>();
		var localizedSubtypes = new Dictionary<CardSubType, string>();

		searchTerm = searchTerm.ToLower();
		searchHandle.Results = new List<CollectionCard>();

		// Split already removes the spaces, so Trim only strips other whitespace such as tabs.
		var terms = searchTerm.Split(' ');
		for (int i = 0, n = terms.Length; i < n; i++)
		{
			terms[i] = terms[i].Trim();
		}


		// The abort flag is checked before each card. On abort, the cards already matched stay in
		// Results, and IsDone is still set at the end.
		for (int i = 0, n = searchableCards.Count; i < n; i++)
		{
			if (searchHandle.Aborted)
			{
				break;
			}

			var card = searchableCards[i].Data;
			

			// Fast compare
			var title = card.GetTitleLocalized().ToLower();
			// The localized title is checked first because it needs no database lookup and no
			// string building.
			var doesContainTerms = ContainsTerms(title, terms);
			//Check the other side of transformed cards
		    if (!doesContainTerms)
		    {
		        // A card with a TransformId gets a second chance: its other side is loaded from
		        // the card database and that side's localized title is tested.
		        if (!string.IsNullOrEmpty(card.TransformId))
		        {
		            var cCard =
		                new CollectionCard(
		                    ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(card.TransformId));
		            title = cCard.Data.GetTitleLocalized().ToLower();
		            doesContainTerms = ContainsTerms(title, terms);
		        }
		    }

			if (!doesContainTerms)
			{
				string stringContent;
				// The content string is built once per StaticId and then reused from the cache. It
				// holds no title, and all terms must appear in one string, so a query with one
				// word from the title and another from the rules text does not match.
				if (!_cardSearchCache.TryGetValue(searchableCards[i].StaticId, out stringContent))
				{
					stringContent = GetStringContent(searchableCards[i], ref localizedEvergreens, ref localizedSubtypes);
					_cardSearchCache.Add(searchableCards[i].StaticId, stringContent);
				}

				doesContainTerms = ContainsTerms(stringContent, terms);
			}

			if (doesContainTerms)
			{
				// Results is locked before adding, in case another thread reads the handle while
				// the search is running.
				lock (searchHandle.Results)
				{
					searchHandle.Results.Add(searchableCards[i]);
				}
			}
		}

		searchHandle.IsDone = true;
	}

    /// <summary>
    /// Builds one lowercase string for a card. It starts with the other side's content when a
    /// TransformId exists, then adds subtypes, evergreen keywords and the localized description,
    /// each followed by a space. The recursive call passes skipTransform true, so a card and its
    /// other side cannot recurse into each other.
    /// </summary>
    private static string GetStringContent(CollectionCard card,
        ref Dictionary<EvergreenType, string> localizedEvergreens,
        ref Dictionary<CardSubType, string> localizedSubtypes, bool skipTransform = false)
	{
		var cardData = card.Data;
		var stringRep = string.Empty;

        //Get the transform card version if it exists
        if (!string.IsNullOrEmpty(card.Data.TransformId) && !skipTransform)
        {
            var cCard =
                new CollectionCard(
                    ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(card.Data.TransformId));
            stringRep = GetStringContent(cCard, ref localizedEvergreens, ref localizedSubtypes, true);
        }

		//Keywords
		for (int i = 0, n = cardData.SubTypes.Count; i < n; i++)
		{
			string subtypeStr;
			if (!localizedSubtypes.TryGetValue(cardData.SubTypes[i], out subtypeStr))
			{
				// The localization key is "Subtypes_" followed by the enum value's name. The
				// result is stored, so each subtype is looked up only once per search.
				subtypeStr = Localization.GetString("Subtypes_" + cardData.SubTypes[i]);
				localizedSubtypes.Add(cardData.SubTypes[i], subtypeStr);
			}
			stringRep += subtypeStr + " ";
		}

		//Evergreens
		for (int i = 0, n = card.EvergreenData.Types.Count; i < n; i++)
		{
			string localizedKeyword;
			if (!localizedEvergreens.TryGetValue(card.EvergreenData.Types[i], out localizedKeyword))
			{
				// For an evergreen value X, the key is CardAbilities_X_Title.
				var baseKey = "CardAbilities" + "_" + card.EvergreenData.Types[i] + "_" + "Title";
				localizedKeyword = Localization.GetString(baseKey);
				// When localization returns the key unchanged, the translation is treated as
				// missing and an empty string is used, so raw keys never become searchable.
				if (baseKey == localizedKeyword)
				{
					localizedKeyword = string.Empty;
				}
				localizedEvergreens.Add(card.EvergreenData.Types[i], localizedKeyword);
			}
			stringRep += localizedKeyword + " ";
		}

		stringRep += cardData.GetDescriptionLocalized() + " ";
		return stringRep.ToLower();
	}

	/// <summary>
	/// Every term must occur somewhere in baseString, in any order, and the check stops at the
	/// first missing term. string.Contains is ordinal and case-sensitive, which is why both sides
	/// are lowercased beforehand. For example, "flying dragon" matches ["drag","fly"] but not
	/// ["drag","trample"].
	/// </summary>
	static bool ContainsTerms(string baseString, string[] terms)
	{
		for (var i = 0; i < terms.Length; i++)
		{
			if (!baseString.Contains(terms[i]))
			{
				return false;
			}
		}
		return true;
	}
}
