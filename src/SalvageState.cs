/*
 * Runs the salvage screen within the presentation flow. Preload clears the event gates and loads
 * the salvage scene additively. Resolve waits for the scene's SalvageContext, hands it the active
 * target's "Parameters" data, and switches the main menu to crafting currencies. Exit switches the
 * menu back and unloads the scene. GainFocus and LoseFocus forward focus changes to the context
 * that Resolve stored. The gates are built in Awake, so the lifecycle methods all poll the same
 * instance.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * Convention for presentation authors: use the Awake method to instantiate presentation components
 * that are meant to die with the presentation. Use Start to instantiate components which will flow
 * to the next presentation state (across scene boundaries).
 */
public class SalvageState : PresentationStateImplementation
{
    //================================================================= DATA MEMBERS
    #region DATA_MEMBERS
    // constants ...............................................................
    const string StateName = "Salvage";
    /// <summary>
    /// Used both to load the scene additively in Preload and to look it up and unload it in Exit,
    /// so one name controls both.
    /// </summary>
    const string SceneName = "scene_UI_Salvage";

    // properties ..............................................................
    // methods .................................................................
    // static methods ..........................................................
    #endregion

    // inspector fields ............................................................
    [SerializeField] PresentationStateContextRepo _contextRepo;
    /// <summary>
    /// Wrapped by the event gates in Awake; the integer gate ids it produces are cast to
    /// GenericStateEvents in CheckTransition.
    /// </summary>
    [SerializeField] GenericStateEventDispatcher _eventDispatcher;

    // instance fields .........................................................
    private EventGates _eventGates;
    /// <summary>
    /// Set only in Resolve when the waited context is not null; GainFocus and LoseFocus call into
    /// it directly, so they rely on Resolve having set it.
    /// </summary>
    private SalvageContext _context;

    //================================================================= METHODS
    #region METHODS
    // constructors / destructors ..............................................

    // public methods ..........................................................
    // lifecycle ...............................................................
    void Awake() {
        _eventGates = new EventGates(_eventDispatcher);
    }

    public override IEnumerator<FlowExecutionStatus> Preload()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            // Clears any gate state left from an earlier pass before the scene loads again.
            _eventGates.ResetGates();

            // The additive mode keeps the scenes already loaded, such as the main menu, alive
            // alongside this one.
            yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            IEnumerator<SalvageContext> context = _contextRepo.WaitContext<SalvageContext>();
            // The flow steps the context enumerator until it finishes; only then is its Current
            // read below.
            yield return status.SetWait(context);

            MainMenuContext mainMenuContext;
            // The main menu context is optional, so the currency switch happens only when one is
            // registered.
            if (_contextRepo.TryGetContext(out mainMenuContext)) {
                mainMenuContext.ShowCraftingCurrencies();
            }

            if (context.Current != null) {
                _context = context.Current;
                SalvageStateParameters parameters;
                // The return value is not checked, so SetupContext receives whatever TryGetData
                // writes to the out value when there is no "Parameters" entry.
                Presentation.ActiveTarget.TryGetData("Parameters", out parameters);
                _context.SetupContext(parameters);
            }

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition() {
        FlowExecutionStatus status = new FlowExecutionStatus();
        RelativeTarget relativeTarget = new RelativeTarget();

        while (true) {
            yield return status.SetReady();

            // A value of -1 means no gate has fired; any other value is an event id from the
            // dispatcher.
            int gateId = _eventGates.GetFirstGateIdAndReset();
            if (gateId != -1) {
                switch ((GenericStateEvents)gateId) {
                    case GenericStateEvents.Close:
                        break;
                }

                // After a target is returned, a fresh RelativeTarget replaces it so later passes
                // start unset.
                if (relativeTarget.IsSet) {
                    yield return status.SetReturn(relativeTarget);
                    relativeTarget = new RelativeTarget();
                }
            }

            // Sends the flow back to the top of the loop, so polling continues until a target is
            // returned.
            yield return status.SetRestart();
        }
    }

    public override IEnumerator<FlowExecutionStatus> GainFocus() {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true) {
            // Passes true here and false in LoseFocus, so the context sees each focus change.
            _context.OnFocusChanged(true);

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> LoseFocus() {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true) {
            _context.OnFocusChanged(false);

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            MainMenuContext mainMenuContext;
            if (_contextRepo.TryGetContext(out mainMenuContext)) {
                // Undoes the switch to crafting currencies made in Resolve.
                mainMenuContext.ShowRegularCurrencies();
            }

            Scene scene = SceneManager.GetSceneByName(SceneName);
            // UnloadSceneAsync is called only when the scene is valid and loaded, for example not
            // when Preload never finished.
            if (scene.IsValid() && scene.isLoaded) {
                yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
            }

            yield return status.SetBreak();
        }
    }
    #endregion
}
