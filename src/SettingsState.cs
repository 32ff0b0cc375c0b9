/*
 * Runs the settings screen and its Facebook link or unlink action. Preload loads the scene
 * additively and hides the loading screen. Resolve first runs the login sub-presentation from
 * LoginState and waits for it to finish, then waits for the SettingsContext and enables it.
 * CheckTransition reacts only to the Facebook login-menu event. If Facebook is already linked, it
 * runs a logout request, wipes PlayerPrefs, invalidates login info and fires the application
 * restart event. If not, it runs the Facebook login sub-presentation with Migrate set. Exit
 * destroys the context's root object and unloads the scene.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * Convention for presentation authors: use the Awake method to instantiate presentation components
 * that are meant to die with the presentation. Use Start to instantiate components which will flow
 * to the next presentation state (across scene boundaries).
 */
public class SettingsState : PresentationStateImplementation
{
    //================================================================= DATA MEMBERS
    #region DATA_MEMBERS
    // constants ...............................................................
    const string SceneName = "scene_UI_Settings";

    // properties ..............................................................
    // methods .................................................................
    // static methods ..........................................................
    #endregion

    // inspector fields ............................................................
    [SerializeField] PresentationStateContextRepo _contextRepo;
    /// <summary>
    /// CheckTransition builds its gates on this dispatcher and casts the ids to LoginMenuEvents.
    /// </summary>
    [SerializeField] LoginMenuEventDispatcher _loginMenuEventDispatcher;
    /// <summary>
    /// Used only to raise OnRestart after a Facebook logout.
    /// </summary>
    [SerializeField] ApplicationEventDispatcher _applicationEventDispatcher;
    [SerializeField] PresentationHostComponent _loginPresentation;
    [SerializeField] PresentationHostComponent _facebookLoginPresentation;
    /// <summary>
    /// Hosts the generic request screen that runs the logout call and shows its localized text.
    /// </summary>
    [SerializeField] PresentationHostComponent _genericServiceRequestPresentation;

    // instance fields .........................................................

    //================================================================= METHODS
    #region METHODS
    // constructors / destructors ..............................................

    // public methods ..........................................................
    // lifecycle ...............................................................
    public override IEnumerator<FlowExecutionStatus> Preload()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));

            // The loading screen is hidden only after the scene load has been waited on.
            ApplicationContextProxy.ShowLoadingScreen(false);

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            // This step runs before the context wait, so the settings context is enabled only
            // after the login sub-presentation returns.
            yield return status.SetWait(RunSubPresentation.Create(_loginPresentation)
                .Run(new[] { "LoginState" }));

            IEnumerator<SettingsContext> context = _contextRepo.WaitContext<SettingsContext>();
            yield return status.SetWait(context);

            // Enables the context's component once it is available.
            context.Current.enabled = true;

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();
        EventGates eventGates = new EventGates(_loginMenuEventDispatcher);

        while (true)
        {
            yield return status.SetReady();

            int gateId;
            // FirstGateId reads the id without resetting; the reset happens at the end of the
            // pass.
            if ((gateId = eventGates.FirstGateId()) != -1)
                switch ((LoginMenuEvents)gateId)
                {
                    case LoginMenuEvents.Facebook:

                        // Found by a scene-wide search instead of the repo. Its
                        // IsProcessingFacebook flag is raised around the wait in both branches.
                        SettingsContext context = UnityEngine.Object.FindObjectOfType<SettingsContext>();

                        if (ApplicationContextProxy.UserProfile.HasFacebook)
                        {
                            // The lambda delays the logout call, so the generic request
                            // presentation creates the request from the factory instead of it
                            // running here.
                            IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(() => FacebookService.LogoutFacebook());
                            IEnumerator<Target> run = RunSubPresentation.Create(_genericServiceRequestPresentation)
                                .AddParameter("RequestFactory", requestFactory)
                                .AddParameter("Text", Localization.GetString("Service_Facebook_Logout"))
                                .Run(new[] { "GenericServiceRequestState" });

                            context.IsProcessingFacebook = true;
                            MainMenuContext menuContext = UnityEngine.Object.FindObjectOfType<MainMenuContext>();
                            if (menuContext != null)
                            {
                                // Hides the main menu, if one exists, and shows the loading screen
                                // before waiting on the logout.
                                menuContext.SetMainMenuVisible(false);
                            }

                            ApplicationContextProxy.ShowLoadingScreen(true);

                            yield return status.SetWait(run);

                            context.IsProcessingFacebook = false;

                            // DeleteAll removes every PlayerPrefs key, not only login ones, and
                            // Save writes the now empty store out.
                            PlayerPrefs.DeleteAll();
                            PlayerPrefs.Save();

                            ApplicationContextProxy.UserProfile.InvalidateLoginInfo();

                            // Raises the restart event after local data and login info are
                            // cleared; this pass then ends with a break instead of a restart.
                            _applicationEventDispatcher.TriggerEvent(ApplicationEvents.OnRestart);

                            yield return status.SetBreak();
                        }
                        else
                        {
                            context.IsProcessingFacebook = true;
                            // Migrate is passed as true to the Facebook login presentation, which
                            // starts from FacebookLoginState.
                            IEnumerator<Target> runSub = RunSubPresentation.Create(_facebookLoginPresentation)
                                .AddParameter("Migrate", true)
                                .Run(new[] { "FacebookLoginState" });

                            yield return status.SetWait(runSub);
                            context.IsProcessingFacebook = false;
                        }

                        break;
                }

            // Reached on every pass that does not break, so the Facebook event is consumed once
            // handled.
            eventGates.ResetGates();
            yield return status.SetRestart();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            SettingsContext context = _contextRepo.GetContext<SettingsContext>();

            // Uses GetContext without waiting, so the context must still be registered. Its Root
            // is destroyed at once, before the scene unload starts.
            DestroyImmediate(context.Root);

            Scene scene = SceneManager.GetSceneByName(SceneName);
            if (scene.IsValid() && scene.isLoaded)
            {
                yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
            }

            yield return status.SetBreak();
        }
    }
    #endregion
}
