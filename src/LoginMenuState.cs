/*
 * Runs the login menu. Preload clears stale event gates and additively loads the login UI scene.
 * Resolve dismisses the boot loading screen, then polls menu events until the user picks a login
 * method. Picking one hides the menu and waits on the matching login sub-presentation. The exit
 * choice shows a confirmation popup and then polling continues. CheckTransition returns to the
 * parent, and Exit destroys the menu root and unloads the scene. The event gates are created once
 * in Awake and shared, so the reset in Preload discards clicks made before the menu appears.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;

public class LoginMenuState : PresentationStateImplementation
{
    [SerializeField]
    PresentationStateContextRepo    _contextRepo = null;
    [SerializeField]
    LoginMenuEventDispatcher        _eventDispatcher = null;
    [SerializeField]
    PresentationHostComponent       _facebookLoginPresentation = null;
    [SerializeField]
    PresentationHostComponent       _guestLoginPresentation = null;
    [SerializeField]
    PresentationHostComponent       _genericPopupPresentation = null;

    const string                    SceneName = "scene_UI_Login";
    /// <summary>
    /// Built in Awake, after the serialized dispatcher reference has been assigned, and shared by
    /// Preload and Resolve.
    /// </summary>
    EventGates                      _eventGates = null;

    void Awake()
    {
        _eventGates = new EventGates(_eventDispatcher);
    }

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Preload()
    {
        FlowExecutionStatus     status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            _eventGates.ResetGates();

            yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));
        
            yield return status.SetBreak();
        }
    }

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Resolve()
    {
        // This code sits before the loop, so it runs on the first advance of each new Resolve
        // enumerator; a missing loading controller is ignored.
        BootLoadingController bootLoading = FindObjectOfType<BootLoadingController>();
        if( bootLoading != null )
        {
        	bootLoading.StopLoading();
        }

        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            // The call returns -1 when no gate has fired.
            int gateId = _eventGates.GetFirstGateIdAndReset();
            // This stays null when no event fired and for the exit choice, which makes the loop
            // restart instead of finishing the state.
            System.Collections.IEnumerator  runSub = null;

            if (gateId != -1)
            {
                switch ((LoginMenuEvents)gateId)
                {
                    case LoginMenuEvents.Guest:
                        runSub = RunSubPresentation.Create(_guestLoginPresentation).Run(new[] { "GuestLoginState" });
                        break;

                    case LoginMenuEvents.Facebook:
                        runSub = RunSubPresentation.Create(_facebookLoginPresentation).Run(new[] { "FacebookLoginState" });
                        break;

                    case LoginMenuEvents.Exit:
                        System.Collections.Generic.IEnumerator<Target> exitFeedback =
                                RunSubPresentation.Create(_genericPopupPresentation)
                                    .AddParameter("Layout", "ConfirmPopup")
                                    .AddParameter("Title", Lorrorio.Localization.Localization.GetString("ActivityLog_Quit_Title"))
                                    .AddParameter("Desc", Lorrorio.Localization.Localization.GetString("ActivityLog_Quit_Text"))
                                    .AddParameter("Button0", Lorrorio.Localization.Localization.GetString("General_NoButton"))
                                    .AddParameter("Button1", Lorrorio.Localization.Localization.GetString("General_YesButton"))
                                    .AddParameter("Image", "Chandra")
                                .Run(new[] { "GenericPopupState" });

                        yield return status.SetWait(exitFeedback);

                        // The popup's active target is compared with the name of Button1, which
                        // carries the yes label; choosing no leaves the app running and the menu
                        // polling.
                        if (_genericPopupPresentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
                        {
                            // This sends the app to the background through the current Android
                            // activity instead of quitting it; it relies on the Android player
                            // class being present.
                            AndroidJavaObject javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                            AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
                            activity.Call<bool>("moveTaskToBack", true);
                        }
                        break;
                }
            }

            _eventGates.ResetGates();

            if (runSub == null)
                yield return status.SetRestart();
            else
            {
                // The menu root is hidden only after a login is chosen, so the login
                // sub-presentation is shown on its own.
                System.Collections.Generic.IEnumerator<LoginMenuContext> context = _contextRepo.WaitContext<LoginMenuContext>();
                yield return status.SetWait(context);

                context.Current.Root.SetActive(false);

                yield return status.SetWait(runSub);

                // The state finishes once the login sub-presentation ends, whatever its outcome;
                // CheckTransition then hands control back to the parent.
                yield return status.SetBreak();
            }
        }
    }

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus     status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            RelativeTarget      relativeTarget = new RelativeTarget();

            relativeTarget.SetPath(false, Presentation.StatesGuid, new string[] { ".." });
            yield return status.SetReturn(relativeTarget);

            yield return status.SetBreak();
        }
    }

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Exit()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            LoginMenuContext  context = _contextRepo.GetContext<LoginMenuContext>();
            // The root is destroyed before the scene unload starts; the unload is skipped if the
            // scene is not loaded.
            DestroyImmediate(context.Root);

            Scene loginScene = SceneManager.GetSceneByName(SceneName);
            if (loginScene.IsValid() && loginScene.isLoaded) 
                    yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));

            yield return status.SetBreak();
        }
    }
}
