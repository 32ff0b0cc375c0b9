/*
 * Shows a reusable confirmation popup. Preload loads or reactivates its scene through SceneCache,
 * and Exit only deactivates it, so the scene stays cached between uses. Resolve fills the popup
 * view from optional presentation parameters. CheckTransition returns to the parent with a named
 * transition that tells callers whether the popup was closed or confirmed.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.View;
using UnityEngine;

public class ConfirmationPopupState : PresentationStateImplementation
{
	[SerializeField]
	private PresentationStateContextRepo _contextRepo;

	[SerializeField]
	private ConfirmationPopupEventDispatcher _eventDispatcher;

	/// <summary>
	/// Serialized, so each instance can point at a different popup scene; Preload and Exit both use
	/// this value, so the cache activates and deactivates the same entry.
	/// </summary>
	[SerializeField]
	private string _sceneName = "scene_UI_ConfirmationPopup";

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

			var context = _contextRepo.WaitContext<ConfirmationPopupContext>();

			// The enumerator is stepped once here. If that already yields the context, no wait is
			// needed; otherwise the flow keeps stepping it until it ends.
			if (context.MoveNext() && context.Current == null)
			{
				yield return status.SetWait(context);
			}

			// If the context is still missing, one frame is waited; if it stays null after that,
			// the view updates are skipped.
			if (context.Current == null)
			{
				yield return status.SetWaitFrame(null);
			}

			if (context.Current != null)
			{
				var view = context.Current.PopupView;
				// Each parameter is applied only when present, so a caller may pass any subset of
				// Title, Desc, Cost and Currency.
				if(Presentation.HasParameter("Title")) view.UpdateTitle(Presentation.GetParameter<string>("Title"));
				if(Presentation.HasParameter("Desc")) view.UpdateDescription(Presentation.GetParameter<string>("Desc"));
				if(Presentation.HasParameter("Cost")) view.UpdateCost(Presentation.GetParameter<int>("Cost"));
				if(Presentation.HasParameter("Currency")) view.UpdateCurrency(Presentation.GetParameter<CurrencyType>("Currency"));
			}

			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		RelativeTarget transition = new RelativeTarget();
		EventGates gates = new EventGates(_eventDispatcher);
		while (true)
		{
			yield return status.SetReady();
			transition.Reset();
			int gateId = -1;

			gateId = gates.FirstGateId();
			if (gateId != -1)
			{
				switch ((ConfirmationPopupEvents)gateId)
				{
					case ConfirmationPopupEvents.Close:
						// Both events lead to the parent; the name set here is what tells a close
						// apart from a confirm.
						transition.SetName(ConfirmationPopupEvents.Close.ToString()).SetPath(false, Presentation.StatesGuid, "..");
						break;
					case ConfirmationPopupEvents.Confirm:
						transition.SetName(ConfirmationPopupEvents.Confirm.ToString()).SetPath(false, Presentation.StatesGuid, "..");
						break;
				}
			}
			// The gates are reset before the transition is returned, so the event that produced it
			// is cleared either way.
			gates.ResetGates();
			if (transition.IsSet)
			{
				yield return status.SetReturn(transition);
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
			// Deactivating instead of unloading keeps the scene in the cache for the next Preload.
			SceneCache.Deactivate(_sceneName);
			yield return status.SetBreak();
		}
	}
}
