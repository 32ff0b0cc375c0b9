/*
 * Shows a drop-chance popup for a product and amount. Preload loads or reactivates a cached scene.
 * Resolve finds the popup context, gives its view the "parameters" data and pauses every
 * ActivityLogWidgetMultipleViewBase in the scene. CheckTransition returns to the parent state on
 * Close, and Exit deactivates the scene and unpauses those widgets.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.View;
using UnityEngine;

/// <summary>
/// Attached to the presentation target under the lowercase key "parameters" and read by Resolve.
/// </summary>
public class DropChancePoupParameters
{
    public Product m_pProduct;
    public int m_iAmount;
}

public class DropChancePopupState : PresentationStateImplementation
{
	[SerializeField]
	private PresentationStateContextRepo _contextRepo = null;

	[SerializeField]
	private DropChancePopupEventDispatcher _eventDispatcher = null;

	private DropChancePopupContext _context;
	private DropChancePoupParameters _parameters;
	
	[SerializeField]
	private string _sceneName = "scene_UI_DropChancePopup";
	
	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			yield return status.SetWaitCoroutine(StartCoroutine(SceneCache.LoadOrActivate(_sceneName)));
			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			IEnumerator<DropChancePopupContext> context = _contextRepo.WaitContext<DropChancePopupContext>();
			// If the first step already yields a context, no wait is needed; otherwise the state
			// waits on the context enumerator.
			if (context.MoveNext() && context.Current == null)
			{
				yield return status.SetWait(context);
			}
			// After the wait, one extra frame is allowed. If the context is still null, nothing is
			// set up and the state breaks anyway.
			if (context.Current == null)
			{
				yield return status.SetWaitFrame(null);
			}
			if (context.Current != null)
			{
                _context = context.Current;
                UGUIDropChancePopupView pView = _context.PopupView;
				if (Presentation.ActiveTarget.TryGetData("parameters", out _parameters))
				{
					pView.SetProduct(_parameters.m_pProduct, _parameters.m_iAmount);
					
					// Every carousel found is paused. Exit unpauses whatever it finds at that
					// time, which includes any created in between.
					ActivityLogWidgetMultipleViewBase[] carousels = GameObject.FindObjectsOfType<ActivityLogWidgetMultipleViewBase>();
					for (int index = 0; index < carousels.Length; ++index)
					{
						carousels[index].paused = true;
					}
				}
			}
			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
        RelativeTarget to = new RelativeTarget();
        // These gates are local to this run of CheckTransition rather than kept in a field.
        EventGates eventGates = new EventGates(_eventDispatcher);
		while (true)
		{
			yield return status.SetReady();
			// Cleared at the start of each pass so a target from an earlier pass is not returned
			// twice.
			to.Reset();
            int gateId = -1;
            gateId = eventGates.FirstGateId();
            if (gateId != -1)
            {
	            switch ((DropChancePopupEvents)gateId)
	            {
		            case DropChancePopupEvents.Confirm:
			            // No need to Confirm anything
			            Debug.Log("Nothing to confirm.");
			            break;
		            case DropChancePopupEvents.Close:
			            to.SetName(ConfirmationPopupEvents.Close.ToString()).SetPath(false, Presentation.StatesGuid, new string[] { ".." });
			            break;
	            }
            }
            // The gates are reset on every pass, so a Confirm or an unrecognised gate is dropped
            // after one look.
            eventGates.ResetGates();
			if (to.IsSet)
			{
				yield return status.SetReturn(to);
			}
			yield return status.SetRestart();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Exit()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
            
            // The scene is deactivated rather than unloaded, so the next Preload can reactivate it
            // through SceneCache.LoadOrActivate.
            SceneCache.Deactivate(_sceneName);
            
            ActivityLogWidgetMultipleViewBase[] carousels = GameObject.FindObjectsOfType<ActivityLogWidgetMultipleViewBase>();
            for (int index = 0; index < carousels.Length; ++index)
            {
	            carousels[index].paused = false;
            }
            
            yield return status.SetBreak();
		}
	}
}
