/*
 * Manages the plane selection screen. On Start it either opens a plane or falls back to the plane
 * list. A plane id set through SetPlaneToFocus overrides the saved current plane. A valid plane is
 * one that is unlocked and has unlocked encounters; if the wanted plane is not valid, the last
 * valid plane is opened, and if none is valid the list is shown. Selecting a plane saves its
 * series and id and hides the list. Exiting rebuilds the list for the current series and clears
 * the saved plane. Changing the series plays a transition, swaps the contents in the middle of it,
 * then plays the transition backwards.
 */
using Facebook.Unity;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;
using PRIDEREN.Events;
using PRIDEREN.Service;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.UI;
using Plane = PRIDEREN.Model.Plane;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// Plane selection controller, used for view of planes, manages UGUIPlaneSelectionView
	/// </summary>
	public class PlaneSelectionController : MonoBehaviour
	{
		private List<UGUIPlaneSelectionItemView> 	_planeItemViews;
		/// <summary>
		/// Plane id to open on Start in place of the saved one; it is used once and then cleared.
		/// </summary>
		private string								m_sFocusId;

		public Button 					ExitPlaneButton { get; set; }
		public UGUIPlaneSelectionView 	PlaneSelectionView { get; set; }
		public IPlaneEventDispatcher 	EventDispatcher { get; set; }
		public IAccountService 			AccountService { get; set; }


		/// <summary>
		/// Series whose planes the list shows; it persists through AccountService when a plane is
		/// selected.
		/// </summary>
		SeriesType 	_currentSet { get; set; }

		public StoryModeTutorial		StoryModeTutorial { get; set; }

		public void Start()
		{
			EventDispatcher.OnSelectPlaneEvent.AddListener( OnPlaneSelected );
			EventDispatcher.OnExitPlaneEvent.AddListener( OnExitPlane );
			EventDispatcher.OnSelectSeriesEvent.AddListener( OnSeriesChanged );

			ExitPlaneButton.onClick.AddListener( OnExitClick );

			string currentPlaneId = AccountService.GetCurrentPlane();

			if (!string.IsNullOrEmpty (m_sFocusId)) 
			{
				// Only takes effect if SetPlaneToFocus was called before Start.
				currentPlaneId = m_sFocusId;

				m_sFocusId = null;
			}

			if (string.IsNullOrEmpty(currentPlaneId)) 
			{
				// The encounter controller's exit runs first, then the exit event, so the list is
				// shown with the stored series.
				var encounterController = FindObjectOfType<EncounterController>();
				encounterController.OnExitPlane();
				_currentSet = AccountService.GetCurrentSeries(); 
				EventDispatcher.OnExitPlaneEvent.Invoke();
			}
			else 
			{
				List<Plane> planeList = ApplicationContextProxy.UserProfile.Progression.GetPlanes();
				var existingPlane = planeList.Find(p => p.Id == currentPlaneId);

				// The fallback is the last plane in the progression's order that can actually be
				// entered.
				var lastAvailablePlane = planeList.LastOrDefault(p => p.Unlocked && 
					p.UnlockedEncounterCount > 0);

				if (existingPlane != null && existingPlane.Unlocked && existingPlane.UnlockedEncounterCount > 0) 
				{
					EventDispatcher.OnSelectPlaneEvent.Invoke(existingPlane);
				}
				else if (lastAvailablePlane != null) 
				{
					EventDispatcher.OnSelectPlaneEvent.Invoke(lastAvailablePlane);
				}
				else 
				{
					var encounterController = FindObjectOfType<EncounterController>();
					encounterController.OnExitPlane();
					// With no enterable plane at all, the list defaults to the Origins series.
					_currentSet = SeriesType.Origins; 
					EventDispatcher.OnExitPlaneEvent.Invoke();
				}
			}
		}

		public void OnDestroy()
		{
			EventDispatcher.OnSelectPlaneEvent.RemoveListener( OnPlaneSelected );
			EventDispatcher.OnExitPlaneEvent.RemoveListener( OnExitPlane );
			EventDispatcher.OnSelectSeriesEvent.RemoveListener( OnSeriesChanged );

		}


        public void SetPlaneToFocus( string sId)
        {
			m_sFocusId = sId;
        }

		private void ShowPlanes( bool playTween = true )
		{
			List<Plane> planes = ApplicationContextProxy.UserProfile.Progression.GetPlanesInSeries(_currentSet, false);

			_planeItemViews = PlaneSelectionView.Show( planes, playTween );

			// Relies on Show returning one item view per plane, in the same order as the planes.
			for( var i = 0; i < planes.Count; i++ )
			{
				Plane plane = planes[i];

				if( string.IsNullOrEmpty( plane.Background ) == false )
				{
                    ArtManager.RequestRawImageSprite( plane.Background, _planeItemViews[ i ].PlaneBackground, Constants.kBackgroundSubPath + plane.Background );
				}

				_planeItemViews[i].SetName( DescriptionGenerator.ParseLocalizationVariables( plane.Name, plane.LocalizedParams, true ) );
				_planeItemViews[i].SetLore( DescriptionGenerator.ParseLocalizationVariables( plane.Lore, plane.LocalizedParams, true ) );
				_planeItemViews[i].SetLocked( !plane.Unlocked );
				_planeItemViews[i].SetCompletionPercent( plane.ObjectivesProgress );
				_planeItemViews[i].SetEncounterProgress( plane.CompletedEncounterCount, plane.EncounterCount );
			}
		}

		public void ShowSeries(bool resetDragSensitivity = false)
		{
			PlaneSelectionView.SetSeries( _currentSet, resetDragSensitivity );
		}

		public void OnExitClick()
		{
			EventDispatcher.OnExitPlaneEvent.Invoke();
		}

		private void OnPlaneSelected( Plane plane )
		{

			// The series is saved both to the account and locally, so exiting later shows this
			// plane's series.
			AccountService.SetCurrentSeries((int)plane.PlaneSeries);
			_currentSet = plane.PlaneSeries;
			AccountService.SetCurrentPlane( plane.Id );
			PlaneSelectionView.Hide();

			PlaneSelectionView.ShowBackButton( true );
		}

		private void OnExitPlane()
		{
			ShowPlanes(true);
			ShowSeries(true);
			// Clearing the saved plane makes the next Start open the list unless a focus id is
			// set.
			AccountService.SetCurrentPlane(string.Empty);
			PlaneSelectionView.ShowBackButton( false );
		}

		private void OnSeriesChanged( SeriesType type )
		{
			// Selecting the series already shown is ignored, so no transition replays.
			if( _currentSet != type )
			{
				_currentSet = type;

				StartCoroutine( OnSeriesChangedAnim() );
			}
		}

		private IEnumerator OnSeriesChangedAnim()
		{
			// Input is disabled for the whole transition so no selection lands on a half-swapped
			// list.
			PlaneSelectionView.SeriesView.EnableNodes( false );
			PlaneSelectionView.SetButtonsInteractable( false );

			if( PlaneSelectionView.OnSeriesChange != null && !PlaneSelectionView.OnSeriesChange.IsPlaying )
			{
				yield return StartCoroutine( PlaneSelectionView.OnSeriesChange.PlayAndWait() );
			}

			// Contents are swapped between the outgoing and returning halves of the transition,
			// without the list's own tween.
			ShowPlanes( false );
			ShowSeries(false);

			if( PlaneSelectionView.OnSeriesChange != null && !PlaneSelectionView.OnSeriesChange.IsPlaying )
			{
				// The transition is played reversed, then ReverseAll is called again so it plays
				// forward next time.
				PlaneSelectionView.OnSeriesChange.ReverseAll();
				yield return StartCoroutine( PlaneSelectionView.OnSeriesChange.PlayAndWait() );
				PlaneSelectionView.OnSeriesChange.ReverseAll();
			}

			RectTransform rect = PlaneSelectionView.SelectionList.ListRoot.GetComponent<RectTransform>();
			// Resets the list to its start after the contents change.
			rect.anchoredPosition = new Vector2(1, 0);

			PlaneSelectionView.SetButtonsInteractable( true );
			PlaneSelectionView.SeriesView.EnableNodes( true );
		}
	}
}
