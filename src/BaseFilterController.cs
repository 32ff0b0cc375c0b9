/*
 * Base class for a filter panel's controller, tied to a view component of type T. Initialize
 * stores the view, clears the open and changed flags, and reads a comma-separated
 * "inactive_card_series" configuration value into InactiveSeries. Start only calls Initialize when
 * a view was assigned in the inspector and nothing has initialized yet. While IsTweening is set,
 * Update keeps LayoutElement.minHeight equal to the children's combined height. ChildrenTransforms
 * and LayoutElement are never assigned here, so a subclass must set both before it sets
 * IsTweening.
 */
using PRIDEREN.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class BaseFilterController<T> : MonoBehaviour where T : MonoBehaviour
{
    [SerializeField]
    private T _view;

    public T View
    {
        get { return _view; }
        set { _view = value; }
    }

    private bool _initialized;

    public UnityEvent OnFilterChanged = new UnityEvent();

    #region Good Stuff
    public bool IsOpened
    {
        get;
        protected set;
    }

    protected bool IsTweening;
    protected List<RectTransform> ChildrenTransforms;
    protected LayoutElement LayoutElement;
    protected bool IsChanged;
    protected List<SeriesType> InactiveSeries;

    /// <summary>
    /// An explicit Initialize call made before Start sets _initialized, so the view is not
    /// initialized a second time.
    /// </summary>
    private void Start()
    {
        //if view has been set on inspector but initialize wasn't called, call it. 
        if (_view != null && !_initialized)
        {
            Initialize(_view);
        }
    }

    virtual public void Initialize(T view)
    {
        _initialized = true;
        _view = view;

        IsOpened = false;
        IsChanged = false;

        IGameConfigurationDatabase gameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
        InactiveSeries = new List<SeriesType>();
        string seriesStr = gameConfigurationDatabase.GetConfigurationValue("inactive_card_series");

        // An empty or missing value leaves InactiveSeries as an empty list rather than null.
        if (!string.IsNullOrEmpty(seriesStr))
        {
            string[] strSeries = seriesStr.Split(',');

            for (int i = 0; i < strSeries.Length; i++)
            {
                // Enum.Parse throws on any name that isn't a SeriesType member, including an empty
                // entry from a trailing comma; such entries are skipped.
                try
                {
                    // Entries are trimmed and matched ignoring case, so surrounding spaces and
                    // differences in letter case still parse.
                    InactiveSeries.Add((SeriesType)System.Enum.Parse(typeof(SeriesType), strSeries[i].Trim(), true));
                }
                catch (System.ArgumentException)
                {
                }
            }
        }
    }

    void Update()
    {
        if (IsTweening)
        {
            // The height is recomputed from scratch each frame, so children of 40 and 60 give a
            // minHeight of 100 and the layout follows them while they animate.
            float height = 0f;

            for (int i = 0; i < ChildrenTransforms.Count; i++)
            {
                height += ChildrenTransforms[i].sizeDelta.y;
            }

            LayoutElement.minHeight = height;
        }
    }

    #endregion
}
