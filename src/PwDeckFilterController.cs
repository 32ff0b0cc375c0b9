/*
 * Runs a deck filter panel. It resets and wires the panel's toggles, buttons and search field,
 * turns their state into a PwDeckFilter, and sorts planeswalker or deck lists in the chosen order.
 * Initialize must run first, because it fills _setToggles and attaches every listener. Filter
 * toggles go to OnValueChange and order toggles go to OnSortingChange; both keep the clear-filter
 * controls and the Done and Cancel buttons in step. The sort choice lives in _currentSorting,
 * while IsChanged, IsTweening and IsOpened are base-class state shared by the change handlers and
 * the show and hide coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Tween;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.UI;

public class PwDeckFilterController : BaseFilterController<UGUIPwDeckFilterView>
{
    /// <summary>
    /// Holds the enum's default value until an order toggle turns on, because Initialize switches
    /// orderAZ on before OnSortingChange is attached.
    /// </summary>
    private PwDeckSortingType _currentSorting;
    /// <summary>
    /// Set toggles in a fixed order, built in Initialize and walked by AllSetsOff. A new set toggle
    /// must go here as well as into the per-set blocks of Initialize, GetCurrentFilter and
    /// OnClearFilters.
    /// </summary>
    private List<Toggle> _setToggles;

    public override void Initialize(UGUIPwDeckFilterView view)
    {
        // Every isOn reset below runs before the AddListener calls, so the resets raise no filter
        // or sorting handler. Moving the listener block above them would fire OnValueChange and
        // OnSortingChange during setup and set IsChanged.
        base.Initialize(view);

        View.manaGreen.isOn = false;
        View.manaRed.isOn = false;
        View.manaBlack.isOn = false;
        View.manaBlue.isOn = false;
        View.manaWhite.isOn = false;
        View.manaColorless.isOn = false;

        View.setOrigins.isOn = false;
        // A set toggle whose series is in InactiveSeries is hidden but still goes into
        // _setToggles.
        View.setOrigins.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.Origins));
        View.setBFZ.isOn = false;
        View.setBFZ.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.BFZ));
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

        _setToggles = new List<Toggle>
        {
            View.setOrigins,
            View.setBFZ,
            View.setSOI,
            View.setEMN,
            View.setKLD,
            View.setAER,
            View.setAKH,
            View.setHOU,
            View.setXLN,
            View.setRIX,
            View.setDOM,
            View.setM19,
            View.setDuelDecks_NissaVsEldrazi,
            View.setGRN,
            View.setHolidays,
            View.setRNA,
            View.setWAR
        };

        View.isTheme.isOn = false;
        View.isCustom.isOn = false;
        View.isComplete.isOn = false;
        View.isIncomplete.isOn = false;

        // Marks A-Z as the visible starting order; _currentSorting is not updated by this
        // assignment.
        View.orderAZ.isOn = true;
        View.orderZA.isOn = false;
        View.orderCompleted.isOn = false;
        View.orderStore.isOn = false;

        // The clear-filter toggle and button start hidden, since no filter is on yet.
        View.ShowFiltersToggle.transform.parent.gameObject.SetActive(true);
        View.ClearFilters.gameObject.SetActive(false);
        View.ClearFiltersButton.gameObject.SetActive(false);

        // Done starts visible and Cancel hidden, the same pair state that every change handler
        // sets.
        View.DoneButton.gameObject.SetActive(true);
        View.CancelButton.gameObject.SetActive(false);

        View.manaGreen.onValueChanged.AddListener(OnValueChange);
        View.manaRed.onValueChanged.AddListener(OnValueChange);
        View.manaBlack.onValueChanged.AddListener(OnValueChange);
        View.manaBlue.onValueChanged.AddListener(OnValueChange);
        View.manaWhite.onValueChanged.AddListener(OnValueChange);
        View.manaColorless.onValueChanged.AddListener(OnValueChange);

        View.setOrigins.onValueChanged.AddListener(OnValueChange);
        View.setBFZ.onValueChanged.AddListener(OnValueChange);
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

        View.isTheme.onValueChanged.AddListener(OnValueChange);
        View.isCustom.onValueChanged.AddListener(OnValueChange);
        View.isComplete.onValueChanged.AddListener(OnValueChange);
        View.isIncomplete.onValueChanged.AddListener(OnValueChange);

        View.orderAZ.onValueChanged.AddListener(OnSortingChange);
        View.orderZA.onValueChanged.AddListener(OnSortingChange);
        View.orderCompleted.onValueChanged.AddListener(OnSortingChange);
        View.orderStore.onValueChanged.AddListener(OnSortingChange);

        View.ShowFiltersToggle.onValueChanged.AddListener(OnToggleFilters);

        // Done and Cancel close the panel identically, through the parameterless OnCloseFilters
        // overload.
        View.DoneButton.onClick.AddListener(OnCloseFilters);
        View.CancelButton.onClick.AddListener(OnCloseFilters);

        View.SearchInputField.onValueChanged.AddListener(OnInputFieldValueChange);

        // ClearFilters is a toggle: turning it on, directly or through ClearFiltersButton, clears
        // every filter and then raises OnFilterChanged.
        View.ClearFilters.onValueChanged.AddListener(OnQuickClearFilters);
        View.ClearFiltersButton.onClick.AddListener(OnClearFiltersBtn);

        // Caches only the view's direct children and its LayoutElement in base-class fields;
        // deeper descendants are not collected.
        ChildrenTransforms = new List<RectTransform>();
        for (int i = 0; i < View.gameObject.transform.childCount; i++)
        {
            ChildrenTransforms.Add(View.gameObject.transform.GetChild(i) as RectTransform);
        }
        LayoutElement = View.gameObject.GetComponent<LayoutElement>();

        View.CollectionToggle.onValueChanged.AddListener(OnCollectionToggle);
    }

    /// <summary>
    /// Detaches exactly the listeners Initialize attached, so it depends on View having been set
    /// there.
    /// </summary>
    private void OnDestroy()
    {
        View.manaGreen.onValueChanged.RemoveListener(OnValueChange);
        View.manaRed.onValueChanged.RemoveListener(OnValueChange);
        View.manaBlack.onValueChanged.RemoveListener(OnValueChange);
        View.manaBlue.onValueChanged.RemoveListener(OnValueChange);
        View.manaWhite.onValueChanged.RemoveListener(OnValueChange);
        View.manaColorless.onValueChanged.RemoveListener(OnValueChange);

        View.setOrigins.onValueChanged.RemoveListener(OnValueChange);
        View.setBFZ.onValueChanged.RemoveListener(OnValueChange);
        View.setSOI.onValueChanged.RemoveListener(OnValueChange);
        View.setEMN.onValueChanged.RemoveListener(OnValueChange);
        View.setKLD.onValueChanged.RemoveListener(OnValueChange);
        View.setAER.onValueChanged.RemoveListener(OnValueChange);
        View.setAKH.onValueChanged.RemoveListener(OnValueChange);
        View.setHOU.onValueChanged.RemoveListener(OnValueChange);
        View.setXLN.onValueChanged.RemoveListener(OnValueChange);
        View.setRIX.onValueChanged.RemoveListener(OnValueChange);
        View.setDOM.onValueChanged.RemoveListener(OnValueChange);
        View.setM19.onValueChanged.RemoveListener(OnValueChange);
        View.setDuelDecks_NissaVsEldrazi.onValueChanged.RemoveListener(OnValueChange);
        View.setGRN.onValueChanged.RemoveListener(OnValueChange);
        View.setHolidays.onValueChanged.RemoveListener(OnValueChange);
        View.setRNA.onValueChanged.RemoveListener(OnValueChange);
        View.setWAR.onValueChanged.RemoveListener(OnValueChange);

        View.isTheme.onValueChanged.RemoveListener(OnValueChange);
        View.isCustom.onValueChanged.RemoveListener(OnValueChange);
        View.isComplete.onValueChanged.RemoveListener(OnValueChange);
        View.isIncomplete.onValueChanged.RemoveListener(OnValueChange);

        View.orderAZ.onValueChanged.RemoveListener(OnSortingChange);
        View.orderZA.onValueChanged.RemoveListener(OnSortingChange);
        View.orderCompleted.onValueChanged.RemoveListener(OnSortingChange);
        View.orderStore.onValueChanged.RemoveListener(OnSortingChange);

        View.ShowFiltersToggle.onValueChanged.RemoveListener(OnToggleFilters);

        View.DoneButton.onClick.RemoveListener(OnCloseFilters);
        View.CancelButton.onClick.RemoveListener(OnCloseFilters);

        View.SearchInputField.onValueChanged.RemoveListener(OnInputFieldValueChange);

        View.ClearFilters.onValueChanged.RemoveListener(OnQuickClearFilters);
        View.ClearFiltersButton.onClick.RemoveListener(OnClearFiltersBtn);
        View.CollectionToggle.onValueChanged.RemoveListener(OnCollectionToggle);
    }

    /// <summary>
    /// A collection toggle change is applied at once through OnFilterChanged, without touching
    /// IsChanged or the Done and Cancel buttons.
    /// </summary>
    private void OnCollectionToggle(bool newVal)
    {
        OnFilterChanged.Invoke();
    }

    /// <summary>
    /// Sorts the list in place. Owned planeswalkers come before unowned ones in the A-Z, Z-A and
    /// Completed orders, and within each store group in Store order.
    /// </summary>
    public void ApplySorting(ref List<Planeswalker> planeswalkers)
    {
        switch (_currentSorting)
        {
            case PwDeckSortingType.AZ:
                // Example: an owned "B" against an unowned "A" returns -1, so "B" sorts first
                // whatever the names. Two owned ones compare by LocalizedName with
                // String.Compare's culture-sensitive, case-sensitive default.
                planeswalkers.Sort((l, r) => l.Owned == r.Owned ? String.Compare(l.LocalizedName, r.LocalizedName) : l.Owned ? -1 : 1);
                break;
            case PwDeckSortingType.ZA:
                // Only the name comparison is negated, so owned planeswalkers still come first;
                // just the names run Z to A.
                planeswalkers.Sort((l, r) => l.Owned == r.Owned ? -String.Compare(l.LocalizedName, r.LocalizedName) : l.Owned ? -1 : 1);
                break;
            case PwDeckSortingType.Completed:
                planeswalkers.Sort((l, r) =>
                {
                    if (l.Owned == r.Owned)
                    {
                        // Completed decks are counted over both ThemeDecks and CustomDecks, and
                        // these counts are recomputed on every comparison.
                        int completedCountL = l.ThemeDecks.Count(t => t.IsCompleted) + l.CustomDecks.Count(c => c.IsCompleted);
                        int completedCountR = r.ThemeDecks.Count(t => t.IsCompleted) + r.CustomDecks.Count(c => c.IsCompleted);
                        // completedCountR - completedCountL puts higher counts first. For example,
                        // 5 against 2 returns -3, so the planeswalker with 5 sorts ahead; equal
                        // counts fall back to A-Z name order.
                        return completedCountL == completedCountR ? String.Compare(l.LocalizedName, r.LocalizedName) : completedCountR - completedCountL;
                    }
                    return l.Owned ? -1 : 1;
                });
                break;
            case PwDeckSortingType.Store:
                // Store-available planeswalkers come first, then owned before unowned, then by
                // name.
                planeswalkers.Sort((l, r) => l.IsAvailableInStore == r.IsAvailableInStore ? (l.Owned == r.Owned ? String.Compare(l.LocalizedName, r.LocalizedName) : l.Owned ? -1 : 1) : (l.IsAvailableInStore ? -1 : 1));
                break;
        }
    }

    /// <summary>
    /// Deck names compare case-insensitively in the current culture, unlike the planeswalker
    /// overload.
    /// </summary>
    public void ApplySorting(List<Deck> decks)
    {
        switch(_currentSorting)
        {
            case PwDeckSortingType.AZ:
                decks.Sort((l, r) => String.Compare(l.LocalizedName, r.LocalizedName, StringComparison.CurrentCultureIgnoreCase));
                break;
            case PwDeckSortingType.ZA:
                decks.Sort((l, r) => -String.Compare(l.LocalizedName, r.LocalizedName, StringComparison.CurrentCultureIgnoreCase));
                break;
            case PwDeckSortingType.Completed:
                // In this overload Completed ranks by card count, largest first. For example, 40
                // cards against 60 returns 20, putting the 60-card deck ahead. Equal counts return
                // 0, and List.Sort is not stable, so such decks keep no set relative order.
                decks.Sort((l, r) => r.Cards.Count - l.Cards.Count);
                break;
            case PwDeckSortingType.Store:
                decks.Sort((l, r) =>
                {
                    // Both planeswalkers are looked up because store availability and ownership
                    // belong to the planeswalker, not the deck.
                    Planeswalker lPlaneswalker = l.GetPlaneswalker();
                    Planeswalker rPlaneswalker = r.GetPlaneswalker();
                    bool lStore = lPlaneswalker.IsAvailableInStore;
                    bool rStore = rPlaneswalker.IsAvailableInStore;
                    return lStore == rStore ? (lPlaneswalker.Owned == rPlaneswalker.Owned ? String.Compare(l.LocalizedName, r.LocalizedName, StringComparison.CurrentCultureIgnoreCase) : lPlaneswalker.Owned ? -1 : 1) : (lStore ? -1 : 1);
                });
                break;
        }
    }

    /// <summary>
    /// Builds a fresh PwDeckFilter from the view on each call; later UI changes need another call.
    /// </summary>
    public PwDeckFilter GetCurrentFilter()
    {
        var filter = new PwDeckFilter();

        // If no visible color toggle is on, every color whose toggle is shown counts as 1 and
        // hidden ones as 0. Otherwise a color counts only when its toggle is both on and shown.
        // Example: Red shown and on, Green on but hidden gives Red 1 and Green 0.
        if (AllManaOff())
        {
            // All color are OFF, select all colors
            filter.Colors.Green = View.manaGreen.gameObject.activeSelf ? 1 : 0;
            filter.Colors.Red = View.manaRed.gameObject.activeSelf ? 1 : 0;
            filter.Colors.Black = View.manaBlack.gameObject.activeSelf ? 1 : 0;
            filter.Colors.Blue = View.manaBlue.gameObject.activeSelf ? 1 : 0;
            filter.Colors.White = View.manaWhite.gameObject.activeSelf ? 1 : 0;
            filter.Colors.Colorless = View.manaColorless.gameObject.activeSelf ? 1 : 0;
        }
        else
        {
            // Filter
            filter.Colors.Green = View.manaGreen.isOn && View.manaGreen.gameObject.activeSelf ? 1 : 0;
            filter.Colors.Red = View.manaRed.isOn && View.manaRed.gameObject.activeSelf ? 1 : 0;
            filter.Colors.Black = View.manaBlack.isOn && View.manaBlack.gameObject.activeSelf ? 1 : 0;
            filter.Colors.Blue = View.manaBlue.isOn && View.manaBlue.gameObject.activeSelf ? 1 : 0;
            filter.Colors.White = View.manaWhite.isOn && View.manaWhite.gameObject.activeSelf ? 1 : 0;
            filter.Colors.Colorless = View.manaColorless.isOn && View.manaColorless.gameObject.activeSelf ? 1 : 0;
        }

        // If no set toggle is on, every series not in InactiveSeries is taken. That includes
        // Gatewatch, which has no toggle here, and Development when
        // ApplicationContextProxy.Nicol.Bolas is true. Otherwise only series whose toggle is on
        // are taken. Example: only setKLD on gives a list holding just KLD.
        List<SeriesType> series = new List<SeriesType>();
        if (AllSetsOff())
        {
            if (!InactiveSeries.Contains(SeriesType.Origins))
            {
                series.Add(SeriesType.Origins);
            }
            if (!InactiveSeries.Contains(SeriesType.BFZ))
            {
                series.Add(SeriesType.BFZ);
            }
            if (!InactiveSeries.Contains(SeriesType.Gatewatch))
            {
                series.Add(SeriesType.Gatewatch);
            }
            if (!InactiveSeries.Contains(SeriesType.SOI))
            {
                series.Add(SeriesType.SOI);
            }

            if (!InactiveSeries.Contains(SeriesType.EMN))
            {
                series.Add(SeriesType.EMN);
            }  
            if (!InactiveSeries.Contains(SeriesType.KLD))
            {
                series.Add(SeriesType.KLD);
            }  
            if (!InactiveSeries.Contains(SeriesType.AER))
            {
                series.Add(SeriesType.AER);
            }
            if (!InactiveSeries.Contains(SeriesType.AKH))
            {
                series.Add(SeriesType.AKH);
            } 
            if (!InactiveSeries.Contains(SeriesType.HOU))
            {
                series.Add(SeriesType.HOU);
            }
            if (!InactiveSeries.Contains(SeriesType.XLN))
            {
                series.Add(SeriesType.XLN);
            } 
            if (!InactiveSeries.Contains(SeriesType.RIX))
            {
                series.Add(SeriesType.RIX);
            }
            if (!InactiveSeries.Contains(SeriesType.DOM))
            {
                series.Add(SeriesType.DOM);
            }
            if (!InactiveSeries.Contains(SeriesType.M19))
            {
                series.Add(SeriesType.M19);
            }
            if (!InactiveSeries.Contains(SeriesType.DuelDecks_NissaVsEldrazi))
            {
                series.Add(SeriesType.DuelDecks_NissaVsEldrazi);
            }
            if (!InactiveSeries.Contains(SeriesType.GRN))
            {
                series.Add(SeriesType.GRN);
            }

            if (!InactiveSeries.Contains(SeriesType.Holidays))
            {
                series.Add(SeriesType.Holidays);
            }
            if (!InactiveSeries.Contains(SeriesType.RNA))
            {
                series.Add(SeriesType.RNA);
            }
            if (!InactiveSeries.Contains(SeriesType.WAR))
            {
                series.Add(SeriesType.WAR);
            }

            if (ApplicationContextProxy.Nicol.Bolas)
            {
                series.Add(SeriesType.Development);
            }
        }
        else
        {
            // Series are added in the same fixed order as above, and each needs its toggle on and
            // its series absent from InactiveSeries.
            if (View.setOrigins.isOn && !InactiveSeries.Contains(SeriesType.Origins))
            {
                series.Add(SeriesType.Origins);
            }
            if (View.setBFZ.isOn && !InactiveSeries.Contains(SeriesType.BFZ))
            {
                series.Add(SeriesType.BFZ);
            }
            if (View.setSOI.isOn && !InactiveSeries.Contains(SeriesType.SOI))
            {
                series.Add(SeriesType.SOI);
            }
            if (View.setEMN.isOn && !InactiveSeries.Contains(SeriesType.EMN))
            {
                series.Add(SeriesType.EMN);
            }

            if (View.setKLD.isOn && !InactiveSeries.Contains(SeriesType.KLD))
            {
                series.Add(SeriesType.KLD);
            }  
            if (View.setAER.isOn && !InactiveSeries.Contains(SeriesType.AER))
            {
                series.Add(SeriesType.AER);
            } 
            if (View.setAKH.isOn && !InactiveSeries.Contains(SeriesType.AKH))
            {
                series.Add(SeriesType.AKH);
            } 
            if (View.setHOU.isOn && !InactiveSeries.Contains(SeriesType.HOU))
            {
                series.Add(SeriesType.HOU);
            }
            if (View.setXLN.isOn && !InactiveSeries.Contains(SeriesType.XLN))
            {
                series.Add(SeriesType.XLN);
            } 
            if (View.setRIX.isOn && !InactiveSeries.Contains(SeriesType.RIX))
            {
                series.Add(SeriesType.RIX);
            }
            if (View.setDOM.isOn && !InactiveSeries.Contains(SeriesType.DOM))
            {
                series.Add(SeriesType.DOM);
            }
            if (View.setM19.isOn && !InactiveSeries.Contains(SeriesType.M19))
            {
                series.Add(SeriesType.M19);
            }
            if (View.setDuelDecks_NissaVsEldrazi.isOn && !InactiveSeries.Contains(SeriesType.DuelDecks_NissaVsEldrazi))
            {
                series.Add(SeriesType.DuelDecks_NissaVsEldrazi);
            }
            if (View.setGRN.isOn && !InactiveSeries.Contains(SeriesType.GRN))
            {
                series.Add(SeriesType.GRN);
            }

            if (View.setHolidays.isOn && !InactiveSeries.Contains(SeriesType.Holidays))
            {
                series.Add(SeriesType.Holidays);
            }
            if (View.setRNA.isOn && !InactiveSeries.Contains(SeriesType.RNA))
            {
                series.Add(SeriesType.RNA);
            }
            if (View.setWAR.isOn && !InactiveSeries.Contains(SeriesType.WAR))
            {
                series.Add(SeriesType.WAR);
            }
        }
        filter.Series = series;

        // Deck-kind flags count only when the toggle is on and active; the search text is passed
        // through unchanged and may be empty.
        filter.IsTheme = View.isTheme.isOn && View.isTheme.IsActive();
        filter.IsCustom = View.isCustom.isOn && View.isCustom.IsActive();
        filter.IsComplete = View.isComplete.isOn && View.isComplete.IsActive();
        filter.IsIncomplete = View.isIncomplete.isOn && View.isIncomplete.IsActive();
        filter.Search = View.SearchInputField.text;

        return filter;
    }

    /// <summary>
    /// Shared by the color, set and deck-kind toggles. The new value is ignored and the whole panel
    /// state is read again. The clear-filter controls show when any filter toggle is on or the
    /// search text is non-empty, and any change sets IsChanged and shows Done instead of Cancel.
    /// </summary>
    private void OnValueChange(bool value)
    {
        IsChanged = true;
        if (AllManaOff() && AllSetsOff() && AllDeckFiltersOff() && View.SearchInputField.text == string.Empty)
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
    /// Shows only the color toggles whose count in deckColors is above zero; for example, Red 2
    /// with all others 0 leaves just manaRed shown. Hiding a toggle keeps its isOn, but AllManaOff
    /// and GetCurrentFilter then ignore it.
    /// </summary>
    public void ActivateColorFilter(ManaData deckColors)
    {
        View.manaRed.gameObject.SetActive(deckColors.Red > 0);
        View.manaGreen.gameObject.SetActive(deckColors.Green > 0);
        View.manaBlack.gameObject.SetActive(deckColors.Black > 0);
        View.manaBlue.gameObject.SetActive(deckColors.Blue > 0);
        View.manaWhite.gameObject.SetActive(deckColors.White > 0);
        View.manaColorless.gameObject.SetActive(deckColors.Colorless > 0);
    }

    /// <summary>
    /// Routes the button through the ClearFilters toggle, so both paths share OnQuickClearFilters.
    /// </summary>
    private void OnClearFiltersBtn()
    {
        View.ClearFilters.isOn = true;
    }

    /// <summary>
    /// Clears, then notifies. Inside OnClearFilters, setting ClearFilters back off re-enters this
    /// method with false; that inner call clears nothing but still invokes OnFilterChanged before
    /// the outer call invokes it again.
    /// </summary>
    public void OnQuickClearFilters(bool isOn)
    {
        OnClearFilters(isOn);
        OnFilterChanged.Invoke();
    }

    /// <summary>
    /// Does nothing for false. For true, each isOn reset that actually changes a toggle fires
    /// OnValueChange, which sets IsChanged.
    /// </summary>
    public void OnClearFilters(bool isOn)
    {
        if (isOn)
        {
            View.manaGreen.isOn = false;
            View.manaRed.isOn = false;
            View.manaBlack.isOn = false;
            View.manaBlue.isOn = false;
            View.manaWhite.isOn = false;
            View.manaColorless.isOn = false;

            View.setOrigins.isOn = false;
            View.setBFZ.isOn = false;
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

            View.isTheme.isOn = false;
            View.isCustom.isOn = false;
            View.isComplete.isOn = false;
            View.isIncomplete.isOn = false;

            View.SearchInputField.text = string.Empty;

            View.ClearFilters.isOn = false;
            View.ClearFilters.gameObject.SetActive(false);
            View.ClearFiltersButton.gameObject.SetActive(false);

            // If any toggle was on, its reset ran OnValueChange and set IsChanged, so Done shows.
            // If nothing had changed, Cancel shows instead.
            View.DoneButton.gameObject.SetActive(IsChanged);
            View.CancelButton.gameObject.SetActive(!IsChanged);
        }
    }

    /// <summary>
    /// Uses IsActive, so a color toggle that is on but hidden, for example by ActivateColorFilter,
    /// counts as off.
    /// </summary>
    private bool AllManaOff()
    {
        if (View.manaGreen.isOn && View.manaGreen.IsActive())
        {
            return false;
        }

        if (View.manaRed.isOn && View.manaRed.IsActive())
        {
            return false;
        }

        if (View.manaBlack.isOn && View.manaBlack.IsActive())
        {
            return false;
        }

        if (View.manaBlue.isOn && View.manaBlue.IsActive())
        {
            return false;
        }

        if (View.manaWhite.isOn && View.manaWhite.IsActive())
        {
            return false;
        }

        if (View.manaColorless.isOn && View.manaColorless.IsActive())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same rule as AllManaOff: a deck-kind toggle counts only when it is both on and active.
    /// </summary>
    private bool AllDeckFiltersOff()
    {
        if (View.isTheme.isOn && View.isTheme.IsActive())
        {
            return false;
        }

        if (View.isCustom.isOn && View.isCustom.IsActive())
        {
            return false;
        }

        if (View.isComplete.isOn && View.isComplete.IsActive())
        {
            return false;
        }

        if (View.isIncomplete.isOn && View.isIncomplete.IsActive())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Unlike the other two checks, this one does not test IsActive, so a set toggle that is on but
    /// hidden still counts as on.
    /// </summary>
    private bool AllSetsOff()
    {
        for (int i = 0; i < _setToggles.Count; i++)
        {
            if (_setToggles[i].isOn)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns on false, so only the toggle that turned on updates the order. If several order
    /// toggles are on, the first in A-Z, Z-A, Completed, Store order wins.
    /// </summary>
    private void OnSortingChange(bool value)
    {
        if (!value)
        {
            return;
        }

        IsChanged = true;

        if (View.orderAZ.isOn)
        {
            _currentSorting = PwDeckSortingType.AZ;
        }
        else if (View.orderZA.isOn)
        {
            _currentSorting = PwDeckSortingType.ZA;
        }
        else if (View.orderCompleted.isOn)
        {
            _currentSorting = PwDeckSortingType.Completed;
        }
        else if (View.orderStore.isOn)
        {
            _currentSorting = PwDeckSortingType.Store;
        }

        View.DoneButton.gameObject.SetActive(true);
        View.CancelButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Non-empty text always shows the clear-filter controls. Empty text hides them only when no
    /// toggle filter is on; otherwise they stay as they were.
    /// </summary>
    private void OnInputFieldValueChange(string searchText)
    {
        IsChanged = true;

        if (searchText != string.Empty)
        {
            View.ClearFilters.gameObject.SetActive(true);
            View.ClearFiltersButton.gameObject.SetActive(true);
        }
        else
        {
            if (AllManaOff() && AllSetsOff() && AllDeckFiltersOff())
            {
                View.ClearFilters.gameObject.SetActive(false);
                View.ClearFiltersButton.gameObject.SetActive(false);
            }
        }

        View.DoneButton.gameObject.SetActive(true);
        View.CancelButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Notifies first, then switches ShowFiltersToggle off, whose listener OnToggleFilters starts
    /// the hide animation.
    /// </summary>
    public void OnCloseFilters()
    {
        OnFilterChanged.Invoke();
        View.ShowFiltersToggle.isOn = false;
    }

    /// <summary>
    /// Closes the panel only for non-empty text; null or empty text does nothing.
    /// </summary>
    public void OnCloseFilters(string sText)
    {
        if (!string.IsNullOrEmpty(sText))
        {
            OnCloseFilters();
        }
    }

    /// <summary>
    /// Tints the toggle with SelectedColor while the panel is open and white while it is closed,
    /// then starts the matching coroutine.
    /// </summary>
    private void OnToggleFilters(bool show)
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
    /// Waits for any running tween to finish, then holds IsTweening and disables the toggle for the
    /// whole animation, so another click can't start an overlapping tween. IsOpened is set before
    /// the animation begins.
    /// </summary>
    private IEnumerator ShowAndWait(TweenGroup tween)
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
    /// Waits out any running tween like ShowAndWait, then plays the same tween group between two
    /// ReverseAll calls. The panel hides by playing reversed, and the group is reversed again
    /// afterward for the next ShowAndWait.
    /// </summary>
    private IEnumerator HideFilters(TweenGroup tween)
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
        // IsChanged and IsOpened reset only once the hide animation ends; Done is shown again and
        // Cancel is left as it was.
        IsChanged = false;
        IsOpened = false;
        View.DoneButton.gameObject.SetActive(true);
    }    
}
