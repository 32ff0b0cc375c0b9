/*
 * Runs the story-mode screen as a presentation state. Preload loads its scene additively, hides
 * the loading screen, starts the menu playlist and clears the event gates. Resolve saves a
 * modified tutorial flag through a backend request sub-presentation and reloads the profile. Only
 * when that profile is valid does it wait for the StoryModeContext, apply an optional focus
 * encounter and enable the context. On each pass, CheckTransition may show a Facebook login popup
 * or raise a rate-me prompt, and it reloads this state when a DeckEvents.Reload gate fires.
 * GainFocus and LoseFocus forward focus changes to the context, and Exit destroys it, unloads the
 * scene and resets the ArtManager cache.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using Lorrorio.Core;
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using PRIDEREN.Context;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Service;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryModeState : PresentationStateImplementation
{
	private const string SceneName = "scene_UI_StoryMode";

	[SerializeField]
	private PresentationStateContextRepo _contextRepo;


	[SerializeField]
	private PresentationHostComponent _loadProfilePresentation;

	[SerializeField]
	private PresentationHostComponent _genericBackendServiceRequestPresentation;
	
	[SerializeField]
	private StoryModeEventDispatcher _eventDispatcher;
	
	[SerializeField]
	private PresentationHostComponent _facebookPopupLoginPresentation;

	private EventGates _eventGates;

	private void Awake()
	{
		// The gates are created once per component and shared by Preload, which clears them, and
		// CheckTransition, which reads them.
		this._eventGates = new EventGates( this._eventDispatcher );
	}
	

	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();
		
		// Start of async processing.
		while( true )
		{
		yield return flow.SetReady();
		
			// Load StoryMode scene additively
			yield return flow.SetWaitAsyncOperation( SceneManager.LoadSceneAsync( SceneName, LoadSceneMode.Additive ) );
		
			ApplicationContextProxy.ShowLoadingScreen( false );
		
			MasterAudio.StartPlaylist( Constants.kMusicMenus );
			// Clearing the gates after the scene load means events raised before or during loading
			// are not acted on by the first CheckTransition pass.
			this._eventGates.ResetGates();

			yield return flow.SetBreak();
		}
	}
	

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();

		// Start of async processing.
		while( true )
		{
		yield return flow.SetReady();
		
			// If the Profile is yet to be finalized, try it here.
			if( ApplicationContextProxy.UserProfile.ModifiedTutorial )
			{
				// Server Request
				IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory( ProfileService.SetTutorial );

				// Resolve waits for this sub-presentation to finish but never reads its result, so
				// the profile load below runs whether or not the save succeeded.
				IEnumerator<Target> flowResult = RunSubPresentation.Create( this._genericBackendServiceRequestPresentation ).AddParameter( "RequestFactory", requestFactory )
																														.AddParameter( "Text", Localization.GetString( "Service_Profile_SetTutorial" ) )
																														.AddParameter( "AllowCancelOnError", false )
																														.AddParameter( "DestroyLoadingOnError", true )
																														.Run( "GenericBackendServiceRequestState" );
				yield return flow.SetWait( flowResult );
			}

			// Load Profile.
			yield return flow.SetWait( RunSubPresentation.Create( this._loadProfilePresentation ).Run( "LoadProfileState" ) );

			// If the profile is still invalid after loading, the context is never waited for or
			// enabled, and Resolve still ends with SetBreak.
			if( ApplicationContextProxy.UserProfile.ValidInfo )
			{
				// Start exec.
				IEnumerator<StoryModeContext> context = this._contextRepo.WaitContext<StoryModeContext>();
			
				// Spin to load.
				yield return flow.SetWait( context );
			
				// Set the correct session when returning
				SingletonBehaviour<MixpanelManager>.Instance.LastGameMode = MixpanelManager.GameMode.Story;
			
				// A caller can pass FocusEncounterId in the active target's data to have the
				// context focus that plane on arrival.
				if( Presentation.ActiveTarget.HasData( "FocusEncounterId" ) )
				{
					string encounterId = Presentation.ActiveTarget.GetData<string>( "FocusEncounterId" );
					context.Current.SetPlaneToFocus( encounterId );
				}
			
				// Once all data is loaded, we enable gameplay again w/ coins visible.
				context.Current.enabled = true;
			}
		
			// End of async processing.
			yield return flow.SetBreak();
		}
	}
	

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus fes = new FlowExecutionStatus();
		
		RelativeTarget gotoRT = new RelativeTarget();
		
		while( true )
		{
			yield return fes.SetReady();
			
			gotoRT.Reset();

			// Each pass checks the Facebook popup first and waits for it to finish. The rate-me
			// prompt is only considered when the popup is not due, so at most one of the two
			// happens per pass.
			if( ApplicationContextProxy.UserProfile.ShoudShowFacebookPopup() )
			{
				yield return fes.SetWait( RunSubPresentation.Create( this._facebookPopupLoginPresentation ).Run( "FacebookPopupLoginState" ) );
			}
			else if (ApplicationContextProxy.UserProfile.ShouldShowRateMe(false))//false when we dont care about dailysRateMe count
			{
				// The prompt is not shown here; it is raised as an event on the main-menu
				// dispatcher.
				ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.RateMePrompt);
			}

			// if the filestate call that we need to hot reload, we just do it
			int gateId = -1;
			if( ( gateId = this._eventGates.FirstGateId() ) != -1 )
			{
				switch( ( DeckEvents )gateId )
				{
					case DeckEvents.Reload:
					{
						// The path climbs to the parent and then names StoryModeState again, with
						// Tab set to 1 in the target data.
						gotoRT.SetPath( false, Presentation.StatesGuid, "..", "~StoryModeState" ).AddData( "Tab", 1 );
						yield return fes.SetReturn( gotoRT );
					}
					break;
				}

				if( gotoRT.IsSet )
				{
					// State transition
					yield return fes.SetReturn( gotoRT );
				}
			}

			// Gates are cleared on every pass, including passes where none fired, so a gate that
			// has been read is not handled again.
			this._eventGates.ResetGates();

			yield return fes.SetRestart();
		}
	}
	

	public override IEnumerator<FlowExecutionStatus> GainFocus()
	{		
		FlowExecutionStatus flow = new FlowExecutionStatus();

		while( true )
		{			
			// GainFocus and LoseFocus look up the context each time instead of caching it, so they
			// depend on the repo still holding a StoryModeContext.
			StoryModeContext context = this._contextRepo.GetContext<StoryModeContext>();

			context.OnFocusChanged( true );

			yield return flow.SetBreak();
		}
	}
	

	public override IEnumerator<FlowExecutionStatus> LoseFocus()
	{		
		FlowExecutionStatus flow = new FlowExecutionStatus();
		
		while( true )
		{			
			StoryModeContext context = this._contextRepo.GetContext<StoryModeContext>();
			
			context.OnFocusChanged( false );
			
			yield return flow.SetBreak();
		}
	}
	
	public override IEnumerator<FlowExecutionStatus> Exit()
	{		
		FlowExecutionStatus flow = new FlowExecutionStatus();
		
		// Start of async processing.
		while( true )
		{
		yield return flow.SetReady();
		
			// Get context for any clean-up
			StoryModeContext context = _contextRepo.GetContext<StoryModeContext>();

			// Clean up
			UnityEngine.Object.DestroyImmediate( context.Root );
			
			// Unload UI_StoryMode scene
			Scene scene = SceneManager.GetSceneByName( SceneName );
			if( scene.IsValid() && scene.isLoaded )
			{
				yield return flow.SetWaitAsyncOperation( SceneManager.UnloadSceneAsync( SceneName ) );
			}

			// This runs only after the scene unload finishes, leaving ArtManager emptied and
			// initialized again for whatever state follows.
			ArtManager.ClearCache();
			ArtManager.Initialize();
			
			yield return flow.SetBreak();
		}
	}
}
