/*
 * Fills an event rules popup from a GameEvent. Setup writes the type icon, subtitle and rules
 * text, then passes the event's eligibility data to four sections: colors, series, rarities and
 * subtypes. Each section shows its group only when that restriction applies. Subtype rows are
 * pooled: SetSubtypeRestrictions and OnDisable return every live row to a stack, and
 * GetOrCreateSubtype reuses rows from it before instantiating new ones. Setup also stores the
 * event, which Update reads every frame to refresh the duration text.
 */
using Lorrorio.Localization;
using PRIDEREN;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventRulesPopupView : UGUIGenericPopupView
{
    [SerializeField]
    private TextMeshProUGUI _rulesText;

    [SerializeField]
    private TextMeshProUGUI _duration;

    [SerializeField]
    private Image _typeIcon;

    [SerializeField]
    private TextMeshProUGUI _typeSubtitle;

    [SerializeField]
    private GameObject _legacyContent;

    [Header("Colors")]
    [SerializeField]
    private GameObject _allowedColorsGroup;

    [SerializeField]
    private ToggleObject _whiteGem;

    [SerializeField]
    private ToggleObject _blueGem;

    [SerializeField]
    private ToggleObject _blackGem;

    [SerializeField]
    private ToggleObject _redGem;

    [SerializeField]
    private ToggleObject _greenGem;

    [Header("Series")]
    [SerializeField]
    private GameObject _allowedSeriesGroup;

    [SerializeField]
    private ToggleSeriesObjects _seriesObjects;

    [Header("Rarities")]
    [SerializeField]
    private GameObject _allowedRaritiesGroup;

    [SerializeField]
    private ToggleRarityObjects _rarityObjects;

    [Header("Subtypes")]
    [SerializeField]
    private SubtypeRestrictionView _subtypePrefab;

    [SerializeField]
    private GameObject _subtypesGroup;

    [SerializeField]
    private Transform _subtypeRoot;

    /// <summary>
    /// Set by Setup. While this is null, Update leaves the duration text alone.
    /// </summary>
    private GameEvent _selectedEvent;

    /// <summary>
    /// Inactive rows ready for reuse. Rows move between this stack and _currentSubtypes and are
    /// never destroyed here.
    /// </summary>
    private readonly Stack<SubtypeRestrictionView> _subTypePool = new Stack<SubtypeRestrictionView>();

    /// <summary>
    /// Rows shown right now, in display order.
    /// </summary>
    private readonly List<SubtypeRestrictionView> _currentSubtypes = new List<SubtypeRestrictionView>();

    public void Setup(GameEvent gameEvent)
    {
        _typeIcon.sprite = EventUIFactory.Instance.GetEventTypeIcon(gameEvent.EventSubType);
        _typeSubtitle.text = EventUIFactory.Instance.GetEventTypeSubtitle(gameEvent.EventSubType);
        _rulesText.text = gameEvent.Rules;
        _legacyContent.SetActive(gameEvent.IsLegacy);
        // The rules text is marked dirty again one frame later, so its layout is rebuilt after the
        // new string has been applied.
        StartCoroutine(SetLayoutDirtyNextFrame(_rulesText));
        // A null eligibility passes null colors, which SetAllowedColors treats as no color
        // restriction.
        SetAllowedColors(gameEvent.Elligibility != null ? gameEvent.Elligibility.Color : null);
        _selectedEvent = gameEvent;
        SetAllowedSeries(gameEvent.Elligibility);
        SetAllowedRarities(gameEvent.Elligibility);
        SetSubtypeRestrictions(gameEvent.Elligibility);
    }

    /// <summary>
    /// Waits one frame through yield return null, then calls SetAllDirty so the graphic's layout,
    /// vertices and material are rebuilt.
    /// </summary>
    private static IEnumerator SetLayoutDirtyNextFrame(Graphic grapic)
    {
        yield return null;
        grapic.SetAllDirty();
    }

    /// <summary>
    /// Returns rows to the pool when the popup is disabled, so the next Setup starts from an empty
    /// list.
    /// </summary>
    private void OnDisable()
    {
        PoolSubtypes();
    }

    /// <summary>
    /// Hides each live row and pushes it onto the stack. The list is cleared only after the loop,
    /// so the indices stay valid during it.
    /// </summary>
    private void PoolSubtypes()
    {
        for (int i = 0; i < _currentSubtypes.Count; i++)
        {
            _currentSubtypes[i].gameObject.SetActive(false);
            _subTypePool.Push(_currentSubtypes[i]);
        }
        _currentSubtypes.Clear();
    }

    /// <summary>
    /// Null colors leave all five gems active. Otherwise each gem is on only if its color is in
    /// ManaColors: for {Red, Green}, the red and green gems show and the other three are hidden.
    /// </summary>
    public void SetAllowedColors(ManaColorFilterData colors)
    {
        var whiteAllowed = true;
        var blueAllowed = true;
        var blackAllowed = true;
        var redAllowed = true;
        var greenAllowed = true;

        if (colors != null)
        {
            whiteAllowed = colors.ManaColors.Contains(ManaColor.White);
            blueAllowed = colors.ManaColors.Contains(ManaColor.Blue);
            blackAllowed = colors.ManaColors.Contains(ManaColor.Black);
            redAllowed = colors.ManaColors.Contains(ManaColor.Red);
            greenAllowed = colors.ManaColors.Contains(ManaColor.Green);
        }

        _whiteGem.SetActive(whiteAllowed);
        _blueGem.SetActive(blueAllowed);
        _blackGem.SetActive(blackAllowed);
        _redGem.SetActive(redAllowed);
        _greenGem.SetActive(greenAllowed);

        // The group shows only when at least one color is excluded, so a list holding all five
        // colors hides it just as null does.
        _allowedColorsGroup.SetActive(!whiteAllowed || !blueAllowed || !blackAllowed || !redAllowed || !greenAllowed);
    }

    public void SetAllowedSeries(ElligibilityData pElligibilityData)
    {
        var listOfAllowedSeries = new List<SeriesType>();
        // Allowed series are looked up only when series or formats are filtered. Otherwise the
        // list stays empty and the else branch hides the group.
        if (pElligibilityData != null && (pElligibilityData.FilterSeries || pElligibilityData.FilterFormats))
        {
            _allowedSeriesGroup.SetActive(true);
            listOfAllowedSeries = FilterUtilities.GetAllowedSeries(pElligibilityData);
        }

        // Visibility ends up depending on the list alone, so an active filter that yields zero
        // series still hides the group.
        if (listOfAllowedSeries.Count > 0)
        {
            _allowedSeriesGroup.SetActive(true);
            // Every series toggle is switched off first, then only the listed series are switched
            // back on.
            var seriesObjectsViews = _seriesObjects.All;
            foreach (var seriesObject in seriesObjectsViews)
            {
                seriesObject.SetActive(false);
            }

            for (var i = 0; i < listOfAllowedSeries.Count; i++)
            {
                var seriesObject = _seriesObjects[listOfAllowedSeries[i]];
                seriesObject.SetActive(true);
            }
        }
        else
        {
            _allowedSeriesGroup.SetActive(false);
        }
    }

    /// <summary>
    /// The group is hidden unless FilterRarity is set. A non-empty IncludeRarities is used as
    /// given. Otherwise the default rarities minus ExcludeRarities are shown, so with no includes
    /// and one excluded rarity, every default except that one appears.
    /// </summary>
    public void SetAllowedRarities(ElligibilityData elligibility)
    {
        if (elligibility == null || !elligibility.FilterRarity)
        {
            _allowedRaritiesGroup.SetActive(false);
            return;
        }

        _allowedRaritiesGroup.SetActive(true);
        var includedRarities = elligibility.IncludeRarities;
        if (includedRarities == null || includedRarities.Count <= 0)
        {
            includedRarities = Constants.DefaultRarities;
            if (elligibility.ExcludeRarities != null)
            {
                for (int i = 0; i < elligibility.ExcludeRarities.Count; i++)
                {
                    // Constants.DefaultRarities builds a new list on each read, so this removes
                    // entries from this call's copy only.
                    includedRarities.Remove(elligibility.ExcludeRarities[i]);
                }
            }
        }

        // All rarity toggles are cleared before the included ones are turned on, so toggles from a
        // previous event don't linger.
        var rarityViews = _rarityObjects.All;
        foreach (var rarityObject in rarityViews)
        {
            rarityObject.SetActive(false);
        }

        for (int i = 0; i < includedRarities.Count; i++)
        {
            var rarityObject = _rarityObjects[includedRarities[i]];
            rarityObject.SetActive(true);
        }
    }

    /// <summary>
    /// Rows from a previous call are pooled first, so repeated calls don't stack rows. Included
    /// subtypes are listed first, then excluded ones. Each half is sorted by localized name with
    /// string.Compare, and the bool passed to Setup is true for an include and false for an
    /// exclude.
    /// </summary>
    public void SetSubtypeRestrictions(ElligibilityData elligibility)
    {
        PoolSubtypes();
        if (elligibility == null || !elligibility.FilterSubTypes)
        {
            _subtypesGroup.SetActive(false);
            return;
        }

        _subtypesGroup.SetActive(true);

        // positive includes...
        var includes = new List<KeyValuePair<string, bool>>();
        if (elligibility.IncludeSubTypes != null)
        {
            for (int i = 0; i < elligibility.IncludeSubTypes.Count; i++)
            {
                // The label key is "Subtypes_" plus the subtype id, so sorting and display use the
                // localized text, not the raw id.
                includes.Add(new KeyValuePair<string, bool>(Localization.GetString("Subtypes_" + elligibility.IncludeSubTypes[i]), true));
            }
        }

        includes.Sort((l, r) => string.Compare(l.Key, r.Key));

        // Create subtype restriction views.
        for (int i = 0; i < includes.Count; i++)
        {
            var restriction = GetOrCreateSubtype();
            _currentSubtypes.Add(restriction);
            restriction.Setup(includes[i].Key, includes[i].Value);
        }

        // Negative UI is displayed after positive
        var excludes = new List<KeyValuePair<string, bool>>();
        if (elligibility.ExcludeSubTypes != null)
        {
            for (int i = 0; i < elligibility.ExcludeSubTypes.Count; i++)
            {
                excludes.Add(new KeyValuePair<string, bool>(Localization.GetString("Subtypes_" + elligibility.ExcludeSubTypes[i]), false));
            }
        }

        excludes.Sort((l, r) => string.Compare(l.Key, r.Key));

        // Create subtype restriction views.
        for (int i = 0; i < excludes.Count; i++)
        {
            var restriction = GetOrCreateSubtype();
            _currentSubtypes.Add(restriction);
            restriction.Setup(excludes[i].Key, excludes[i].Value);
        }
    }

    /// <summary>
    /// Pooled rows are reactivated and moved to the last sibling, so the hierarchy order matches
    /// the order in which rows are requested. New rows are instantiated under _subtypeRoot and
    /// already land last.
    /// </summary>
    private SubtypeRestrictionView GetOrCreateSubtype()
    {
        if (_subTypePool.Count > 0)
        {
            var instance = _subTypePool.Pop();
            instance.gameObject.SetActive(true);
            instance.transform.SetAsLastSibling();
            return instance;
        }
        else
        {
            var instance = Instantiate(_subtypePrefab, _subtypeRoot);
            instance.gameObject.SetActive(true);
            return instance;
        }
    }

    /// <summary>
    /// Runs every frame after Setup. A finished event shows the "is over" text with the localized
    /// event name. An event that ends by time, or a joinable one not yet started, gets a live timer
    /// from TimerUI. A health-ended event shows a fixed progress-bar message. Any other case leaves
    /// the text as it was.
    /// </summary>
    void Update()
    {
        if (_selectedEvent != null)
        {
            if (_selectedEvent.IsFinished())
            {
                _duration.text = string.Format(Localization.GetString("Event_IsOver_Title"), Localization.GetString(_selectedEvent.Name));
            }
            else if (_selectedEvent.DisplayData.EventEnd == EventEndType.Time || (_selectedEvent.IsJoinable() && !_selectedEvent.IsStarted()))
            {
                TimerUI.SetTimer(_selectedEvent, _duration, false);
            }
            //special case for event that never ends since event end isn't a date, just fill rules
            else if (_selectedEvent.DisplayData.EventEnd == EventEndType.Health)
            {
                _duration.text = Localization.GetString("Event_Rules_Over_ProgressionBar");
            }
        }
    }
}
