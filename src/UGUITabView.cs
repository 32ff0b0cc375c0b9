/*
 * Drives a tab bar with two tween groups built at runtime: one moves each tab between the default
 * and selected nodes, and the other moves the content view to the selected tab's node. Awake
 * builds both groups and selects tab 0 immediately. Each selection raises OnTabChanged, disables
 * the current tab's button, re-enables the others and retargets the tweens, then either snaps them
 * to their end or plays them. OnTweenCompleted fires when the content move finishes.
 */
using System.Collections.Generic;
using Lorrorio.Tween;
using UnityEngine;
using UnityEngine.UI;

public class UGUITabView : MonoBehaviour
{
    [SerializeField]
    private List<Image>     _tabs;
    /// <summary>
    /// Parallel to _tabs: entry i is where the content moves when tab i is selected, so it needs at
    /// least as many entries as _tabs.
    /// </summary>
    [SerializeField]
    private List<Transform> _tabTweenNodes;
    [SerializeField]
    private Transform       _tabContentView;
    [SerializeField]
    private Transform       _selectionDefaultNode;
    [SerializeField]
    private Transform       _selectionSelectedNode;
    [SerializeField]
    private TweenData       _contentMoveTweenType;
    [SerializeField]
    private TweenData       _selectionTweenType;

    /// <summary>
    /// A concrete serializable subclass lets Unity serialize and show this int event in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class OnTabChangedEvent : UnityEngine.Events.UnityEvent<int> { }

    private TweenGroup _tabSelectionTween;
    private TweenGroup _tabMoveTween;
    private int        _currentIndex;
    
    public OnTabChangedEvent OnTabChanged = new OnTabChangedEvent();
    public UnityEngine.Events.UnityEvent OnTweenCompleted;

    void Awake()
    {
        InitTweens();
        SetSelectedTab(0, true);
    }

    void InitTweens()
    {
        _tabSelectionTween = gameObject.AddComponent<TweenGroup>();
        // One parameter per tab at the same index as _tabs; OnTabInitialized indexes both lists
        // with the same i.
        _tabSelectionTween.tweenParameter = new List<TweenParameter>();
        for (int i = 0; i < _tabs.Count; ++i)
        {
            var tweenParam          = new TweenParameter();
            tweenParam.data         = _selectionTweenType;
            tweenParam.target       = _tabs[i].transform;
            tweenParam.startFromCurrentValue = true;
                
            _tabSelectionTween.tweenParameter.Add(tweenParam);
        }

        _tabMoveTween = gameObject.AddComponent<TweenGroup>();
        // Created when missing so the AddListener call below has an event to attach to.
        if( _tabMoveTween.OnTweenComplete == null )
        {
            _tabMoveTween.OnTweenComplete = new UnityEngine.Events.UnityEvent();
        }
        _tabMoveTween.OnTweenComplete.AddListener(OnTweenMoveCompleted);
        _tabMoveTween.tweenParameter = new List<TweenParameter>();
        var contentMoveParam = new TweenParameter();
        contentMoveParam.data = _contentMoveTweenType;
        contentMoveParam.target = _tabContentView;
        // Because the move starts from the current value, a selection made mid-move continues from
        // the content's current position.
        contentMoveParam.startFromCurrentValue = true;
            
        _tabMoveTween.tweenParameter.Add(contentMoveParam);
    }

    public void SetSelectedTab(int index)
    {
        _currentIndex = index;
        OnTabInitialized(false);
    }
    public void SetSelectedTab(int index, bool immediate)
    {
        _currentIndex = index;
        OnTabInitialized(immediate);
    }

    public int GetSelectedTab()
    {
        return _currentIndex;
    }

    public int GetTabCount()
    {
        return _tabs.Count;
    }

    public bool IsTabInteractable( int index )
    {
        // Indices past the end, and tabs without a Button, are reported as interactable.
        if( index < _tabs.Count )
        {
            var button = _tabs[ index ].GetComponent<Button>();
            if( button != null ) {
                return button.interactable;
            }
        }
        return true;
    }

    public void SetTabInactive( int index, bool isInactive = true)
    {
        if( index < _tabs.Count )
        {
            var button = _tabs[ index ].GetComponent<Button>();
            if( button != null ) {
                button.interactable = !isInactive;
            }
        }
    }

    void OnTabInitialized(bool immediate)
    {
        // Listeners are told the new index before any buttons or tweens are updated.
        OnTabChanged.Invoke(_currentIndex);

		// The selected tab's button is disabled so it cannot be clicked again; the loop re-enables
		// every other tab.
		SetTabInactive( _currentIndex, true );

        // Stops selection coroutines that are still running, so an earlier animation does not keep
        // moving tabs after they are retargeted.
        _tabSelectionTween.StopAllCoroutines();
        for (int i = 0; i < _tabs.Count; ++i)
        {
            if(i != _currentIndex) {
                SetTabInactive( i, false );
            }
            bool selected = (i == _currentIndex);
            if(selected)
            {
                _tabMoveTween.tweenParameter[0].destinationTarget = _tabTweenNodes[i].transform;
            }
            if( _tabSelectionTween.tweenParameter[i] == null )
            {
                _tabSelectionTween.tweenParameter[i].target = _tabs[i].transform;
            }
            // The selected tab moves from the default node to the selected node, and every other
            // tab moves back to the default node.
            _tabSelectionTween.tweenParameter[i].startTarget = selected ? _selectionDefaultNode : _selectionSelectedNode;
            _tabSelectionTween.tweenParameter[i].destinationTarget = selected ? _selectionSelectedNode : _selectionDefaultNode;
        }
        if(immediate) {
            // Immediate mode sets both groups to time 1.0 instead of playing them, so the tabs and
            // content start in their final places.
            _tabSelectionTween.UpdateTime(1.0f);
            _tabMoveTween.UpdateTime(1.0f);
        } else {
            _tabSelectionTween.PlayGroup();
            _tabMoveTween.PlayGroup();
        }
        
            
    }

    void OnTweenMoveCompleted()
    {
        // OnTweenCompleted is never created in this class, so it may be null when nothing assigns
        // it.
        if (OnTweenCompleted != null)
        {
            OnTweenCompleted.Invoke();
        }
    }
}
