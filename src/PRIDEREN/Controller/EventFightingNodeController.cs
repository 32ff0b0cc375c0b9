/*
 * Builds the ring of fighting-node buttons for a game event and turns a node click into an
 * encounter screen, with or without a matched opponent. ShowFightingNodesList lays the nodes out
 * on a circle, styles them and wires their buttons. Clicks go through OnNodeClick, which is
 * guarded by _isNodeClicked, and then to MatchmakeAndShowEncounter or ShowEncounter; ShowEncounter
 * hands off to the encounter controller and passes DoDeckAssign as its deck-assignment step.
 * UpdateNodes is called repeatedly to refresh levels and refill timers, and it reads the
 * _nodeViews list that ShowFightingNodesList fills and ClearViews empties.
 */
namespace PRIDEREN.Controller {
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using Data;
	using Events;
	using Model;
	using PRIDEREN.Service;
	using PRIDEREN.View;

	using UnityEngine;
	using UnityEngine.UI;

	using Lorrorio.Core;
	using Lorrorio.Localization;
	using Solmevio.Utils;

	public class EventFightingNodeController : AutoReferenceMonoBehaviour {
		#region Members

		// Required View
		[SerializeField, IgnoreAutoReference] private FightingNodesListView _fightingNodesView;
		[SerializeField, IgnoreAutoReference] private QuickBattleEventView _quickBattleEventView;
		[SerializeField, IgnoreAutoReference] protected GameObject _nodeDepletedPopup;

		// Required Controller
		[SerializeField, IgnoreAutoReference] protected EventEncounterController _eventEncounterController;

		// Event Dispatcher
		[SerializeField, IgnoreAutoReference] private GameEventEventDispatcher _gameEventEventDispatcher;
		[SerializeField, IgnoreAutoReference] private PreFightEventDispatcher _preFightEventDispatcher;
		[SerializeField, IgnoreAutoReference] protected MainMenuEventDispatcher _mainMenuEventDispatcher;

		// Data
		protected readonly List<FightingNodesView> _nodeViews = new List<FightingNodesView>();

		// Flag
		private bool _isNodeClicked;

		// Deck Assign Var
		private Planeswalker _selectedPlaneswalker;
		/// <summary>
		/// Filled by the pre-fight dispatcher callbacks while DoDeckAssign waits, and read once the
		/// wait ends.
		/// </summary>
		private Deck _selectedDeck;
		/// <summary>
		/// DoDeckAssign keeps waiting until both of these flags are true.
		/// </summary>
		private bool _planesWalkerAssigned;
		private bool _deckAssigned;
		/// <summary>
		/// True while DoDeckAssign waits for a selection; UpdateNodes checks it so that a refill
		/// reload does not fire during deck editing.
		/// </summary>
		protected bool m_bIsEditingDeck = false;

		#endregion

		/// <summary>
		/// Destroys every node view and empties the list, so UpdateNodes and the next build never
		/// reach destroyed views. Callers rebuild with ShowFightingNodesList right after.
		/// </summary>
		public virtual void ClearViews() {
			for( int nIndex = 0; nIndex < _nodeViews.Count; nIndex++ )
				GameObject.Destroy( _nodeViews[ nIndex ].gameObject );
			_nodeViews.Clear();
		}

