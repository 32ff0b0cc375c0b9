/*
 * Runs the upgrade vault screen as a presentation state. Preload loads its scene additively, hides
 * the loading screen and starts the menu playlist. Resolve runs the login and default-system
 * sub-presentations, waits for the UpgradeVaultContext and reads optional Tab, PlaneswalkerId,
 * CategoryId and PromoId values from the active target. It then enables the context and its four
 * controllers before opening a category or scrolling to a promotion. The context is cached in a
 * field that GainFocus, LoseFocus and Exit use, so those steps rely on Resolve having run first.
 */
using System;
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

public class UpgradeVaultState : PresentationStateImplementation
{
	private const string SceneName = "scene_UI_UpgradeVault";

	[SerializeField]
	private PresentationStateContextRepo _contextRepo;


	[SerializeField]
	private PresentationHostComponent _loginPresentation;

	[SerializeField]
	private PresentationHostComponent _loadDefaultSystemPresentation;

	private PRIDEREN.Context.UpgradeVaultContext _context;

	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();
		
		// Start of async processing.
		while( true )
		{
		yield return flow.SetReady();

			// Load UpgradeVault scene additively
			yield return flow.SetWaitAsyncOperation( SceneManager.LoadSceneAsync( SceneName, LoadSceneMode.Additive ) );
		
			ApplicationContextProxy.ShowLoadingScreen( false );
		
			MasterAudio.StartPlaylist( Constants.kMusicMenus );
			
			yield return flow.SetBreak();
		}
	}


	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus flow = new FlowExecutionStatus();

		while( true )
		{
			yield return flow.SetReady();

			// Login
			yield return flow.SetWait( RunSubPresentation.Create( this._loginPresentation ).Run( "LoginState" ) );

			// Load UI dependencies.
			yield return flow.SetWait( RunSubPresentation.Create( this._loadDefaultSystemPresentation ).Run( "LoadDefaultSystemState" ) );

			IEnumerator<UpgradeVaultContext> context = this._contextRepo.WaitContext<UpgradeVaultContext>();

			yield return flow.SetWait( context );

			// Each value falls back when absent: Tab to 0 and the ids to null. For example, a
			// target with only PromoId set opens tab 0, passes null to the planeswalker setup and
			// scrolls to that promotion.
			int tabIndex = Presentation.ActiveTarget.HasData( "Tab" ) ? Presentation.ActiveTarget.GetData<int>( "Tab" ) : 0;
			string planeswalkerId = Presentation.ActiveTarget.HasData( "PlaneswalkerId" ) ? Presentation.ActiveTarget.GetData<string>( "PlaneswalkerId" ) : null;
			string categoryId = Presentation.ActiveTarget.HasData( "CategoryId" ) ? Presentation.ActiveTarget.GetData<string>( "CategoryId" ) : null;
			string promoId = Presentation.ActiveTarget.HasData( "PromoId" ) ? Presentation.ActiveTarget.GetData<string>( "PromoId" ) : null;

			this._context = context.Current;

			this._context.StartingTab = tabIndex;

			this._context.enabled = true;
			this._context.BoosterController.enabled = true;
			this._context.PromotionsController.enabled = true;
			this._context.PlaneswalkerController.enabled = true;
			this._context.SubscriptionPlansController.enabled = true;

			this._context.PlaneswalkerController.Setup( planeswalkerId );

			// Opening a category waits frame by frame until the booster controller reports it is
			// no longer loading content; for as long as it stays loading, Resolve keeps waiting.
			if( !string.IsNullOrEmpty( categoryId ) )
			{
				while( this._context.BoosterController.IsLoadingContent )
				{
					yield return flow.SetWaitFrame();
				}

				this._context.BoosterController.OpenCategory( categoryId );
			}

			// The promotions controller gets the same wait. Because the category step runs first,
			// a promotion scroll only happens after any requested category has been opened.
			if( !string.IsNullOrEmpty( promoId ) )
			{
				while( this._context.PromotionsController.IsLoadingContent )
				{
					yield return flow.SetWaitFrame();
				}

				this._context.PromotionsController.ScrollToPromotion( promoId );
			}

			yield return flow.SetBreak();
		}
	}
	

	public override IEnumerator<FlowExecutionStatus> GainFocus()
	{		
		FlowExecutionStatus flow = new FlowExecutionStatus();

		while( true )
		{			
			this._context.OnFocusChanged( true );

			yield return flow.SetBreak();
		}
	}
	

	public override IEnumerator<FlowExecutionStatus> LoseFocus()
	{		
		FlowExecutionStatus flow = new FlowExecutionStatus();
		
		while( true )
		{			
			this._context.OnFocusChanged( false );
			
			yield return flow.SetBreak();
		}
	}
	
	public override IEnumerator<FlowExecutionStatus> Exit()
	{		
		FlowExecutionStatus flow = new FlowExecutionStatus();

		while( true )
		{
			yield return flow.SetReady();
			
			// The root is destroyed before UnloadUnusedAssets, so assets referenced only by it can
			// be freed in that call.
			UnityEngine.Object.DestroyImmediate( this._context.Root );

			Resources.UnloadUnusedAssets();
			
			// Unload UpgradeVault scene
			Scene scene = SceneManager.GetSceneByName( SceneName );
			if( scene.IsValid() && scene.isLoaded )
			{
				yield return flow.SetWaitAsyncOperation( SceneManager.UnloadSceneAsync( SceneName ) );
			}

			yield return flow.SetBreak();
		}
	}
}
