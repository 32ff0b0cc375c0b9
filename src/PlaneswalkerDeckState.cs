/*
 * Runs the planeswalker deck screen. Preload loads its scene additively, starts the deck music and
 * hides the loading screen. Resolve runs version check, login, profile load and default-system
 * load as sub-presentations in that order, then waits for the deck context. CheckTransition turns
 * dispatcher events into targets: purchasing a planeswalker goes to UpgradeVaultState, and closing
 * returns to the parent. GainFocus and LoseFocus pass focus changes to the context. Exit shows the
 * top bar again if this state hid it, destroys the context, restores the menu music and unloads
 * the scene.
 */
using UnityEngine;
using Lorrorio.Core;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using System.Collections.Generic;
using PRIDEREN;
using PRIDEREN.Service;
using UnityEngine.SceneManagement;
using Lorrorio.Localization;
using PRIDEREN.Events;
using DarkTonic.MasterAudio;

public class PlaneswalkerDeckState : PresentationStateImplementation {
    private const string SceneName = "scene_UI_PlaneswalkerDecks";

    [SerializeField]
    private PresentationStateContextRepo _contextRepo;

    [SerializeField]
    private PresentationHostComponent _loginPresentation;

    [SerializeField]
    private PresentationHostComponent _versionCheckPresentation;

    [SerializeField]
    private PresentationHostComponent _loadProfilePresentation;

    [SerializeField]
    private PresentationHostComponent _genericPopupPrensentation;

    [SerializeField]
    private PresentationHostComponent _loadDefaultSystemPresentation;

    [SerializeField]
    private DeckBuildingEventDispatcher _eventDispatcher;

    /// <summary>
    /// Preload sets this to false and Resolve sets it from the "Parameters" data. Exit reads it to
    /// decide whether the top bar that Resolve hid must be shown again.
    /// </summary>
    bool m_bHidePlaneswalkerTab;
    public override IEnumerator<FlowExecutionStatus> Preload ()
    {
        var _status = new FlowExecutionStatus();
        // Each pass through the loop runs the whole body up to SetBreak.
        while (true)
        {
        yield return _status.SetReady ();

        m_bHidePlaneswalkerTab = false;

        yield return _status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));

        MasterAudio.StartPlaylist(Constants.kMusicDeck);
        // The loading screen is hidden only after the scene load has finished and the deck music
        // has started.
        ApplicationContextProxy.ShowLoadingScreen(false);