		/// <summary>
		/// Refreshes each active node view in place: the assigned planeswalker's level, and the
		/// refill countdown for nodes that have no fights left.
		/// </summary>
		public void UpdateNodes() {
			for( int nIndex = 0; nIndex < _nodeViews.Count; nIndex++ ) {

				if( !_nodeViews[ nIndex ].gameObject.activeSelf )
					continue;

				// Update PlaneswalkerLevel
				if( _nodeViews[ nIndex ].Node.AssignedPlaneswalker != null )
					_nodeViews[ nIndex ].PlaneswalkerLevel.text = string.Format( Localization.GetString( "General_Level" ), _nodeViews[ nIndex ].Node.AssignedPlaneswalker.Level );

				// Update Timer
				FightingNode node = _nodeViews[ nIndex ].Node;
				// A refill timestamp of zero or less, or NeverShowTimer, means there is no
				// countdown, and the timer is hidden in the else branch.
				if( node.LastRefillTimestamp > 0 && !node.NeverShowTimer ) {
					DateTime utcTime = NetworkTime.UtcTime();
					// Seconds are scaled by 1000 to match LastRefillTimestamp, and NodeRefillTime
					// is read as milliseconds because it feeds the milliseconds argument of
					// TimeSpan.
					long nTimeStampNow = NetworkTime.DateTimeToTimeStamp( utcTime ) * 1000;
					long duration = nTimeStampNow - node.LastRefillTimestamp;

					// Example: NodeRefillTime 3,600,000 and duration 9,000,000 give refreshCount 2
					// and extraTimeUsed 1,800,000, so 30 minutes remain and the timer reads 30:00.
					int refreshCount = Mathf.FloorToInt( duration / node.NodeRefillTime );
					int extraTimeUsed = Mathf.FloorToInt( duration % node.NodeRefillTime );
					TimeSpan remainingTime = new TimeSpan( 0, 0, 0, 0, node.NodeRefillTime - extraTimeUsed );

					// More elapsed periods than the recorded Refilled count means a refill is due.
					// The count is stored and a reload triggered only when the node has no fights
					// left, the encounter tab is 1 and no deck is being edited; otherwise Refilled
					// stays as it is, so the check repeats on the next call.
					if( refreshCount > node.Refilled ) {
						bool bShouldRefreshUI = false;
						if( _nodeViews[ nIndex ].Node.FightLeft == 0 ) {
							int nEncounterTab = _eventEncounterController.TransitionController.GetTab();
							if( nEncounterTab == 1 && !m_bIsEditingDeck ) {
								bShouldRefreshUI = true;
							}
						}

						if( bShouldRefreshUI ) {
							node.Refilled = refreshCount;
							_gameEventEventDispatcher.TriggerEvent( GameEventEvent.ReloadAndKeepCurrentEvent );
						}
					}

					if( _nodeViews[ nIndex ].Node.FightLeft == 0 ) {
						if( !_nodeViews[ nIndex ].Timer.gameObject.activeSelf )
							_nodeViews[ nIndex ].Timer.gameObject.SetActive( true );

						// The format depends on the remaining time: day strings at one day or
						// more, HH:MM under a day, and MM:SS under an hour.
						if( remainingTime.Days == 1 )
							_nodeViews[ nIndex ].Timer.text = string.Format( Localization.GetString( "General_Day" ), remainingTime.Days );
						else if( remainingTime.Days > 1 )
							_nodeViews[ nIndex ].Timer.text = string.Format( Localization.GetString( "General_Days" ), remainingTime.Days );
						else if( remainingTime.Hours > 0 )
							_nodeViews[ nIndex ].Timer.text = string.Format( "{0:00}:{1:00}", remainingTime.Hours, remainingTime.Minutes );
						else
							_nodeViews[ nIndex ].Timer.text = string.Format( "{0:00}:{1:00}", remainingTime.Minutes, remainingTime.Seconds );
					}
					else if( _nodeViews[ nIndex ].Timer.gameObject.activeSelf ) {
						// Nodes that still have fights keep their timer hidden.
						_nodeViews[ nIndex ].Timer.gameObject.SetActive( false );
					}
				}
				else {
					_nodeViews[ nIndex ].Timer.gameObject.SetActive( false );
				}
			}
		}

		/// <summary>
		/// Removing the existing listeners first leaves exactly one click handler bound to this
		/// node and event.
		/// </summary>
		private void AddListenerToNodeView(FightingNodesView view, FightingNode node, GameEvent gameEvent) {
			view.MainButton.onClick.RemoveAllListeners();
			view.MainButton.onClick.AddListener( () => { OnNodeClick( node, gameEvent ); } );
		}

