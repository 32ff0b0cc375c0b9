/*
 * Shows the player progression screen from an additive scene. Preload waits for the scene load,
 * and Resolve waits for the PlayerProgressionContext, gives it the target's optional "parameters"
 * data and enables it. CheckTransition returns to the parent on Close, and Exit unloads the scene
 * if it is still loaded.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerProgressionState : PresentationStateImplementation
{
	const string SceneName = "scene_UI_PlayerProgression";

	[SerializeField] PresentationStateContextRepo _contextRepo;
	[SerializeField] PlayerProgressionStateEventDispatcher _stateEventDispatcher;	

	/// <summary>
	/// Holds the context found in Resolve; it is assigned only there.
	/// </summary>
	private PlayerProgressionContext _context;

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));

			yield return status.SetBreak();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			System.Collections.Generic.IEnumerator<PlayerProgressionContext> context = _contextRepo.WaitContext<PlayerProgressionContext>();
			yield return status.SetWait(context);

			_context = context.Current;
			// Passes the target's "parameters" object on without a type, or null when the target
			// has none.
			_context.Parameters = Presentation.ActiveTarget.HasData("parameters") ? Presentation.ActiveTarget.GetData<object>("parameters") : null;
			context.Current.enabled = true;				

			yield return status.SetBreak();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		RelativeTarget relativeTarget = new RelativeTarget();
		EventGates eventGates = new EventGates(_stateEventDispatcher);

		while (true)
		{
			yield return status.SetReady();

			relativeTarget.Reset();

			int gateId = -1;
			// FirstGateId returns -1 when no event was raised; the gates are cleared on every pass
			// either way.
			if ((gateId = eventGates.FirstGateId()) != -1)
			{
				switch ((PlayerProgressionStateEvents)gateId)
				{
					case PlayerProgressionStateEvents.Close:
						relativeTarget.SetPath(false, Presentation.StatesGuid, "..");
						break;
				}

				if (relativeTarget.IsSet)
				{
					yield return status.SetReturn(relativeTarget);
				}
			}

			eventGates.ResetGates();

			yield return status.SetRestart();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Exit()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			Scene scene = SceneManager.GetSceneByName(SceneName);
			// The unload is awaited only when the scene is found and loaded, so if the scene is
			// already gone Exit just breaks.
			if (scene.IsValid() && scene.isLoaded)
			{
				yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
			}

			yield return status.SetBreak();
		}
	}
}
