/*
 * Drives a planeswalker detail panel. ShowDetail fills the header, ability, story and deck list
 * views and plays the show tween. It also stores closures that redraw the same planeswalker, and
 * deck updates from the dispatcher or an alternate-form toggle run these closures. Hide plays the
 * exit tween, and the object is deactivated only when that tween completes. While the themed-deck
 * first-time flow is unfinished, a claimable theme deck triggers the tutorial prompt, which waits
 * until the deck tab is selected.
 */
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.UI;
using System;
using Lorrorio.Tween;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PRIDEREN.Controller;

public class PlaneswalkerDetailView : MonoBehaviour
{
    [SerializeField] private DeckBuildingEventDispatcher _deckBuildingEventDispatcher;
    [SerializeField] private DeckListView _deckListView;
    [SerializeField] private PlaneswalkerHeaderView _headerView;
    [SerializeField] private UGUIPlaneswalkerInfoView _abilityView;
    [SerializeField] private UGUIPlaneswalkerStoryView _storyView;

    [SerializeField] private TweenGroup _showDetail;
    [SerializeField] private TweenGroup _hideDetail;

    [SerializeField] private Button _backButton;
    [SerializeField] private Button _healButton;

    [SerializeField] private PlaneswalkerLevelBar _experienceBar;

    [SerializeField] private UGUITabView _uguiTabView;

    /// <summary>
    /// These events are raised by HoldExperience and ReleaseExperience. This class only raises them
    /// and never subscribes to them.
    /// </summary>
    public readonly UnityEvent OnHoldExperience = new UnityEvent();
    public readonly UnityEvent OnReleaseExperience = new UnityEvent();

    public DeckListView DeckListView
    {
        get { return _deckListView; }
    }
    public bool Visible { get; private set; }
    /// <summary>
    /// This stays null until the first ShowDetail call, which is why RefreshInvoke checks it before
    /// invoking.
    /// </summary>
    public Action Refresh { get; private set; }
    /// <summary>
    /// ShowAlternateForm invokes this without a null check, so ShowDetail must have run first.
    /// </summary>
    public Action OnShowAlternateForm { get; private set; }
    public UnityEngine.UI.Button BackButton {
        get { return _backButton; }
    }

    public UnityEngine.UI.Button HealButton {
        get { return _healButton; }
    }
        
    /// <summary>
    /// If no bar is assigned in the inspector, the first child PlaneswalkerLevelBar is found on
    /// first access and cached.
    /// </summary>
    public PlaneswalkerLevelBar ExperienceBar
    {
        get
        {
            if (_experienceBar == null)
            {
                _experienceBar = this.GetComponentInChildren<PlaneswalkerLevelBar>();
            }
            return _experienceBar;
        }
    }

    public PlaneswalkerHeaderView HeaderView
    {
        get { return _headerView; }
    }

    private PRIDEREN.ArtManager.Texture2DRequest _artRequest;

    // Use this for initialization
    void Start()
    {
        _hideDetail.UpdateTime(1f);
        // Deactivation is tied to the end of the hide tween, so the panel animates out before it
        // disappears.
        _hideDetail.OnTweenComplete.AddListener(OnHidden);
        // Every deck update redraws the current planeswalker through Refresh, if ShowDetail has
        // been called.
        _deckBuildingEventDispatcher.OnDeckUpdated.AddListener(RefreshInvoke);

        Visible = false;
    }

    private void RefreshInvoke()
    {
        if (Refresh != null)
        {
            Refresh.Invoke();
        }
    }

    private void OnDestroy()
    {
        // Without this removal, the dispatcher would keep calling RefreshInvoke on a destroyed
        // view.
        _deckBuildingEventDispatcher.OnDeckUpdated.RemoveListener(RefreshInvoke);
    }