		/// <summary>
		/// _isNodeClicked blocks repeat clicks until ShowEncounter, MatchmakeAndShowEncounter or
		/// DoDeckAssign clears it.
		/// </summary>
		private void OnNodeClick(FightingNode fightingNode, GameEvent gameEvent) {
			if( _isNodeClicked )
				return;
			
			_isNodeClicked = true;
			Encounter encounter = gameEvent.GetEncounter( fightingNode.Id );
			// Matchmaking runs only for an unlocked node that has a deck. A node with no deck and
			// a locked node both open the encounter with a null match.
			if( encounter.Unlocked ) {
				if( fightingNode.AssignedDeck == null ) {
					// Show without opponent
					ShowEncounter( fightingNode, null, gameEvent );
				}
				else {
					// Matchmake
					StartCoroutine( MatchmakeAndShowEncounter( fightingNode, gameEvent ) );
				}
			}
			else {
				ShowEncounter( fightingNode, null, gameEvent );
			}
		}

		#region Select Planeswalker

		/// <summary>
		/// A Close from the pre-fight menu sets both flags with empty selections, so DoDeckAssign
		/// stops waiting and takes its no-deck path.
		/// </summary>
		private void OnPlaneswalkerSelectedCancel() {
			_selectedPlaneswalker = null;
			_selectedDeck = null;
			_planesWalkerAssigned = true;
			_deckAssigned = true;
		}

		/// <summary>
		/// Sets only the planeswalker flag, so the wait still needs a deck event or a Close.
		/// </summary>
		private void OnPlaneswalkerSelected(Planeswalker selectedPlaneswalker) {
			_selectedPlaneswalker = selectedPlaneswalker;
			_planesWalkerAssigned = true;
		}

		/// <summary>
		/// A null deck still ends the deck wait but keeps the earlier selections, which leaves
		/// _selectedDeck null unless an earlier non-null deck was chosen.
		/// </summary>
		private void OnDeckSelected(Deck selectedDeck) {
			if( selectedDeck != null ) {
				_selectedPlaneswalker = selectedDeck.GetPlaneswalker();
				_selectedDeck = selectedDeck;
			}

			_deckAssigned = true;
		}

		#endregion

		/// <summary>
		/// Coroutine that opens the pre-fight menu for the node, waits frame by frame for the
		/// player's choice, then either hands the deck to delBackMenu or assigns it on the backend
		/// and reopens the node.
		/// </summary>
		public IEnumerator DoDeckAssign(FightingNode fightingNode, Encounter encounter, GameEvent gameEvent, Action<Deck> delBackMenu = null) {
			m_bIsEditingDeck = true;
			PreFightStateParameters parameters = new PreFightStateParameters {
				Encounter = encounter,
				FightingNode = fightingNode,
				GameEvent = gameEvent
			};

			_mainMenuEventDispatcher.Parameter = parameters;
			_mainMenuEventDispatcher.TriggerEvent( MainMenuEvents.PreFight );

			_preFightEventDispatcher.OnSelectPlaneswalkerEvent.AddListener( OnPlaneswalkerSelected );
			_preFightEventDispatcher.OnSelectDeckEvent.AddListener( OnDeckSelected );
			_preFightEventDispatcher.AddListener( PreFightEvents.Close, OnPlaneswalkerSelectedCancel );

			// Block until player do action
			_selectedPlaneswalker = null;
			_selectedDeck = null;
			_planesWalkerAssigned = false;
			_deckAssigned = false;
			while( !_planesWalkerAssigned || !_deckAssigned )
				yield return null;
			m_bIsEditingDeck = false;

			// The callbacks are detached once the wait is over, so later pre-fight events no
			// longer write these fields.
			_preFightEventDispatcher.OnSelectPlaneswalkerEvent.RemoveListener( OnPlaneswalkerSelected );
			_preFightEventDispatcher.OnSelectDeckEvent.RemoveListener( OnDeckSelected );
			_preFightEventDispatcher.RemoveListener( PreFightEvents.Close, OnPlaneswalkerSelectedCancel );

			// When a back-menu delegate is given, it receives the deck, which may be null, and no
			// backend request or list rebuild happens here.
			if( delBackMenu != null )
				delBackMenu( _selectedDeck );
			else {
				if( _selectedDeck != null ) {
					// The factory delegate builds the assign request when the repository runs it,
					// and sends the deck together with the nodes that GetDeckAssignNodes returns
					// for this encounter.
					IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(
						delegate {
							return EventService.AssignDeckToNode(
							_selectedDeck,
							gameEvent.Id,
							gameEvent.GetDeckAssignNodes( encounter.Id ) );
						} );

					BackendServiceRequestRepo repository = ApplicationContextProxy.BackendServiceRequestRepo;
					int requestId = repository.QueueBackendServiceRequest(
						Localization.GetString( "GameEvent_AssignDeck" ),
						factory,
						new BackendServiceRequestSettings( true, false, -1, null, false, false ) {
							AllowCancelOnError = true,
							ShowWaitingPopup = true,
						} );

					// The request repository is polled once per frame until the request completes.
					while( !repository.IsBackendServiceRequestCompleted( requestId ) ) {
						yield return null;
					}

					// The node model changes only on success. The views are then rebuilt to show
					// the new planeswalker, and matchmaking starts for the node. On failure
					// nothing changes except the click guard.
					if( repository.IsBackendServiceRequestSuccessful( requestId ) ) {
						fightingNode.AssignedPlaneswalker = _selectedPlaneswalker;
						fightingNode.AssignedDeck = _selectedDeck;
						ClearViews();
						ShowFightingNodesList( gameEvent );
						StartCoroutine( MatchmakeAndShowEncounter( fightingNode, gameEvent ) );
					}
				}
				else {
					// With no deck chosen, the list is rebuilt and the encounter opens without an
					// opponent.
					ClearViews();
					ShowFightingNodesList( gameEvent );
					ShowEncounter( fightingNode, null, gameEvent );
				}
			}

			_isNodeClicked = false;
			yield break;
		}

