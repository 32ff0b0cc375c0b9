/*
 * Shows a product popup and reports a purchase confirmation through a callback supplied by the
 * caller. Preload loads or reactivates the popup scene through SceneCache. Resolve finds the popup
 * context, reads the "parameters" data, shows the product, hides the main menu top bar while
 * noting whether it was visible, and pauses every activity-log carousel. CheckTransition returns
 * to the enclosing state named Close or Confirm, calling the callback on Confirm. Exit deactivates
 * the cached scene, restores the top bar only if it was visible, and unpauses the carousels.
 * _parameters and _showTopBar carry state from Resolve into the later methods.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;

using PRIDEREN.Events;
using PRIDEREN.Model;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using PRIDEREN.View;

/// <summary>
/// Data the caller stores under the "parameters" key. On Confirm, OnPurchaseCallback receives the
/// Id of Product.
/// </summary>
public class ShowcasePoupParameters
{
    public Product Product;
    public Action<String> OnPurchaseCallback;
}

/*
 * Convention for presentation authors: use the Awake method to instantiate presentation components
 * that are meant to die with the presentation. Use Start to instantiate components which will flow
 * to the next presentation state (across scene boundaries).
 */
public class ShowcasePopupState : PresentationStateImplementation
{
    //================================================================= DATA MEMBERS
    #region DATA_MEMBERS
    // constants ...............................................................

    // properties ..............................................................
    // methods .................................................................
    // static methods ..........................................................
    #endregion

    // inspector fields ............................................................
    [SerializeField] PresentationStateContextRepo _contextRepo;
    [SerializeField] ShowcasePopupEventDispatcher _eventDispatcher;

    // instance fields .........................................................
    private ShowcasePopupContext _context;
    private ShowcasePoupParameters _parameters;
    /// <summary>
    /// Holds TopBarVisible as it was in Resolve, so Exit shows the bar again only if it was shown;
    /// false when no main menu context exists.
    /// </summary>
    private bool _showTopBar;
    
    /// <summary>
    /// Serialized, so each instance can name its own scene. It is the SceneCache key for both
    /// activation and deactivation.
    /// </summary>
    [SerializeField] string _sceneName = "scene_UI_ShowcasePopup";

    //================================================================= METHODS
    #region METHODS
    // constructors / destructors ..............................................

    // public methods ..........................................................
    // lifecycle ...............................................................

    public override IEnumerator<FlowExecutionStatus> Preload() {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true) {
            yield return status.SetReady();

            // The SceneCache coroutine runs on this component, and the flow waits for that
            // coroutine to finish.
            yield return status.SetWaitCoroutine(StartCoroutine(SceneCache.LoadOrActivate(_sceneName)));

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Resolve() {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true) {
            yield return status.SetReady();

            IEnumerator<ShowcasePopupContext> context = _contextRepo.WaitContext<ShowcasePopupContext>();
            // Steps the enumerator once. The flow waits on it only when that first step yields no
            // context, so an already available context is used at once.
            if (context.MoveNext() && context.Current == null) {
                yield return status.SetWait(context);
            }

            // If the wait still produced nothing, one frame passes. The null check below then
            // skips all setup if the context is still missing.
            if (context.Current == null) {
                // Context destroyed while waiting
                // Wait for next context
                yield return status.SetWaitFrame();
            }

            if (context.Current != null) {
                _context = context.Current;
                UGUIShowcasePopupView popupView = _context.PopupView;

                // Product, top bar and carousels are touched only when "parameters" data is found
                // on the active target.
                if (Presentation.ActiveTarget.TryGetData("parameters", out _parameters))
                {
                    popupView.SetProduct(_parameters.Product);

                    // HasContext is checked first so GetContext runs only for a registered main
                    // menu.
                    MainMenuContext mainMenuContext =
                        _contextRepo.HasContext<MainMenuContext>() ?
                        _contextRepo.GetContext<MainMenuContext>() : null;

                    if (mainMenuContext != null)
                    {
                        _showTopBar = mainMenuContext.TopBarVisible;
                        mainMenuContext.HideTopBarWithTween();
                    }
                    else
                    {
                        _showTopBar = false;
                    }

                    // Pauses every ActivityLogWidgetMultipleViewBase found in the loaded scenes
                    // while the popup is open.
                    var carousels = GameObject.FindObjectsOfType<ActivityLogWidgetMultipleViewBase>();
                    foreach (var carousel in carousels)
                    {
                        carousel.paused = true;
                    }
                }
            }

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition() {
        FlowExecutionStatus status = new FlowExecutionStatus();
        RelativeTarget relativeTarget = new RelativeTarget();
        EventGates eventGates = new EventGates(_eventDispatcher);

        while (true) {
            yield return status.SetReady();

            // Cleared at the start of each pass, so a target returned earlier is not returned
            // again.
            relativeTarget.Reset();
            
            int gateId = -1;
            if ((gateId = eventGates.FirstGateId()) != -1)
                switch ((ShowcasePopupEvents)gateId) {
                    case ShowcasePopupEvents.Close:
                        // The returned target is named after ConfirmationPopupEvents, so the
                        // caller reads a Close or Confirm outcome by name.
                        relativeTarget.SetName(ConfirmationPopupEvents.Close.ToString()).SetPath(false, Presentation.StatesGuid, new[] { ".." });
                        break;
                    case ShowcasePopupEvents.Confirm:
                        // The callback runs only when Resolve read parameters; it gets the product
                        // Id before the target is returned.
                        if(_parameters != null) {
                            _parameters.OnPurchaseCallback(_parameters.Product.Id);
                        }
                        relativeTarget.SetName(ConfirmationPopupEvents.Confirm.ToString()).SetPath(false, Presentation.StatesGuid, new[] { ".." });
                        break;
                }

            // Gates are reset before any return, so the handled event is already consumed when
            // control leaves.
            eventGates.ResetGates();
            
            if (relativeTarget.IsSet) {
                yield return status.SetReturn(relativeTarget);
            }

            yield return status.SetRestart();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit() {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true) {
            yield return status.SetReady();
            // Deactivates the scene instead of unloading it, leaving it in SceneCache for the next
            // Preload.
            SceneCache.Deactivate(_sceneName);

            MainMenuContext mainMenuContext =
                _contextRepo.HasContext<MainMenuContext>() ?
                _contextRepo.GetContext<MainMenuContext>() : null;

            // Both conditions must hold: a main menu must exist and its bar must have been visible
            // in Resolve.
            if (mainMenuContext != null && _showTopBar)
            {
                mainMenuContext.ShowTopBarWithTween();
            }


            // Unpauses every carousel found now, not only those that Resolve paused.
            var carousels = GameObject.FindObjectsOfType<ActivityLogWidgetMultipleViewBase>();
            foreach (var carousel in carousels)
            {
                carousel.paused = false;
            }
            
            yield return status.SetBreak();
        }
    }
    #endregion
}
