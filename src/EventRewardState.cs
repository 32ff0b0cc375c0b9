/*
 * Shows the event rewards screen. Preload loads its scene additively and hides the main menu.
 * Resolve hands the "Parameters" data to the context's reward controller. CheckTransition returns
 * to the parent state when Close is raised. Exit unloads the scene and shows the main menu again
 * only if the top bar was visible when Preload hid it.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using UnityEngine;

public class EventRewardState : PresentationStateImplementation
{
	[SerializeField]
	private PresentationStateContextRepo _contextRepo = null;

	[SerializeField]
	private GenericStateEventDispatcher _eventDispatcher = null;

	private const string SceneName = "scene_UI_EventRewards";
	/// <summary>
	/// Created in Awake and kept between visits, which is why Preload clears it.
	/// </summary>
	private EventGates _eventGates;
	private PRIDEREN.Controller.EventRewardController _controller;
	/// <summary>
	/// Records the top bar's visibility at Preload time so Exit restores the main menu only if it
	/// had been showing.
	/// </summary>
	private bool _showTopBar;

	private void Awake()
	{
		_eventGates = new EventGates(_eventDispatcher);
	}

	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			// The gates live as long as the component, so a Close raised by another state sharing the
			// dispatcher (the store's) since the last visit is dropped before it can close this one.
			_eventGates.ResetGates();
			yield return status.SetWaitAsyncOperation(UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(SceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive));
			
			MainMenuContext mainMenuContext = _contextRepo.HasContext<MainMenuContext>() ? _contextRepo.GetContext<MainMenuContext>() : null;
			if (mainMenuContext != null)
			{
				_showTopBar = mainMenuContext.TopBarVisible;
				// Visibility is read before the main menu is hidden; reading it afterwards would
				// always give the hidden state.
				mainMenuContext.SetMainMenuVisible(false);
			}
			else
			{
				_showTopBar = false;
			}
			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			IEnumerator<EventRewardContext> context = _contextRepo.WaitContext<EventRewardContext>();
			yield return status.SetWait(context);
			if (context.Current != null)
			{
				_controller = context.Current.RewardController;
				if (Presentation.ActiveTarget.TryGetData("Parameters", out EventRewardsParameters param))
				{
					status.SetWaitCoroutine(SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(_controller.Setup(param)));
				}
				// The context is enabled even when no "Parameters" data was attached, leaving the
				// controller without setup.
				context.Current.enabled = true;
			}
			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		RelativeTarget to = new RelativeTarget();
		while (true)
		{
			yield return status.SetReady();
			// Reading the gate also clears it, so any gate other than Close is discarded without
			// effect.
			int gateId = _eventGates.GetFirstGateIdAndReset();
			if (gateId != -1)
			{
				GenericStateEvents genericStateEvents = (GenericStateEvents)gateId;
				if (genericStateEvents == GenericStateEvents.Close)
				{
					// ".." targets the parent state; SetBreak follows the return so this run of
					// the flow ends after the transition is reported.
					to.SetPath(false, Presentation.StatesGuid, new string[] { ".." });
					yield return status.SetReturn(to);
					yield return status.SetBreak();
				}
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
			UnityEngine.SceneManagement.Scene sceneByName = UnityEngine.SceneManagement.SceneManager.GetSceneByName(SceneName);
			// Unloading only when the scene is present and loaded avoids calling UnloadSceneAsync
			// for a scene that was never loaded.
			if (sceneByName.IsValid() && sceneByName.isLoaded)
			{
				status.SetWaitAsyncOperation(UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(SceneName));
			}
			MainMenuContext mainMenuContext = _contextRepo.HasContext<MainMenuContext>() ? _contextRepo.GetContext<MainMenuContext>() : null;
			if (mainMenuContext != null && _showTopBar)
			{
				// Restores the main menu only when Preload found the top bar visible; a missing
				// main menu context skips this step.
				mainMenuContext.SetMainMenuVisible(true);
			}
			yield return status.SetBreak();
		}
	}
}
