/*
 * Drives a filter panel for an avatar list. Initialize clears the mana, set and lock-status
 * toggles, hides set toggles whose series is in InactiveSeries, attaches its handlers and maps
 * each series to its set toggle. While the panel is open, each toggle or search edit marks the
 * state as changed and shows Done instead of Cancel. The clear-filter controls stay visible only
 * while some active filter or search text is set. Done, Cancel and the quick clear raise
 * OnFilterChanged, and closing also turns ShowFiltersToggle off, whose handler runs the show or
 * hide tween as a coroutine guarded by IsTweening.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Tween;
using PRIDEREN.Data;
using UnityEngine;


/// <summary>
/// Controller for avatar filter view
/// </summary>
public class AvatarFilterController : BaseFilterController<UGUIAvatarFilterView>
{
    /// <summary>
    /// Sort direction chosen by the order toggles: true for A to Z, false for Z to A. It keeps its
    /// value across Initialize calls, which use it to pick the order toggle to Select.
    /// </summary>
    private bool m_bIsAZ = true;

    /// <summary>
    /// Maps each series to its set toggle. Initialize clears it before filling it because
    /// Dictionary.Add throws on a key already present.
    /// </summary>
    private readonly Dictionary<SeriesType, UnityEngine.UI.Toggle> m_dSetTogglesIndex = new Dictionary<SeriesType, UnityEngine.UI.Toggle>();

    /// <summary>
    /// Detaches the handlers Initialize attached to the mana toggles, the two order toggles and the
    /// panel controls. It reads View, so it expects Initialize to have run.
    /// </summary>
    private void OnDestroy()
    {
        View.manaColorless.onValueChanged.RemoveListener(this.OnValueChange);
        View.manaGreen.onValueChanged.RemoveListener(this.OnValueChange);
        View.manaRed.onValueChanged.RemoveListener(this.OnValueChange);
        View.manaBlack.onValueChanged.RemoveListener(this.OnValueChange);
        View.manaBlue.onValueChanged.RemoveListener(this.OnValueChange);
        View.manaWhite.onValueChanged.RemoveListener(this.OnValueChange);

        View.orderAZ.onValueChanged.RemoveListener(this.OnSortingChange);
        View.orderZA.onValueChanged.RemoveListener(this.OnSortingChange);

        View.ShowFiltersToggle.onValueChanged.RemoveListener(this.OnToggleFilters);
        View.DoneButton.onClick.RemoveListener(this.OnCloseFilters);
        View.CancelButton.onClick.RemoveListener(this.OnCloseFilters);
        View.SearchInputField.onValueChanged.RemoveListener(this.OnInputFieldValueChange);
        View.ClearFilters.onValueChanged.RemoveListener(this.OnQuickClearFilters);
        View.ClearFiltersButton.onClick.RemoveListener(this.OnClearFiltersBtn);
    }

    /// <summary>
    /// Calls with false, such as from the toggle that was just turned off, are ignored. On a true
    /// call, m_bIsAZ follows whichever order toggle is on, and keeps its value if neither is.
    /// </summary>
    private void OnSortingChange(bool bValue)
    {
        if (!bValue)
        {
            return;
        }

        this.IsChanged = true;

        if (this.View.orderAZ.isOn)
        {
            this.m_bIsAZ = true;
        }
        else if (this.View.orderZA.isOn)
        {
            this.m_bIsAZ = false;
        }

        // Any edit before closing shows Done and hides Cancel; the change handlers below do the
        // same swap.
        this.View.DoneButton.gameObject.SetActive(true);
        this.View.CancelButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turning ClearFilters on fires its onValueChanged, so the reset itself runs in
    /// OnQuickClearFilters(true). If ClearFilters is already on, nothing fires.
    /// </summary>
    private void OnClearFiltersBtn()
    {
        this.View.ClearFilters.isOn = true;
    }

    /// <summary>
    /// When the check box is toggled.
    /// </summary>
    /// <param name="bValue">If the check is on.</param>
    public void OnQuickClearFilters(bool bValue)
    {
        // Each isOn assignment below fires that control's onValueChanged when the value actually
        // changes. So every filter that was on runs OnValueChange, which sets IsChanged before the
        // Done/Cancel choice at the end.
        if (bValue)
        {
            // All filter are off
            this.View.manaColorless.isOn = false;
            this.View.manaGreen.isOn = false;
            this.View.manaRed.isOn = false;
            this.View.manaBlack.isOn = false;
            this.View.manaBlue.isOn = false;
            this.View.manaWhite.isOn = false;

            this.View.setOrigins.isOn = false;
            this.View.setBFZ.isOn = false;
            this.View.setGatewatch.isOn = false;
            this.View.setSOI.isOn = false;
            this.View.setEMN.isOn = false;
            this.View.setKLD.isOn = false;
            this.View.setAER.isOn = false;
            this.View.setAKH.isOn = false;
            this.View.setHOU.isOn = false;
            this.View.setXLN.isOn = false;
            this.View.setRIX.isOn = false;
            this.View.setDOM.isOn = false;
            this.View.setM19.isOn = false;
            this.View.setGRN.isOn = false;
            this.View.setHolidays.isOn = false;
            this.View.setDuelDecks_NissaVsEldrazi.isOn = false;
            this.View.setRNA.isOn = false;
            this.View.setWAR.isOn = false;

            this.View.locked.isOn = false;
            this.View.unlocked.isOn = false;

            // Clearing the text fires OnInputFieldValueChange if the field was not already empty.
            this.View.SearchInputField.text = string.Empty;
            // Setting the toggle back off re-enters this method with false, which only invokes
            // OnFilterChanged, and leaves the toggle ready to be turned on again.
            this.View.ClearFilters.isOn = false;

            this.View.ClearFilters.gameObject.SetActive(false);
            this.View.ClearFiltersButton.gameObject.SetActive(false);
            // If nothing was on and IsChanged was already false, Cancel stays the visible button
            // instead of Done.
            this.View.DoneButton.gameObject.SetActive(this.IsChanged);
            this.View.CancelButton.gameObject.SetActive(!this.IsChanged);
        }

        // Runs on both true and false calls.
        OnFilterChanged.Invoke();
    }

    /// <summary>
    /// Shared handler for every mana and set toggle. It ignores value and checks all toggles
    /// instead. Example: turning the only active Red toggle off leaves mana, sets and status all
    /// off, so with empty search text both clear-filter controls are hidden.
    /// </summary>
    private void OnValueChange(bool value)
    {
        this.IsChanged = true;
        // Hidden toggles count as off, because the AllManaOff, AllSetsOff and AllStatusOff helpers
        // only look at toggles that are active.
        if (this.AllManaOff() && this.AllSetsOff() && this.AllStatusOff() && string.IsNullOrEmpty(View.SearchInputField.text))
        {
            this.View.ClearFilters.gameObject.SetActive(false);
            this.View.ClearFiltersButton.gameObject.SetActive(false);
        }
        else
        {
            this.View.ClearFilters.gameObject.SetActive(true);
            this.View.ClearFiltersButton.gameObject.SetActive(true);
        }

        this.View.DoneButton.gameObject.SetActive(true);
        this.View.CancelButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Non-empty text alone is enough to show the clear controls. Empty text hides them only if no
    /// active toggle is on; otherwise they are left as they were.
    /// </summary>
    private void OnInputFieldValueChange(string sValue)
    {
        this.IsChanged = true;
        if (!string.IsNullOrEmpty(sValue))
        {
            this.View.ClearFilters.gameObject.SetActive(true);
            this.View.ClearFiltersButton.gameObject.SetActive(true);
        }
        else if (this.AllManaOff() && this.AllSetsOff() && this.AllStatusOff())
        {
            this.View.ClearFilters.gameObject.SetActive(false);
            this.View.ClearFiltersButton.gameObject.SetActive(false);
        }

        this.View.DoneButton.gameObject.SetActive(true);
        this.View.CancelButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Close filters button
    /// </summary>
    public void OnCloseFilters()
    {
        // Listeners are notified before the panel is hidden. Turning ShowFiltersToggle off fires
        // OnToggleFilters(false), which starts the hide tween, but only if the toggle was on.
        this.OnFilterChanged.Invoke();
        this.View.ShowFiltersToggle.isOn = false;
    }

    /// <summary>
    /// Call Close Filter from another view
    /// </summary>
    /// <param name="sText">Any string value, calling this script OnCloseFilters </param>
    public void OnCloseFilters(string sText)
    {
        // Null or empty text is ignored; any other value closes the filters.
        if (string.IsNullOrEmpty(sText) == false)
        {
            this.OnCloseFilters();
        }
    }

    /// <summary>
    /// Toggle filters listener
    /// </summary>
    /// <param name="bShow">boolean if filter is showed</param>
    private void OnToggleFilters(bool bShow)
    {
        // The selected color marks the toggle while the panel is open, and white restores it on
        // close. Both coroutines wait while IsTweening is set before playing.
        if (bShow)
        {
            View.ShowFiltersToggle.targetGraphic.color = View.SelectedColor;
            StartCoroutine(this.ShowAndWait(View.ShowFiltersTween));
        }
        else
        {
            View.ShowFiltersToggle.targetGraphic.color = Color.white;
            StartCoroutine(this.HideFilters(View.ShowFiltersTween));
        }
    }

    /// <summary>
    /// Every filter toggle is reset to off before the listeners are attached, so these resets fire
    /// no handler of this class.
    /// </summary>
    public override void Initialize(UGUIAvatarFilterView view)
    {
        base.Initialize(view);

        this.View.manaColorless.isOn = false;
        this.View.manaGreen.isOn = false;
        this.View.manaRed.isOn = false;
        this.View.manaBlack.isOn = false;
        this.View.manaBlue.isOn = false;
        this.View.manaWhite.isOn = false;

        this.View.setOrigins.isOn = false;
        // Toggles for series listed in InactiveSeries are hidden; AllSetsOff then ignores them
        // even if they are on.
        this.View.setOrigins.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.Origins));
        this.View.setBFZ.isOn = false;
        this.View.setBFZ.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.BFZ));
        this.View.setGatewatch.isOn = false;
        this.View.setGatewatch.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.Gatewatch));
        this.View.setSOI.isOn = false;
        this.View.setSOI.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.SOI));
        this.View.setEMN.isOn = false;
        this.View.setEMN.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.EMN));
        this.View.setKLD.isOn = false;
        this.View.setKLD.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.KLD));
        this.View.setAER.isOn = false;
        this.View.setAER.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.AER));
        this.View.setAKH.isOn = false;
        this.View.setAKH.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.AKH));
        this.View.setHOU.isOn = false;
        this.View.setHOU.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.HOU));
        this.View.setXLN.isOn = false;
        this.View.setXLN.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.XLN));
        this.View.setRIX.isOn = false;
        this.View.setRIX.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.RIX));
        this.View.setDOM.isOn = false;
        this.View.setDOM.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.DOM));
        this.View.setM19.isOn = false;
        this.View.setM19.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.M19));
        this.View.setDuelDecks_NissaVsEldrazi.isOn = false;
        this.View.setDuelDecks_NissaVsEldrazi.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.DuelDecks_NissaVsEldrazi));
        this.View.setGRN.isOn = false;
        this.View.setGRN.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.GRN));
        this.View.setHolidays.isOn = false;
        this.View.setHolidays.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.Holidays));
        this.View.setRNA.isOn = false;
        this.View.setRNA.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.RNA));
        this.View.setWAR.isOn = false;
        this.View.setWAR.gameObject.SetActive(!InactiveSeries.Contains(SeriesType.WAR));

        // Only selects the toggle for the stored direction; the order listeners are attached
        // further down.
        if (m_bIsAZ)
        {
            View.orderAZ.Select();
        }
        else
        {
            View.orderZA.Select();
        }

        View.locked.isOn = false;
        View.unlocked.isOn = false;

        this.View.DoneButton.gameObject.SetActive(true);
        this.View.CancelButton.gameObject.SetActive(false);

        this.View.manaColorless.onValueChanged.AddListener(this.OnValueChange);
        this.View.manaGreen.onValueChanged.AddListener(this.OnValueChange);
        this.View.manaRed.onValueChanged.AddListener(this.OnValueChange);
        this.View.manaBlack.onValueChanged.AddListener(this.OnValueChange);
        this.View.manaBlue.onValueChanged.AddListener(this.OnValueChange);
        this.View.manaWhite.onValueChanged.AddListener(this.OnValueChange);

        this.View.setOrigins.onValueChanged.AddListener(this.OnValueChange);
        this.View.setBFZ.onValueChanged.AddListener(this.OnValueChange);
        this.View.setGatewatch.onValueChanged.AddListener(this.OnValueChange);
        this.View.setSOI.onValueChanged.AddListener(this.OnValueChange);
        this.View.setEMN.onValueChanged.AddListener(this.OnValueChange);
        this.View.setKLD.onValueChanged.AddListener(this.OnValueChange);
        this.View.setAER.onValueChanged.AddListener(this.OnValueChange);
        this.View.setAKH.onValueChanged.AddListener(this.OnValueChange);
        this.View.setHOU.onValueChanged.AddListener(this.OnValueChange);
        this.View.setXLN.onValueChanged.AddListener(this.OnValueChange);
        this.View.setRIX.onValueChanged.AddListener(this.OnValueChange);
        this.View.setDOM.onValueChanged.AddListener(this.OnValueChange);
        this.View.setM19.onValueChanged.AddListener(this.OnValueChange);
        this.View.setGRN.onValueChanged.AddListener(this.OnValueChange);
        this.View.setHolidays.onValueChanged.AddListener(this.OnValueChange);
        this.View.setDuelDecks_NissaVsEldrazi.onValueChanged.AddListener(this.OnValueChange);
        this.View.setRNA.onValueChanged.AddListener(this.OnValueChange);
        this.View.setWAR.onValueChanged.AddListener(this.OnValueChange);

        this.View.orderAZ.onValueChanged.AddListener(this.OnSortingChange);
        this.View.orderZA.onValueChanged.AddListener(this.OnSortingChange);

        this.View.ShowFiltersToggle.onValueChanged.AddListener(this.OnToggleFilters);
        this.View.DoneButton.onClick.AddListener(this.OnCloseFilters);
        this.View.CancelButton.onClick.AddListener(this.OnCloseFilters);
        this.View.SearchInputField.onValueChanged.AddListener(this.OnInputFieldValueChange);
        this.View.ClearFilters.onValueChanged.AddListener(this.OnQuickClearFilters);
        this.View.ClearFiltersButton.onClick.AddListener(this.OnClearFiltersBtn);

        // Get children transforms.
        this.ChildrenTransforms = new List<RectTransform>();

        // Each direct child of the view is stored as a RectTransform; the as cast yields null for
        // a child without one.
        for (int nChild = 0; nChild < this.View.gameObject.transform.childCount; nChild++)
        {
            this.ChildrenTransforms.Add(this.View.gameObject.transform.GetChild(nChild) as RectTransform);
        }

        // Null if the view has no LayoutElement component.
        this.LayoutElement = this.View.gameObject.GetComponent<UnityEngine.UI.LayoutElement>();

        m_dSetTogglesIndex.Clear();
        m_dSetTogglesIndex.Add(SeriesType.Origins, View.setOrigins);
        m_dSetTogglesIndex.Add(SeriesType.BFZ, View.setBFZ);
        m_dSetTogglesIndex.Add(SeriesType.Gatewatch, View.setGatewatch);
        m_dSetTogglesIndex.Add(SeriesType.SOI, View.setSOI);
        m_dSetTogglesIndex.Add(SeriesType.EMN, View.setEMN);
        m_dSetTogglesIndex.Add(SeriesType.KLD, View.setKLD);
        m_dSetTogglesIndex.Add(SeriesType.AER, View.setAER);
        m_dSetTogglesIndex.Add(SeriesType.AKH, View.setAKH);
        m_dSetTogglesIndex.Add(SeriesType.HOU, View.setHOU);
        m_dSetTogglesIndex.Add(SeriesType.XLN, View.setXLN);
        m_dSetTogglesIndex.Add(SeriesType.RIX, View.setRIX);
        m_dSetTogglesIndex.Add(SeriesType.DOM, View.setDOM);
        m_dSetTogglesIndex.Add(SeriesType.M19, View.setM19);
        m_dSetTogglesIndex.Add(SeriesType.DuelDecks_NissaVsEldrazi, View.setDuelDecks_NissaVsEldrazi);
        m_dSetTogglesIndex.Add(SeriesType.GRN, View.setGRN);
        m_dSetTogglesIndex.Add(SeriesType.Holidays, View.setHolidays);
        m_dSetTogglesIndex.Add(SeriesType.RNA, View.setRNA);
        m_dSetTogglesIndex.Add(SeriesType.WAR, View.setWAR);
    }

    /// <summary>
    /// Return if all the mana toggles are off
    /// </summary>
    private bool AllManaOff()
    {
        // Returns false at the first mana toggle that is both on and IsActive (enabled and active
        // in the hierarchy). Example: Green is on but its GameObject is hidden, so it counts as
        // off, and with nothing else on the result is true.
        if (this.View.manaColorless.isOn && this.View.manaColorless.IsActive())
        {
            return false;
        }

        if (this.View.manaGreen.isOn && this.View.manaGreen.IsActive())
        {
            return false;
        }

        if (this.View.manaRed.isOn && this.View.manaRed.IsActive())
        {
            return false;
        }

        if (this.View.manaBlack.isOn && this.View.manaBlack.IsActive())
        {
            return false;
        }

        if (this.View.manaBlue.isOn && this.View.manaBlue.IsActive())
        {
            return false;
        }

        if (this.View.manaWhite.isOn && this.View.manaWhite.IsActive())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Verifies if filter status is active
    /// </summary>
    /// <returns></returns>
    private bool AllStatusOff()
    {
        // Same rule as AllManaOff, applied to the locked and unlocked toggles.
        if (this.View.locked.isOn && View.locked.IsActive())
        {
            return false;
        }

        if (this.View.unlocked.isOn && View.unlocked.IsActive())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets if any toggle for several sets are toggled
    /// </summary>
    private bool AllSetsOff()
    {
        // Same rule over all set toggles, so a set hidden in Initialize for an inactive series
        // never makes this false.
        if (this.View.setOrigins.isOn && this.View.setOrigins.IsActive())
        {
            return false;
        }

        if (this.View.setBFZ.isOn && this.View.setBFZ.IsActive())
        {
            return false;
        }

        if (this.View.setGatewatch.isOn && this.View.setGatewatch.IsActive())
        {
            return false;
        }

        if (this.View.setSOI.isOn && this.View.setSOI.IsActive())
        {
            return false;
        }

        if (this.View.setEMN.isOn && this.View.setEMN.IsActive())
        {
            return false;
        }

        if (this.View.setKLD.isOn && this.View.setKLD.IsActive())
        {
            return false;
        }

        if (this.View.setAER.isOn && this.View.setAER.IsActive())
        {
            return false;
        }

        if (this.View.setAKH.isOn && this.View.setAKH.IsActive())
        {
            return false;
        }

        if (this.View.setHOU.isOn && this.View.setHOU.IsActive())
        {
            return false;
        }

        if (this.View.setXLN.isOn && this.View.setXLN.IsActive())
        {
            return false;
        }

        if (this.View.setRIX.isOn && this.View.setRIX.IsActive())
        {
            return false;
        }

        if (this.View.setDOM.isOn && this.View.setDOM.IsActive())
        {
            return false;
        }

        if (this.View.setM19.isOn && this.View.setM19.IsActive())
        {
            return false;
        }

        if (this.View.setDuelDecks_NissaVsEldrazi.isOn && this.View.setDuelDecks_NissaVsEldrazi.IsActive())
        {
            return false;
        }

        if (this.View.setGRN.isOn && this.View.setGRN.IsActive())
        {
            return false;
        }

        if (this.View.setHolidays.isOn && this.View.setHolidays.IsActive())
        {
            return false;
        }

        if (this.View.setRNA.isOn && this.View.setRNA.IsActive())
        {
            return false;
        }

        if (this.View.setWAR.isOn && this.View.setWAR.IsActive())
        {
            return false;
        }

        return true;
    }

    #region Tween
    /// <summary>
    /// Handles tween coroutine for filter
    /// </summary>
    private IEnumerator ShowAndWait(TweenGroup pTweenGroup)
    {
        // Waits frame by frame until any running show or hide tween has finished.
        while (this.IsTweening)
        {
            yield return null;
        }

        // IsOpened is set before the tween plays, while HideFilters clears it only after its tween
        // ends.
        this.IsOpened = true;
        this.IsTweening = true;
        // The toggle is not interactable during the tween, so it can't be flipped mid-animation.
        View.ShowFiltersToggle.interactable = false;
        yield return StartCoroutine(pTweenGroup.PlayAndWait());
        View.ShowFiltersToggle.interactable = true;
        this.IsTweening = false;
    }

    /// <summary>
    /// Handles tween coroutine for filter
    /// </summary>
    private IEnumerator HideFilters(TweenGroup pTweenGroup)
    {
        while (this.IsTweening)
        {
            yield return null;
        }

        this.IsTweening = true;
        View.ShowFiltersToggle.interactable = false;
        // Reversing plays the show tween backwards as the hide animation. The second ReverseAll
        // restores the forward direction, so the next ShowAndWait plays the group as a show again.
        pTweenGroup.ReverseAll();
        yield return StartCoroutine(pTweenGroup.PlayAndWait());
        pTweenGroup.ReverseAll();
        View.ShowFiltersToggle.interactable = true;
        this.IsTweening = false;
        // Closing ends the editing session: IsChanged is cleared and Done is shown again, matching
        // the state Initialize sets.
        this.IsChanged = false;
        this.IsOpened = false;
        this.View.DoneButton.gameObject.SetActive(true);
    }
    #endregion
}
