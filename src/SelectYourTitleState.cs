/*
 * Runs the title selection screen with the same flow as the avatar screen. Preload locks UI input
 * under the "Select Title" key until the additive scene load completes. CheckTransition returns to
 * the enclosing state on Close. Exit unloads unused assets and the scene, then waits for the
 * player profile context and repopulates its controller's fields. The event gates field is filled
 * only when CheckTransition starts, and it is shared by every later pass of that loop.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;

using PRIDEREN.Events;

using System.Collections.Generic;
using Solmevio.UGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * Convention for presentation authors: use the Awake method to instantiate presentation components
 * that are meant to die with the presentation. Use Start to instantiate components which will flow
 * to the next presentation state (across scene boundaries).
 */
public class SelectYourTitleState : PresentationStateImplementation
{
    //================================================================= DATA MEMBERS
    #region DATA_MEMBERS
    // constants ...............................................................
    private const string SceneName = "scene_UI_SelectYourTitle";

    // properties ..............................................................
    // methods .................................................................
    // static methods ..........................................................
    #endregion

    // inspector fields ............................................................
    [SerializeField] private PresentationStateContextRepo m_pContextRepo;
    /// <summary>
    /// Its events are cast to SelectYourTitleEvents after the gates report them.
    /// </summary>
    [SerializeField] private SelectYourTitleEventDispatcher m_pEventDispatcher;

    // instance fields .........................................................
    private EventGates m_pEventGates;

    //================================================================= METHODS
    #region METHODS
    // constructors / destructors ..............................................

    // public methods ..........................................................
    // lifecycle ...............................................................
    public override IEnumerator<FlowExecutionStatus> Preload()
    {
        FlowExecutionStatus pFlowExecutionStatus = new FlowExecutionStatus();

        while(true) {
			// Locks only when no "Select Title" lock is already held, for example from a previous
			// pass.
			if (!UGUIUtility.IsInputLocked("Select Title")) {
				UGUIUtility.InputLock("Select Title");
			}
            yield return pFlowExecutionStatus.SetReady();

            yield return pFlowExecutionStatus.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SelectYourTitleState.SceneName, LoadSceneMode.Additive));
            // Lifts the lock once the async load has been waited on; the key must match the one
            // used when locking.
            UGUIUtility.InputUnlock("Select Title");
            yield return pFlowExecutionStatus.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus pFlowExecutionStatus = new FlowExecutionStatus();
        RelativeTarget pRelativeTarget = new RelativeTarget();

        // The gates exist from here on, so events raised before CheckTransition first runs are not
        // seen.
        m_pEventGates = new EventGates(m_pEventDispatcher);

        while(true) {
            yield return pFlowExecutionStatus.SetReady();

            int iGateId = m_pEventGates.GetFirstGateIdAndReset();
            if (iGateId != -1) {
                switch((SelectYourTitleEvents)iGateId) {
                    case SelectYourTitleEvents.Close:
                        // ".." resolves against Presentation.StatesGuid to the state above this
                        // one.
                        pRelativeTarget.SetPath(false, Presentation.StatesGuid, new []{ ".." });
                        break;
                }

                // A return happens only when Close has set the target.
                if (pRelativeTarget.IsSet) {
                    yield return pFlowExecutionStatus.SetReturn(pRelativeTarget);
                }
            }

            // Every pass ends with a gate reset, so any event left over after the first one is
            // discarded.
            m_pEventGates.ResetGates();
            yield return pFlowExecutionStatus.SetRestart();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        FlowExecutionStatus pFlowExecutionStatus = new FlowExecutionStatus();

        while(true) {
            yield return pFlowExecutionStatus.SetReady();

            // Unloads unreferenced assets first, then the scene below if it is still valid and
            // loaded.
            Resources.UnloadUnusedAssets();
            Scene pScene = SceneManager.GetSceneByName(SelectYourTitleState.SceneName);
            if (pScene.IsValid() && pScene.isLoaded) {
                yield return pFlowExecutionStatus.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SelectYourTitleState.SceneName));
            }

            IEnumerator<PlayerProfileContext> pContextEnumerator = m_pContextRepo.WaitContext<PlayerProfileContext>();
            // Waits until a PlayerProfileContext is registered before reading it.
            yield return pFlowExecutionStatus.SetWait(pContextEnumerator);

            if (pContextEnumerator.Current != null)
            {
                // Each of the component and its Controller is null-checked, so PopulateFields runs
                // only when both exist.
                var pPlayerProfileContext = pContextEnumerator.Current.GetComponent<PlayerProfileContext>();
                if (pPlayerProfileContext != null)
                {
                    var pPlayerProfileController = pPlayerProfileContext.Controller;
                    if (pPlayerProfileController != null)
                        pPlayerProfileController.PopulateFields();
                }
            }

            yield return pFlowExecutionStatus.SetBreak();
        }
    }
    #endregion
}
