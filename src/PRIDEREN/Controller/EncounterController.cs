/*
 * Drives a plane's encounter list: when a plane is selected it builds one info view per encounter,
 * attaches an opponent planeswalker and deck to each, and scrolls to the furthest reachable
 * encounter. It keeps the current planeswalker's details on those views up to date as health
 * regenerates or progression changes. When a story node is chosen it gates the start of the game
 * on health and network reachability. OnPlaneSelected must run before the selection, refresh and
 * per-frame code has views to work on. OnExitPlane removes the planeswalker listener that
 * OnPlaneSelected added.
 */
using Lorrorio.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;
using PRIDEREN.Events;
using Facebook.Unity;
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lorrorio.UI;
using PRIDEREN.Service;
using Plane = PRIDEREN.Model.Plane;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// Encounter controller, manages encounter list of a plane
	/// </summary>
	public class EncounterController : CoreMonoBehaviour
	{
		private List<UGUIEncounterInfoView>		_encounterViews;
		private UISnapScrollList 				_snapScroll;
		private ScrollRect 						_scrollRect;
		private float 							_infoHeight;
		private UGUIEncounterInfoView 			_currentView;


		/// <summary>
		/// Same order as the plane's encounters; index i here matches _encounterViews[i].
		/// </summary>
		private List<Encounter> 				_encounters;
		/// <summary>
		/// Set once the low-health prompt has fired, so that later play clicks on this controller
		/// skip it.
		/// </summary>
		private bool 							_shownLowHealthPrompt;
		/// <summary>
		/// Reference to the planeswalker whose art was last drawn; used to skip redundant redraws.
		/// </summary>
		private Planeswalker 					_lastDrawnPlaneswalker;
		/// <summary>
		/// Latches after the first accepted play click so repeated clicks do not start the game
		/// twice; within this class it is cleared only when the network is unreachable.
		/// </summary>
		public bool								IsPlayClick;
		public MainMenuEventDispatcher 			MainMenuEventDispatcher { get; set; }
		public ProgressionEventDispatcher 		ProgressionEventDispatcher { get; set; }
		public IStoryModeEventDispatcher 		EventDispatcher { get; set; }
		public UGUIPlaneMapView 				MapView { get; set; }

		public void Start()
		{
			// Starts empty so the first planeswalker selection always draws.
			_lastDrawnPlaneswalker = null;

			EventDispatcher.OnSelectPlaneEvent.AddListener( OnPlaneSelected );
			EventDispatcher.OnExitPlaneEvent.AddListener( OnExitPlane );
			EventDispatcher.OnSelectEncounterEvent.AddListener( OnSelectEncounter );
			EventDispatcher.OnExitEncounterEvent.AddListener( OnExitEncounter );
			EventDispatcher.OnSelectStoryNodeEvent.AddListener( OnSelectStoryNode );
			ProgressionEventDispatcher.AddListener(ProgressionEvents.HealthUpdated, UpdatePlaneswalkerInfo );
			ProgressionEventDispatcher.AddListener(ProgressionEvents.CommitExperienceGain, UpdatePlaneswalkerInfo );

			_snapScroll = MapView.GetEncounterSnapScroll();
			EventTrigger.Entry entry = new EventTrigger.Entry()
			{
				eventID = EventTriggerType.Drag
			};
			_snapScroll.GetComponent<EventTrigger>().triggers.Add(entry);
			_scrollRect = _snapScroll.GetComponent<ScrollRect> ();
		}

		public void OnDestroy()
		{
			EventDispatcher.OnSelectPlaneEvent.RemoveListener( OnPlaneSelected );
			EventDispatcher.OnExitPlaneEvent.RemoveListener( OnExitPlane );
			EventDispatcher.OnSelectEncounterEvent.RemoveListener( OnSelectEncounter );
			EventDispatcher.OnExitEncounterEvent.RemoveListener( OnExitEncounter );
			EventDispatcher.OnSelectStoryNodeEvent.RemoveListener( OnSelectStoryNode );
			ProgressionEventDispatcher.RemoveListener(ProgressionEvents.HealthUpdated, UpdatePlaneswalkerInfo );
			ProgressionEventDispatcher.RemoveListener(ProgressionEvents.CommitExperienceGain, UpdatePlaneswalkerInfo );
		}


		private void OnSelectEncounter( Encounter encounter )
		{
			// Looks up the info view by encounter reference, so the encounter must be one built by
			// OnPlaneSelected.
			_currentView = _encounterViews.Find( v => v.Encounter == encounter );
			_currentView.Show();

			// The encounter takes the user's current planeswalker and deck before the views are
			// redrawn for that planeswalker.
			encounter.SelectedPlaneswalker = ApplicationContextProxy.UserProfile.CurrentPlaneswalker;
			encounter.SelectedDeck = ApplicationContextProxy.UserProfile.CurrentDeck;

			OnSelectPlaneswalker( encounter.SelectedPlaneswalker );
		}

		private void OnExitEncounter()
		{
		}

		public void OnPlaneSelected( Plane plane )
		{
			// Added per plane and removed in OnExitPlane, so planeswalker selection is only
			// handled while a plane is open.
			EventDispatcher.OnSelectPlaneswalkerEvent.AddListener( OnSelectPlaneswalker );

			_encounters = new List<Encounter>( plane.GetEncounters() );

			MapView.Show( EventDispatcher, plane );

			StoryModeContext context = FindObjectOfType<StoryModeContext>();

			// The vertical step between stacked info views: the prefab's minimum height plus the
			// layout spacing. LateUpdate uses it to move the info column in step with the node
			// list.
			_infoHeight = context.InfoViewPrefab.GetComponent<LayoutElement>().minHeight + MapView.InfoRoot.GetComponent<VerticalLayoutGroup>().spacing;

			_encounterViews = new List<UGUIEncounterInfoView>();
			Encounter lastEncounter = null;

			IEncounterDatabase encounterDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IEncounterDatabase>();

			// Index just after the last played encounter. If that encounter is not on this plane,
			// FindIndex gives -1, so the result is 0. For example, a last encounter at index 2
			// gives 3.
			int nextEncounterIndex = ApplicationContextProxy.Encounter == null ? -1 : _encounters.FindIndex( encounter => encounter.Id == ApplicationContextProxy.Encounter.Id ) + 1;
			Encounter nextEncounter = null;

			// Index 0 is excluded, so a missing or absent last encounter leaves nextEncounter
			// null.
			if( nextEncounterIndex > 0 && nextEncounterIndex < _encounters.Count )
			{
				nextEncounter = _encounters[ nextEncounterIndex ];
			}

			foreach( Encounter encounter in _encounters )
			{
				UGUIEncounterInfoView info = Instantiate( context.InfoViewPrefab );
				info.transform.SetParent( MapView.InfoRoot, false );
				info.SetEncounter( encounter );
				info.SetOpponentLevel( encounter.Level );

				PlaneswalkerInfo pwalkerInfo = encounter.Data.Planeswalker;
				Entity pwalkerData = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker( pwalkerInfo.StaticId );
				PlaneswalkerData planeswalkerData = pwalkerData.GetComponent<PlaneswalkerData>();
				// The opponent is built from the encounter's static planeswalker entry; the false
				// flag marks it as not the player's own.
				Planeswalker opponent = new Planeswalker( pwalkerData, pwalkerInfo, false );

				// Each opponent deck gets a fresh entity with a new Guid, and DeckData is added
				// before the Deck wraps it.
				Entity deckEntity = new Entity( Guid.NewGuid() );
				deckEntity.AddComponent<DeckData>();
				Deck opponentDeck = new Deck( deckEntity, encounter.Data.Deck );

				encounter.SetEncounterOpponent(opponent, opponentDeck);

				info.SetDeckColors( ManaUtilities.GetCardColors( planeswalkerData.Mana ) );
				info.SetObjectives( encounter.GetObjectives() );

				if(encounter.IsRewardNode())
				{
					// Reward nodes take their reward from the first objective reference only.
					RewardsData reward = encounterDatabase.GetEncounterObjectiveReward( encounter.Data.ObjectivesRef[0] );

					info.SetRewardNode(reward);
				}

				info.SetLock( encounter.Unlocked );

				// The encounter after the last played one becomes the scroll target only if it is
				// already unlocked.
				if( nextEncounter != null && encounter.Id == nextEncounter.Id && encounter.Unlocked ) 
				{
					lastEncounter = encounter;
				}

				info.EventDispatcher = EventDispatcher;

				_encounterViews.Add( info );
			}

			// A non-null _currentView is what lets Update start polling health regeneration.
			_currentView = _encounterViews[ 0 ];

			if( lastEncounter == null )
			{
				// Fallback target is the last unlocked encounter; for example, 3 unlocked gives
				// index 2, and 0 unlocked gives index 0.
				lastEncounter = _encounters[ plane.UnlockedEncounterCount > 0 ? plane.UnlockedEncounterCount - 1 : 0 ];
			}

			StartCoroutine( AnimateLastEncounterSelection( lastEncounter ) );
		}

		private IEnumerator AnimateLastEncounterSelection( Encounter lastEncounter )
		{
			if( lastEncounter == null )
				yield break;

			// Centering needs an active snap scroll, so this waits frame by frame until it is
			// enabled.
			while( _snapScroll == null || !_snapScroll.isActiveAndEnabled )
			{
				yield return null;
			}

			// The id of the encounter centered the last time this ran, stored in PlayerPrefs
			// across sessions.
			string previousLastEncounterId = PlayerPrefs.GetString( "LastEncounterUnlock", string.Empty );

			// When the target has changed, the list first centers on the previous target and waits
			// a second, so the scroll visibly moves on to the new one.
			if( previousLastEncounterId != lastEncounter.Id )
			{
				int lastEncounterIndex = _encounters.IndexOf( lastEncounter );

				if( lastEncounterIndex > 0 )
				{
					GameObject target = MapView.EncounterList.GetItem(_encounters.Find(en=>en.Id == previousLastEncounterId));
					
					if( target != null )
					{
						_snapScroll.CenterOnElement( (RectTransform)target.transform );
						yield return new WaitForSeconds( 1.0f );
					}
				}
			}


			GameObject lastEncounterNode = MapView.EncounterList.GetItem(lastEncounter);

			
			
			if( lastEncounterNode != null )
			{
				_snapScroll.CenterOnElement( (RectTransform)lastEncounterNode.transform );
			}

			// Remembered so the next visit only animates when the target differs.
			PlayerPrefs.SetString( "LastEncounterUnlock", lastEncounter.Id );
		}

		private void LateUpdate()
		{
			if (_snapScroll != null && _snapScroll.ChildrenTransforms != null)
			{
				if (_snapScroll.ChildrenTransforms.Length == 1)
				{
					((RectTransform)MapView.InfoRoot).anchoredPosition = new Vector3(MapView.InfoRoot.localPosition.x, 0, 0);
				} 
				else if (_snapScroll.ChildrenTransforms.Length > 1 && _snapScroll.ChildrenTransforms[0] != null)
				{
					// Offset of the first node from the scroll view's centre in world units.
					// Divided by the node spacing, it gives how many node steps the list has
					// scrolled.
					float infoPosition = _scrollRect.transform.position.y - _snapScroll.ChildrenTransforms[0].transform.position.y;
					float childDifference = _snapScroll.ChildrenTransforms[0].position.y - _snapScroll.ChildrenTransforms[1].position.y;
					if (childDifference > 0)
					{
						// For example, an offset of -150 with nodes 100 apart gives 1.5 steps.
						// With _infoHeight 200, the info column moves to 300.
						infoPosition = -infoPosition / childDifference;
						float newPosition = infoPosition * _infoHeight;
						((RectTransform)MapView.InfoRoot).anchoredPosition = new Vector3(MapView.InfoRoot.localPosition.x, newPosition, 0);
					}

					for (int i = 0; i < _snapScroll.ChildrenTransforms.Length; i++)
					{
						var child = _snapScroll.ChildrenTransforms[i];
						// Nodes within 20 units of the scroll centre are enlarged. Distance 0
						// gives scale 1.25, and distance 10 gives 1 + 0.5/4 = 1.125.
						float radius = 20f;
						float distance = Mathf.Abs(_scrollRect.transform.position.y - child.position.y);
						if (distance < radius)
						{
							float propDistance = distance / radius;
							float scaleValue = 1 + (1 - propDistance) / 4;
							child.GetComponent<UGUIEncounterNodeView>().Icon.transform.localScale = new Vector3(scaleValue, scaleValue, 1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Triggered when a planeswalker is slected
		/// </summary>
		/// <param name="planeswalker">Planeswalker.</param>
		void OnSelectPlaneswalker( Planeswalker planeswalker )
		{
			//If the planeswalker isn't different than what we had don't bother to refresh
			if( _lastDrawnPlaneswalker == planeswalker )
			{
				// Reference comparison; OnExitPlane nulls the cached value so reopening a plane
				// redraws.
				return;
			}
			_lastDrawnPlaneswalker = planeswalker;

			RefreshPlaneswalkerImages( planeswalker );
		}

		/// <summary>
		/// Handles refreshing planeswalker images.
		/// </summary>
		/// <param name="planeswalker">Planeswalker.</param>
		private void RefreshPlaneswalkerImages( Planeswalker planeswalker )
		{
			// Nothing is drawn without menu art or before the views exist.
			if( planeswalker != null && !string.IsNullOrEmpty( planeswalker.ArtMenu ) && _encounterViews != null )
			{
				var levelString = string.Format( Localization.GetString( Constants.kLocGeneralLevelKey ), planeswalker.Level );
				foreach( var encounterView in _encounterViews )
				{
					// Views whose encounter fixes its own planeswalker keep it; only the others
					// show the player's planeswalker.
					if( encounterView.HasStaticPlaneswalker == false )
					{
						encounterView.SetPlaneswalkerInfo( planeswalker.Name, levelString, planeswalker.PredictedCurrentHp, planeswalker.MaxHp );
						encounterView.SetPlaneswalkerMana(planeswalker.Data.Mana);
						ArtManager.RequestRawImageSprite( planeswalker.ArtMenu, encounterView.PlaneswalkerImage,
							ArtManager.GetPlaneswalkerArtPath( planeswalker.Data.Series, planeswalker.ArtMenu ) );
					}
				}
			}
		}

		void Update()
		{
			Planeswalker currentPlaneswalker = ApplicationContextProxy.UserProfile.CurrentPlaneswalker;
			
			if( _currentView != null )
			{
				// Health is regenerated here every frame while a view is current, and the views
				// are refreshed only when the predicted HP actually changes.
				int previousHp = currentPlaneswalker.PredictedCurrentHp;
				currentPlaneswalker.CalculateHpRegenerated();

				if( previousHp != currentPlaneswalker.PredictedCurrentHp )
				{
					UpdatePlaneswalkerInfo();
				}
			}
		}

		/// <summary>
		/// Also fired by the HealthUpdated and CommitExperienceGain progression events. It updates
		/// only the name, level and HP text, not the art or mana.
		/// </summary>
		private void UpdatePlaneswalkerInfo()
		{
			if( _encounterViews != null )
			{
				Planeswalker planeswalker = ApplicationContextProxy.UserProfile.CurrentPlaneswalker;
				var levelString = string.Format( Localization.GetString( Constants.kLocGeneralLevelKey ), planeswalker.Level );

				foreach( var encounterView in _encounterViews)
				{
					if( encounterView.HasStaticPlaneswalker == false )
					{
						encounterView.SetPlaneswalkerInfo( planeswalker.Name, levelString, planeswalker.PredictedCurrentHp, planeswalker.MaxHp );
					}
				}
			}
		}

		public void OnExitPlane()
		{
			EventDispatcher.OnSelectPlaneswalkerEvent.RemoveListener( OnSelectPlaneswalker );

			MapView.Hide();
			// Cleared so that the next plane's planeswalker selection redraws even if it is the
			// same planeswalker.
			_lastDrawnPlaneswalker = null;
		}

		void OnSelectStoryNode()
		{
			int minHp = 0;

			// Play goes ahead if the planeswalker has any HP, or if the encounter ignores the
			// planeswalker.
			if( ApplicationContextProxy.UserProfile.CurrentPlaneswalker.PredictedCurrentHp > minHp || ApplicationContextProxy.Encounter.Data.DoNotConsiderPlaneswalker )
			{
				if (IsPlayClick == false) 
				{
					IsPlayClick = true;

					// The prompt fires below half of max HP, truncated. For example, MaxHp 25
					// gives a threshold of 12, so HP 11 prompts and HP 12 does not. Tutorials and
					// encounters that ignore the planeswalker skip it.
					if (ApplicationContextProxy.Encounter.Data.DoNotConsiderPlaneswalker == false 
						&& _shownLowHealthPrompt == false 
						&& ApplicationContextProxy.UserProfile.CurrentPlaneswalker.PredictedCurrentHp < (int) (0.5f * (ApplicationContextProxy.UserProfile.CurrentPlaneswalker.MaxHp))
						&& !ApplicationContextProxy.Encounter.IsTutorial) 
					{
						MainMenuEventDispatcher.TriggerEvent (MainMenuEvents.LowHealthPrompt);
						_shownLowHealthPrompt = true;
					}
					else if (Application.internetReachability == NetworkReachability.NotReachable) 
					{
						MainMenuEventDispatcher.Parameter = new GenericPopupParameters () {
							Layout = "ErrorRetry", 
							Title = "General_NetworkError", 
							Desc = "Network_NoResponse", 
							Button0 = "General_OkButton"
						};
						MainMenuEventDispatcher.TriggerEvent (MainMenuEvents.DisplayGenericPopup);
						// Cleared so the player can retry once the popup closes.
						IsPlayClick = false;
					}
					else 
					{
						MainMenuEventDispatcher.TriggerEvent (MainMenuEvents.StartGame);
					}
				}
			}
		}
	}
}
