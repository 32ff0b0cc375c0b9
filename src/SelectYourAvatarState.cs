/*
 * Runs the avatar selection screen. Preload holds a named UI input lock while the scene loads
 * additively. CheckTransition turns the Close event into a return to the enclosing state. Exit
 * frees unused assets, unloads the scene, and then refreshes the player profile fields. The event
 * gates are created at the start of CheckTransition instead of in Awake, so they exist only once
 * the flow runs that method. Each lifecycle method loops forever, so the flow can run it again on
 * a later visit.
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
public class SelectYourAvatarState : PresentationStateImplementation
{
    //================================================================= DATA MEMBERS
    #region DATA_MEMBERS
    // constants ...............................................................
    private const string SceneName = "scene_UI_SelectYourAvatar";

    // properties ..............................................................
    // methods .................................................................
    // static methods ..........................................................
    #endregion

    // inspector fields ............................................................
    [SerializeField] private PresentationStateContextRepo m_pContextRepo;
    /// <summary>
    /// Source of the events that the gates turn into SelectYourAvatarEvents ids.
    /// </summary>
    [SerializeField] private SelectYourAvatarEventDispatcher m_pEventDispatcher;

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
			// The check keeps a repeat Preload pass from locking again under the "Select Avatar"
			// key while that lock is still held.
			if (!UGUIUtility.IsInputLocked("Select Avatar")) {
				UGUIUtility.InputLock("Select Avatar");
			}
            yield return pFlowExecutionStatus.SetReady();

            yield return pFlowExecutionStatus.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SelectYourAvatarState.SceneName, LoadSceneMode.Additive));
            // The unlock uses the same key string as the lock, so input stays blocked for exactly
            // the length of the scene load.
            UGUIUtility.InputUnlock("Select Avatar");
            yield return pFlowExecutionStatus.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus pFlowExecutionStatus = new FlowExecutionStatus();
        RelativeTarget pRelativeTarget = new RelativeTarget();

        // A new gates object is stored in the shared field each time the flow creates this
        // enumerator.
        m_pEventGates = new EventGates(m_pEventDispatcher);

        while(true) {
            yield return pFlowExecutionStatus.SetReady();

            int iGateId = m_pEventGates.GetFirstGateIdAndReset();
            if (iGateId != -1) {
                switch((SelectYourAvatarEvents)iGateId) {
                    case SelectYourAvatarEvents.Close:
                        // The relative path ".." under this presentation's states id leads back to
                        // the enclosing state.
                        pRelativeTarget.SetPath(false, Presentation.StatesGuid, new []{ ".." });
                        break;
                }

                // Only Close sets the target; other event ids fall through without returning.
                if (pRelativeTarget.IsSet) {
                    yield return pFlowExecutionStatus.SetReturn(pRelativeTarget);
                }
            }

            // Gates are reset on every pass, whether or not an event was handled.
            m_pEventGates.ResetGates();
            yield return pFlowExecutionStatus.SetRestart();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        FlowExecutionStatus pFlowExecutionStatus = new FlowExecutionStatus();

        while(true) {
            yield return pFlowExecutionStatus.SetReady();

            // Releases assets that nothing references any more before the scene itself is
            // unloaded.
            Resources.UnloadUnusedAssets();
            Scene pScene = SceneManager.GetSceneByName(SelectYourAvatarState.SceneName);
            if (pScene.IsValid() && pScene.isLoaded) {
                yield return pFlowExecutionStatus.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SelectYourAvatarState.SceneName));
            }

            // The wait comes after the unload, so the profile fields are refreshed only once this
            // screen is gone.
            IEnumerator<PlayerProfileContext> pContextEnumerator = m_pContextRepo.WaitContext<PlayerProfileContext>();
            yield return pFlowExecutionStatus.SetWait(pContextEnumerator);

            if (pContextEnumerator.Current != null)
            {
                // Fetches the PlayerProfileContext component on the waited object. A missing
                // component or a null Controller skips the refresh.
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