		/// <summary>
		/// Creates one mana swatch from the view's prefab and parents it under ColorRoot in local
		/// space, so the layout places it.
		/// </summary>
		public static void InstantiateMana(Color manaColor, FightingNodesView view) {
			GameObject colorObject = GameObject.Instantiate( view.ColorPrefab ) as GameObject;
			colorObject.GetComponent<UGUIDeckColorView>().SetDeckColor( manaColor );

			RectTransform colorRoot = colorObject.GetComponent<RectTransform>();
			colorRoot.SetParent( view.ColorRoot, false );
		}

		#region UIManipulationFunction

		/// <summary>
		/// The play button appears only for joined events, and a click on it targets the event's
		/// first fighting node, so the event needs at least one node.
		/// </summary>
		public void ShowQuickBattleEvent(GameEvent gameEvent) {
			_quickBattleEventView.ShowQuickBattleEvent( gameEvent );
			if( ApplicationContextProxy.UserProfile.JoinedEvents.Contains( gameEvent ) ) {
				_quickBattleEventView.PlayButton.gameObject.SetActive( true );
				_quickBattleEventView.PlayButton.onClick.RemoveAllListeners();
				_quickBattleEventView.PlayButton.onClick.AddListener( () => { OnNodeClick( gameEvent.FightingNodes[ 0 ], gameEvent ); } );
			}
			else {
				_quickBattleEventView.PlayButton.gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// Builds one view per fighting node and adds it to _nodeViews. Call ClearViews first, or
		/// the old views remain alongside the new ones.
		/// </summary>
		public virtual void ShowFightingNodesList(GameEvent gameEvent) {
			if( _fightingNodesView == null )
				return;
			// The blocker covers the list unless the user has joined the event and the event is
			// still ongoing.
			_fightingNodesView.Blocker.SetActive( !ApplicationContextProxy.UserProfile.JoinedEvents.Contains( gameEvent ) || !gameEvent.IsOnGoing() );

			// A first pass counts the nodes on the ring; nodes with a StaticPlaneswalker rule sit
			// at the center and are excluded from the count.
			int nodeCount = gameEvent.FightingNodes.Count;
			if( nodeCount > 0 ) {
				int displayedCount = nodeCount;
				for( int nIndex = 0; nIndex < nodeCount; nIndex++ ) {
					FightingNode node = gameEvent.FightingNodes[ nIndex ];
					Encounter encounter = gameEvent.GetEncounter( node.Id );
					if( encounter.GetSpecialRuleByType( EncounterSpecialRulesType.StaticPlaneswalker ) != null )
						displayedCount--;
				}

				// If any node is centered, the ring radius is CenterNodeRadiusOffset times
				// RadiusFactor; otherwise it is (1 - 1/n²) times RadiusFactor. Four nodes give
				// 0.9375, and a single node gives 0, which places it at the center.
				float radius = ( displayedCount != nodeCount ? _fightingNodesView.CenterNodeRadiusOffset : 1 - Mathf.Pow( displayedCount, -2 ) ) * _fightingNodesView.RadiusFactor;
				float angleOffet = 360.0f / displayedCount;
				for( int nIndex = 0; nIndex < nodeCount; nIndex++ ) {
					FightingNode node = gameEvent.FightingNodes[ nIndex ];
					Encounter encounter = gameEvent.GetEncounter( node.Id );
					EncounterSpecialRuleData staticPlaneswalker = encounter.GetSpecialRuleByType( EncounterSpecialRulesType.StaticPlaneswalker );
					// Angles step clockwise from AngleOffset by 360/displayedCount, using each
					// node's overall index. With four nodes and AngleOffset 90, the angles are 90,
					// 0, -90 and -180.
					float currentOffset = _fightingNodesView.AngleOffset - angleOffet * nIndex;
					Vector3 nodePos = staticPlaneswalker == null
						? new Vector3( Mathf.Cos( Mathf.Deg2Rad * currentOffset ) * radius, Mathf.Sin( Mathf.Deg2Rad * currentOffset ) * radius, 0 )
						: Vector3.zero;

					GameObject nodeRoot = EventUIFactory.Instance.CreateFightingNodeView();
					nodeRoot.transform.SetParent( _fightingNodesView.NodeRoot, false );
					nodeRoot.transform.localPosition = nodePos;
					// Centered nodes and a lone node are enlarged by CenterNodeScale.
					if( staticPlaneswalker != null || nodeCount == 1 )
						nodeRoot.transform.localScale *= _fightingNodesView.CenterNodeScale;

					FightingNodesView nodeView = nodeRoot.GetComponent<FightingNodesView>();
					if( nodeView.CompletedObjectives != null )
						nodeView.CompletedObjectives.gameObject.SetActive( false );

					nodeView.Node = gameEvent.FightingNodes[ nIndex ];

					// A node with no mana colors gets no styling and no click wiring, but its view
					// is still added to the list.
					List<ManaColor> colors = node.Entity.GetComponent<ElligibilityData>().Color.ManaColors;
					if( colors.Count > 0 ) {
						Color officialNodeColor = ManaUtilities.GetCardColor( colors[ 0 ] );
						// The radial color is the first mana color's color, or the multicolor
						// value when there is more than one mana color.
						if( colors.Count > 1 )
							officialNodeColor = ManaUtilities.Multicolor;
						nodeView.Radial.color = officialNodeColor;

						List<Color> manaColor = ManaUtilities.GetCardColors( colors );
						for( int i = 0; i < manaColor.Count; i++ ) {
							InstantiateMana( manaColor[ i ], nodeView );
						}

						if( encounter.Unlocked ) {
							if( node.AssignedPlaneswalker == null ) {
								// A StaticPlaneswalker rule shows that fixed planeswalker, built
								// from the static database and the rule data, with its art, level
								// and fight count.
								if( staticPlaneswalker != null ) {
									nodeView.Background.color = Color.white;
									Planeswalker nodePlaneswalker = new Planeswalker(
											ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker( staticPlaneswalker.Planeswalker.StaticId ),
											staticPlaneswalker.Planeswalker,
											false );
									ArtManager.RequestRawImageSprite( nodePlaneswalker.ArtMenu, nodeView.Background, ArtManager.GetPlaneswalkerArtPath( nodePlaneswalker.Data.Series, nodePlaneswalker.ArtMenu ) );
									nodeView.PlaneswalkerLevel.text = string.Format( Localization.GetString( "General_Level" ), nodePlaneswalker.Level );
									nodeView.SetFightLeftCount( node.FightLeft );
									// The float casts keep the fill fractional; for example, 2
									// fights of 3 gives 0.667 instead of integer 0.
									nodeView.Radial.fillAmount = ( float )node.FightLeft / ( float )node.FightMax;
								}
								else if( node.Eligibility != null && !string.IsNullOrEmpty( node.Eligibility.MandatoryPlaneswalker ) ) {
									Entity nodePlaneswalker = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker( node.Eligibility.MandatoryPlaneswalker );
									string artMenu = nodePlaneswalker.GetComponent<PlaneswalkerData>().ArtMenu;
									SeriesType series = nodePlaneswalker.GetComponent<PlaneswalkerData>().Series;
									nodeView.Background.color = Color.gray;
									LoadPlaneswalkerImageAndGreyOut( artMenu, nodeView.Background, series );
									nodeView.PlaneswalkerLevel.text = string.Empty;
									nodeView.NodeFightLeftCount.text = string.Empty;
									nodeView.Radial.fillAmount = 1;
								}
								else {
									nodeView.Background.color = officialNodeColor;
									nodeView.PlaneswalkerLevel.text = string.Empty;
									nodeView.NodeFightLeftCount.text = string.Empty;
									nodeView.Radial.fillAmount = 1;
								}
							}
							else {
								// A node with an assigned planeswalker shows that planeswalker's
								// art, level and remaining-fight fill.
								nodeView.Background.color = Color.white;
								Planeswalker assignedPlaneswalker = node.AssignedPlaneswalker;
								ArtManager.RequestRawImageSprite( assignedPlaneswalker.ArtMenu, nodeView.Background, ArtManager.GetPlaneswalkerArtPath( assignedPlaneswalker.Data.Series, assignedPlaneswalker.ArtMenu ) );
								nodeView.PlaneswalkerLevel.text = string.Format( Localization.GetString( "General_Level" ), assignedPlaneswalker.Level );
								nodeView.SetFightLeftCount( node.FightLeft );
								nodeView.Radial.fillAmount = ( float )node.FightLeft / ( float )node.FightMax;
							}

							nodeView.LockRoot.gameObject.SetActive( false );
						}
						else {
							nodeView.Background.color = officialNodeColor;
							nodeView.PlaneswalkerLevel.text = string.Empty;
							nodeView.NodeFightLeftCount.text = string.Empty;
							nodeView.Radial.fillAmount = 1;
							// Locked nodes show the lock overlay and blank texts, with a full
							// radial.
							nodeView.LockRoot.gameObject.SetActive( true );
						}

						// Buttons are wired only for joined, ongoing events. A node with fights
						// left opens on click; a depleted unlocked node shows the depleted popup
						// unless NeverShowTimer is set; a depleted locked node keeps its current
						// listeners.
						if( ApplicationContextProxy.UserProfile.JoinedEvents.Contains( gameEvent ) && gameEvent.IsOnGoing() ) {
							if( node.FightLeft > 0 ) {
								AddListenerToNodeView( nodeView, gameEvent.FightingNodes[ nIndex ], gameEvent );
							}
							else if( encounter.Unlocked ) {
								nodeView.MainButton.onClick.RemoveAllListeners();
								if ( !node.NeverShowTimer )
									nodeView.MainButton.onClick.AddListener( () => { _nodeDepletedPopup.SetActive( true ); } );
							}
						}
					}

					_nodeViews.Add( nodeView );
				}
			}
		}

		/// <summary>
		/// Loads the planeswalker art asynchronously and greys it. The null check covers a view
		/// that is destroyed before the texture arrives.
		/// </summary>
		public void LoadPlaneswalkerImageAndGreyOut(string artId, RawImage background, SeriesType series) {
			new ArtManager.Texture2DRequest( artId, ArtManager.GetPlaneswalkerArtPath( series, artId ), true, delegate (Texture2D t) {
				if( background != null ) {
					background.texture = t;
					background.color = Color.gray;
				}
			} );
		}

		#endregion

		/// <summary>
		/// Queues a match request for the node and polls it every frame. Only on success does it
		/// open the encounter with the returned opponent, and the click guard is cleared in both
		/// cases.
		/// </summary>
		public IEnumerator MatchmakeAndShowEncounter(FightingNode fightingNode, GameEvent gameEvent) {
			IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(
				delegate {
					return EventService.GetMatch( gameEvent.Id, fightingNode.Id );
				} );

			BackendServiceRequestRepo repository = ApplicationContextProxy.BackendServiceRequestRepo;

			int requestId = repository.QueueBackendServiceRequest(
				Localization.GetString( "GameEvent_GetMatch" ),
				factory,
				new BackendServiceRequestSettings( true, false, -1, null, false, false ) {
					AllowCancelOnError = true,
					ShowWaitingPopup = true,
				} );

			while( !repository.IsBackendServiceRequestCompleted( requestId ) ) {
				yield return null;
			}

			if( repository.IsBackendServiceRequestSuccessful( requestId ) ) {
				ServiceResponseEventMatch serviceResponseMatch = repository.GetBackendServiceRequestPayload<ServiceResponseEventMatch>( requestId );
				ShowEncounter( fightingNode, serviceResponseMatch, gameEvent );
			}

			_isNodeClicked = false;
		}

		/// <summary>
		/// Calls the match service directly, bypassing the request queue, and retries every 5
		/// seconds with no limit until a Success status carries a match. It then runs onSuccess
		/// before opening the encounter; with no callback it does nothing.
		/// </summary>
		public IEnumerator MatchmakeUntilSuccess(FightingNode fightingNode, GameEvent gameEvent, Action onSuccess) {
			if( onSuccess == null )
				yield break;
			ServiceResponseEventMatch match = null;
			do {
				IEnumerator<IServiceRequestStatus> request = EventService.GetMatch( gameEvent.Id, fightingNode.Id );
				while( request.MoveNext() )
					yield return null;
				if( request.Current.State == ServiceRequestStatusState.Success )
					match = ( ServiceResponseEventMatch )( ( ServiceRequestStatus )request.Current ).Payload;
				if( match == null )
					yield return new WaitForSeconds( 5f );
			} while( match == null );
			onSuccess();
			ShowEncounter( fightingNode, match, gameEvent );
		}

		/// <summary>
		/// Builds a fresh Encounter from the node and the stored encounter's info; a null match
		/// means no opponent.
		/// </summary>
		private void ShowEncounter(FightingNode fightingNode, ServiceResponseEventMatch match, GameEvent gameEvent) {
			Encounter currentEncounter = gameEvent.GetEncounter( fightingNode.Id );
			Encounter encounter = Encounter.Create( 
				fightingNode.Entity, 
				currentEncounter.Info,
				fightingNode.AssignedPlaneswalker,
				fightingNode.AssignedDeck, 
				gameEvent,
				match );
			DoShowEncounter( encounter, fightingNode, gameEvent );

			// Only overwrite information if it is the vanilla planeswalker
			if( match != null &&
				match.PlayerPlaneswalker != null && 
				fightingNode.AssignedPlaneswalker != null) {

				// To check whether Match planeswalker is always newer
				// The check below can't be null meaning it is VanillaPlaneswalker
				// But not sure for the case of multiple planeswalker
				bool comparePlaneswalkerTimestamp = false;
				// The damage from the match is copied onto the assigned planeswalker only when
				// both share a StaticId and the node has no StaticPlaneswalker rule.
				if( fightingNode.AssignedPlaneswalker.StaticId == match.PlayerPlaneswalker.StaticId ) {
					Encounter info = gameEvent.GetEncounter( fightingNode.Id );
					if( info.GetSpecialRuleByType( EncounterSpecialRulesType.StaticPlaneswalker ) != null )
						comparePlaneswalkerTimestamp = false;
					else
						comparePlaneswalkerTimestamp = true;
				}

				if( comparePlaneswalkerTimestamp ) {
					fightingNode.AssignedPlaneswalker.Info.DamageTaken = match.PlayerPlaneswalker.DamageTaken;
					fightingNode.AssignedPlaneswalker.Info.DamageTakenTimestamp = match.PlayerPlaneswalker.DamageTakenTimestamp;
				}
			}

			_isNodeClicked = false;
		}

		/// <summary>
		/// The lambda passes this same built encounter to DoDeckAssign and supplies no back-menu
		/// delegate, so deck assignment goes through the backend path.
		/// </summary>
		protected virtual void DoShowEncounter(Encounter encounter, FightingNode fightingNode, GameEvent gameEvent) {
			this._eventEncounterController.ShowEncounter( encounter, fightingNode, gameEvent, ( (fn, ge) => { return DoDeckAssign( fn, encounter, ge ); } ) );
		}
	}
}