        yield return _status.SetBreak ();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Resolve ()
    {
        var _status = new FlowExecutionStatus();
        while (true)
        {
        yield return _status.SetReady ();

        // Each sub-presentation is waited on before the next one starts, so login runs only after
        // the version check, and the profile loads only after login.
        yield return _status.SetWait(RunSubPresentation.Create(_versionCheckPresentation).Run (new string[] {"VersionCheckState"}));

        yield return _status.SetWait(RunSubPresentation.Create(_loginPresentation).Run (new string[] {"LoginState"}));

        yield return _status.SetWait(RunSubPresentation.Create(_loadProfilePresentation).Run (new string[] {"LoadProfileState"}));

        yield return _status.SetWait(RunSubPresentation.Create(_loadDefaultSystemPresentation).Run (new string[] {"LoadDefaultSystemState"}));

        // WaitContext returns a waitable that is only yielded further down. The parameter check
        // runs in between, so the top bar can start hiding before the context is ready.
        var context = _contextRepo.WaitContext<PlaneswalkerDeckContext>();

        // Check the parameters to see if we have to hide the planeswalker tab
        DeckBuildingStateParameters parameters;
        if (Presentation.ActiveTarget.TryGetData<DeckBuildingStateParameters>("Parameters", out parameters))
        {
            // The main menu context is optional. When the repo has none, the flag is still stored
            // but no tween runs.
            MainMenuContext mainMenuContext = _contextRepo.HasContext<MainMenuContext>() ? _contextRepo.GetContext<MainMenuContext>() : null;

            m_bHidePlaneswalkerTab = parameters.HidePlaneswalkerTab;

            if (m_bHidePlaneswalkerTab && mainMenuContext != null)
            {
                mainMenuContext.HideTopBarWithTween();
            }
        }

        yield return _status.SetWait(context);
        // The context's current component is enabled only after the wait, so the deck screen
        // becomes active once its context exists.
        context.Current.enabled = true;

        yield return _status.SetBreak ();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition ()
    {
        var _status = new FlowExecutionStatus();
        var newTarget = new RelativeTarget();
        var eventGates = new EventGates(_eventDispatcher);

        while (true)
        {
            yield return _status.SetReady ();

            newTarget.Reset();

            int gateId = eventGates.FirstGateId();
            if (gateId != -1)
            {
                switch ((DeckEvents)gateId) {
                    case DeckEvents.PurchasePlaneswalker:
                        // The path goes up one level with ".." and then into UpgradeVaultState,
                        // with "Tab" data set to 1.
                        newTarget.SetPath(false, Presentation.StatesGuid, "..", "UpgradeVaultState")
                            .AddData("Tab", 1);
                        break;
                    case DeckEvents.CloseFavoriteDecks:
                        newTarget.SetPath(false, Presentation.StatesGuid, "..");
                        break;
                    default:
                        break;
                }

                if (newTarget.IsSet)
                {
                    yield return _status.SetReturn(newTarget);
                    // The target is cleared as soon as it has been returned, so the same path is
                    // not returned again.
                    newTarget.Reset();
                }
            }

            eventGates.ResetGates();
            yield return _status.SetRestart ();
        }
    }

    public override IEnumerator<FlowExecutionStatus> GainFocus ()
    {
        var _status = new FlowExecutionStatus();

        while (true)
        {
            // A null context is checked for here, and in that case the focus change and refresh
            // are skipped.
            PlaneswalkerDeckContext context = _contextRepo.GetContext<PlaneswalkerDeckContext>();

            if (context != null)
            {
                context.OnFocusChanged(true);

                // On regaining focus, the planeswalker infos and the deck list are refreshed, so
                // they reflect the current profile data.
                context.PlaneswalkerDeckController.PlaneswalkerSelectionView.UpdatePlaneswalkerInfos();
                context.PlaneswalkerDeckController.DeckListView.RefreshData();
            }

            yield return _status.SetBreak ();
        }
    }

    public override IEnumerator<FlowExecutionStatus> LoseFocus ()
    {
        var _status = new FlowExecutionStatus();

        while (true)
        {
            PlaneswalkerDeckContext context = _contextRepo.GetContext<PlaneswalkerDeckContext>();
            if (context != null)
            {
                context.OnFocusChanged(false);
            }
            yield return _status.SetBreak ();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit ()
    {
        var _status = new FlowExecutionStatus();
        while (true)
        {
        yield return _status.SetReady ();

        MainMenuContext mainMenuContext = _contextRepo.HasContext<MainMenuContext>() ? _contextRepo.GetContext<MainMenuContext>() : null;
        // The top bar comes back only when Resolve hid it, as recorded in the flag, and a main
        // menu context exists.
        if (m_bHidePlaneswalkerTab && mainMenuContext != null)
        {
            mainMenuContext.ShowTopBarWithTween();
        }

        // Destroy context
        PlaneswalkerDeckContext context = _contextRepo.GetContext<PlaneswalkerDeckContext>();
        // The context's root is destroyed before the scene that held it is unloaded.
        DestroyImmediate(context.Root);

        // Switches back to the menu playlist, in place of the deck playlist that Preload started.
        MasterAudio.StartPlaylist(Constants.kMusicMenus);

        Scene scene = SceneManager.GetSceneByName(PlaneswalkerDeckState.SceneName);
        // The unload is requested only for a scene that is valid and still loaded.
        if (scene.IsValid() && scene.isLoaded)
        {
            _status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync (PlaneswalkerDeckState.SceneName));
        }
        yield return _status.SetBreak ();
        }
    }
}