    #region Actions
    public void ShowDetail(Planeswalker planeswalker, bool showLockedSlots, PlaneswalkerDeckTutorial tutorial = null)
    {
        // Both closures fetch the planeswalker from the user's collection again by static id, so a
        // redraw shows current data instead of the object captured here.
        Refresh = delegate ()
        {
            Planeswalker pw = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(planeswalker.StaticId);
            this.ShowDetail(pw, showLockedSlots, tutorial);
        };
        OnShowAlternateForm = delegate ()
        {
            Planeswalker pw = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(planeswalker.StaticId);
            // Flipping the flag and then calling ShowDetail again rebuilds every subview in the
            // other form.
            pw.AlternateFormActive = !pw.AlternateFormActive;
            this.ShowDetail(pw, showLockedSlots, tutorial);
        };
        if (_headerView != null)
        {
            _headerView.Setup(planeswalker);
        }
        if (_abilityView != null)
        {
            _abilityView.SetAbilities(planeswalker);
            _abilityView.SetManaModifiers(planeswalker.MatchBonusPool);
        }
        if (_storyView != null)
        {
            _storyView.SetStory(planeswalker.Data.BackstoryKey);
        }

        // The first claimable theme deck is looked for only while the themed-deck first-time flow
        // is incomplete. Otherwise themed stays null and the deck list receives null.
        Deck themed = null;
        if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedThemedDeckFTUE)
        {
            for (int i = 0; i < planeswalker.ThemeDecks.Count; ++i)
            {
                if (planeswalker.ThemeDecks[i].IsClaimable)
                {
                    themed = planeswalker.ThemeDecks[i];
                    break;
                }
            }
        }
        // The prompt needs both a claimable theme deck and a tutorial. If the tab view exists and
        // another tab is selected, the prompt waits for a tab tween that ends on the deck tab.
        if (themed != null && tutorial != null)
        {
            if (_uguiTabView != null)
            {
                if (_uguiTabView.GetSelectedTab() != PlaneswalkerDeckTutorial.PlaneswalkerTabNames.DECK)
                {
                    // The variable is declared before the lambda so that the lambda can refer to
                    // itself and unsubscribe, which makes the prompt fire only once.
                    UnityAction tDelegateAction = null;
                    tDelegateAction = () =>
                    {
                        if (_uguiTabView.GetSelectedTab() == PlaneswalkerDeckTutorial.PlaneswalkerTabNames.DECK && themed != null && tutorial != null)
                        {
                            tutorial.ShowCompletedThemedDeckSeletion();
                            _uguiTabView.OnTweenCompleted.RemoveListener(tDelegateAction);
                        }
                    };
                    _uguiTabView.OnTweenCompleted.AddListener(tDelegateAction);
                }
                else
                {
                    tutorial.ShowCompletedThemedDeckSeletion();
                }
            }
            else
            {
                tutorial.ShowCompletedThemedDeckSeletion();
            }
        }

        _deckListView.ShowDecks(planeswalker, showLockedSlots, themed);

        _showDetail.PlayGroup();
        Visible = true;
    }

    /// <summary>
    /// Only the tutorial argument is used here, and the prompt is shown at once.
    /// </summary>
    public void ShowTutorial(bool hasThemedDeck, bool isDeckTab, PlaneswalkerDeckTutorial pTutorial) {
        pTutorial.ShowCompletedThemedDeckSeletion();
    }

    public void Hide()
    {
        // Visible turns false immediately, while the object stays active until OnHidden runs at
        // the end of the tween.
        _hideDetail.PlayGroup();
        Visible = false;
        if (_artRequest != null)
        {
            _artRequest.Cancel();
            _artRequest = null;
        }

    }

    public void HoldExperience()
    {
        OnHoldExperience.Invoke();
    }

    public void ReleaseExperience()
    {
        OnReleaseExperience.Invoke();
    }

    public void ShowAlternateForm()
    {
        OnShowAlternateForm.Invoke();
    }

    #endregion

    #region Callbacks
    private void OnHidden()
    {
        this.gameObject.SetActive(false);
    }
    #endregion


}
