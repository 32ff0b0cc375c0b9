/*
 * Drives the splash screen as a presentation state. Preload loads the splash scene additively.
 * CheckTransition times the sequence with frame-counted waits, destroying the objects named
 * SplashRoot1 and then SplashRoot2 between them, and then returns to the parent state. Exit
 * destroys the context root before unloading the scene.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Context;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashState : PresentationStateImplementation
{
	private const string SceneName = "scene_splash";

	[SerializeField]
	private PresentationStateContextRepo _contextRepo;


	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus fes = new FlowExecutionStatus();
		
		while(true)
		{
			yield return fes.SetReady();

			yield return fes.SetWaitAsyncOperation( SceneManager.LoadSceneAsync( SceneName, LoadSceneMode.Additive ) );

			yield return fes.SetBreak();
		}
	}


	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus fes = new FlowExecutionStatus();
		
		RelativeTarget gotoRT = new RelativeTarget();

		while( true )
		{
			yield return fes.SetReady();

			// State transition
			
			yield return fes.SetWait( WaitForSplash( 2f ) );

			// The timeline runs as follows: the first root goes at about 2 s, the second at about
			// 4 s, and the return to the parent fires at about 7 s.
			Object.Destroy( GameObject.Find( "SplashRoot1" ) );

			yield return fes.SetWait( WaitForSplash( 2f ) );
			
			Object.Destroy( GameObject.Find( "SplashRoot2" ) );

			yield return fes.SetWait( WaitForSplash( 3f ) );

			yield return fes.SetReturn( gotoRT.SetPath( false, Presentation.StatesGuid, ".." ) );

			yield return fes.SetBreak();
		}
	}


	/// <summary>
	/// Adds Time.deltaTime once per frame until the total reaches time, so the wait follows the
	/// time scale and ends on the first frame at or past the target. A time of 0 or less ends
	/// without yielding.
	/// </summary>
	private System.Collections.IEnumerator WaitForSplash(float time)
	{
		float t = 0f;

		while( t < time)
		{
			t += Time.deltaTime;

			yield return null;
		}
	}


	public override IEnumerator<FlowExecutionStatus> Exit()
	{
		FlowExecutionStatus fes = new FlowExecutionStatus();
		
		while( true )
		{
			// Wait for next frame to start.
			yield return fes.SetReady();
			
			// Get context for any actions that depend on it.
			SplashContext context = this._contextRepo.GetContext<SplashContext>();

			// Release resources prior to unloading scene.
			Object.DestroyImmediate( context.Root );
			
			// Unload scene.
			Scene scene = SceneManager.GetSceneByName( SceneName );
			// Checks both validity and load state, so an unload is only requested for a scene that
			// is currently loaded.
			if( scene.IsValid() && scene.isLoaded )
			{
				yield return fes.SetWaitAsyncOperation( SceneManager.UnloadSceneAsync( SceneName ) );
			}

			// Exit successfully.
			yield return fes.SetBreak();
		}
	}
}
