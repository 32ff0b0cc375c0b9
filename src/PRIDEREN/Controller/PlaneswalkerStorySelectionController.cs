/*
 * Drives a fullscreen carousel for picking a planeswalker in story mode. Planeswalkers come from
 * the user's collection and are narrowed by the eligibility filter last given to
 * FilterEligiblePlaneswalker and by an optional allowed list. The result is sorted by name and
 * turned into one cell per planeswalker. DoSelectPlaneswalker shows the list and yields Active
 * until a select or cancel sets _isDone. It then yields success with the chosen planeswalker and
 * restores the profile's previous current planeswalker. Swiping between cells updates the
 * profile's current planeswalker, and profile rebuild or health events redraw the list while the
 * view is open.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Model;
using PRIDEREN.View;
using Lorrorio.UI;
using PRIDEREN.Events;
using Lorrorio.Core.Generic;
using Lorrorio.Localization;
using Lorrorio.Core;

namespace PRIDEREN.Controller
{
	public class PlaneswalkerStorySelectionController : MonoBehaviour
	{
		[SerializeField]
		private StoryModeEventDispatcher _eventDispatcher;
		[SerializeField]
		private UserProfileEventDispatcher _userProfileEventDispatcher;
		[SerializeField]
		private ProgressionEventDispatcher _progressionEventDispatcher;
		[SerializeField]
		private UGUIFullscreenView _fullscreenView;
		[SerializeField]
		private GameObject _planeswalkerPrefab;
		
		/// <summary>
		/// Optional allowed list; when non-null, RefreshList drops every planeswalker it does not
		/// Contain.
		/// </summary>
		private List<Planeswalker> _availablePlaneswalker;
		/// <summary>
		/// Filter kept from the last FilterEligiblePlaneswalker call so every later RefreshList
		/// applies it too; null means no eligibility filtering.
		/// </summary>
		private Data.ElligibilityData _eligibility;
		
		/// <summary>
		/// Set by OnPlaneswalkerSelected or OnCancelSelection to end the wait loop in
		/// DoSelectPlaneswalker.
		/// </summary>
		private bool _isDone;

		public Planeswalker CurrentPlaneswalker { get; private set; }
		
		/// <summary>
		/// Both the rebuild and the health event go to OnModelsRebuilt. OnDestroy removes the same
		/// four listeners.
		/// </summary>
		private void Awake()
		{
			_eventDispatcher.OnShowPlaneswalkerEvent.AddListener(RefreshList);
			_userProfileEventDispatcher.AddListener(UserProfileEvents.RebuildModels, OnModelsRebuilt);
			_progressionEventDispatcher.AddListener(ProgressionEvents.HealthUpdated, OnModelsRebuilt);
			_fullscreenView.OnIndexChange.AddListener(OnPlaneswalkerChanged);
		}
		
		private void OnDestroy()
		{
			_userProfileEventDispatcher.RemoveListener(UserProfileEvents.RebuildModels, OnModelsRebuilt);
			_progressionEventDispatcher.RemoveListener(ProgressionEvents.HealthUpdated, OnModelsRebuilt);
			_fullscreenView.OnIndexChange.RemoveListener(OnPlaneswalkerChanged);
			_eventDispatcher.OnShowPlaneswalkerEvent.RemoveListener(RefreshList);
		}
		
		private void OnModelsRebuilt()
		{
			// RefreshList forces the view active, so it only runs when the view is already open.
			if(_fullscreenView.IsOpen())
			{
			    RefreshList();
			}
		}
		
		public void SetAvailablePlaneswalkers(List<Planeswalker> availablePlaneswalker)
		{
			_availablePlaneswalker = availablePlaneswalker;
		}

        /// <summary>
        /// Rejected planeswalkers are removed by Id only from the list returned here; RefreshList
        /// does not repeat that removal.
        /// </summary>
        public List<Planeswalker> FilterEligiblePlaneswalker(Data.ElligibilityData eligibility, List<Planeswalker> rejectedPlaneswalkers = null)
		{
            _eligibility = eligibility;

            List<Planeswalker> planeswalkers = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(false, false, false, true);

		    if (rejectedPlaneswalkers != null)
		    {
                for (int i = 0; i < rejectedPlaneswalkers.Count; i++)
                {
                    planeswalkers.RemoveAll(p => p.Id == rejectedPlaneswalkers[i].Id);
                }
		    }

            if (_eligibility != null)
			{
                planeswalkers = FilterPlaneswalker(planeswalkers, _eligibility);

                // If the profile's current planeswalker fails the filter, the first filtered one
                // becomes current and the select event fires; an empty result leaves the profile
                // unchanged.
                if (!planeswalkers.Contains(ApplicationContextProxy.UserProfile.CurrentPlaneswalker) && planeswalkers.Count > 0)
                {
                    ApplicationContextProxy.UserProfile.SetCurrentPlaneswalker(planeswalkers[0]);
                    _eventDispatcher.OnSelectPlaneswalkerEvent.Invoke(ApplicationContextProxy.UserProfile.CurrentPlaneswalker);
                }
            }
			
			return planeswalkers;
		}

        /// <summary>
        /// With no mandatory id, keeps those whose mana passes the filter's colors and operator.
        /// Otherwise the result is at most the mandatory planeswalker, and only if it is in the
        /// input list. The mandatory id is read from _eligibility and the colors from filter.
        /// </summary>
        private List<Planeswalker> FilterPlaneswalker(List<Planeswalker> planeswalkers, Data.ElligibilityData filter)
        {
            List<Planeswalker> filtered = new List<Planeswalker>();
            if (string.IsNullOrEmpty(_eligibility.MandatoryPlaneswalker))
            {
                for (int i = 0; i < planeswalkers.Count; ++i)
                {
                    if (ManaUtilities.CheckManaFilter(planeswalkers[i].Data.Mana, filter.Color.ManaColors, filter.Color.Operator))
                    {
                        filtered.Add(planeswalkers[i]);
                    }
                }
            }
            else
            {
                Planeswalker mandatoryPlaneswalker = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(_eligibility.MandatoryPlaneswalker);
                if (mandatoryPlaneswalker != null && planeswalkers.Contains(mandatoryPlaneswalker))
                {
                    filtered.Add(mandatoryPlaneswalker);
                }
            }
            return filtered;
        }
		
		private void RefreshList()
		{
			_fullscreenView.gameObject.SetActive(true);
			
			// Taken before the filter step, which may change the profile's current planeswalker,
			// so it can be stale until the check after sorting.
			CurrentPlaneswalker = ApplicationContextProxy.UserProfile.CurrentPlaneswalker;
			List<Planeswalker> planeswalkers = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(false, false, false, true);
			
			if (_eligibility != null)
			{
                planeswalkers = FilterPlaneswalker(planeswalkers, _eligibility);

                if (!planeswalkers.Contains(ApplicationContextProxy.UserProfile.CurrentPlaneswalker) && planeswalkers.Count > 0)
                {
                    ApplicationContextProxy.UserProfile.SetCurrentPlaneswalker(planeswalkers[0]);
                    _eventDispatcher.OnSelectPlaneswalkerEvent.Invoke(ApplicationContextProxy.UserProfile.CurrentPlaneswalker);
                }
            }
			
			if (_availablePlaneswalker != null)
			{
				planeswalkers.RemoveAll(p => !_availablePlaneswalker.Contains(p));
			}
			
			// Name order fixes the cell order shown in the carousel.
			planeswalkers.Sort((x, y) => x.Name.CompareTo(y.Name));
			// Falls back to the first by name, e.g. sorted [Ajani, Chandra] with current Nissa
			// gives Ajani.
			if(!planeswalkers.Contains(CurrentPlaneswalker) && planeswalkers.Count > 0)
			{
			    CurrentPlaneswalker = planeswalkers[0];
            }
			
			List<GameObject> cells = new List<GameObject>();
			int currentCellIndex = 0;
			
			if (planeswalkers.Count > 0)
			{
	            for(int i = 0; i < planeswalkers.Count; ++i)
	            {
	                GameObject prefab = Instantiate(_planeswalkerPrefab);
	                // Cells are parented under HiddenRoot without keeping world position, then
	                // handed to Show.
	                prefab.transform.SetParent(_fullscreenView.HiddenRoot, false);
	                
	                PRIDEREN.View.UGUIPlaneswalkerSelectionItemView planeswalkerView = prefab.GetComponent<PRIDEREN.View.UGUIPlaneswalkerSelectionItemView>();
	                planeswalkerView.GetComponent<UISelectionListItem>().data = planeswalkers[i];
	                planeswalkerView.DisableCanvas();
	                planeswalkerView.RefreshData();
	                cells.Add(prefab);
	
	                // Matched by StaticId, not by reference; with no match the start index stays
	                // 0.
	                if(CurrentPlaneswalker.StaticId == planeswalkers[i].StaticId)
	                {
	                    currentCellIndex = i;
	                }
	            }
	        }
	        else
	        {
	            // Empty list: no current planeswalker, and Show gets no cells with index 0.
	            CurrentPlaneswalker = null;
	        }
			
			_fullscreenView.Show(cells, currentCellIndex, false);
			// Buttons are rebuilt on every refresh; the second, unlabeled button appears only when
			// predicted HP differs from max HP.
			_fullscreenView.DeleteButtons();
			_fullscreenView.AddButton(Lorrorio.Localization.Localization.GetString("General_Select").ToUpper(), false, OnPlaneswalkerSelected);
			_fullscreenView.SetTitle("Play_Story_Choose");

            if (CurrentPlaneswalker != null && (CurrentPlaneswalker.PredictedCurrentHp != CurrentPlaneswalker.MaxHp))
            {
                _fullscreenView.AddButton(string.Empty, true, OnPlaneswalkerHealed);
            }
		}
		
		/// <summary>
		/// Task-style enumerator the caller steps until it yields a success status. The profile's
		/// current planeswalker is changed while browsing and set back to this saved one
		/// afterwards.
		/// </summary>
		public IEnumerator<TaskEnumeratorStatus<Model.Planeswalker>> DoSelectPlaneswalker()
		{
			TaskEnumeratorStatus<Model.Planeswalker> status = TaskEnumeratorStatus<Model.Planeswalker>.Active;
            Model.Planeswalker previousPlaneswalker = ApplicationContextProxy.UserProfile.CurrentPlaneswalker;
            _isDone = false;
			
			RefreshList();
			
            if (CurrentPlaneswalker != null)
            {
                ApplicationContextProxy.UserProfile.SetCurrentPlaneswalker(CurrentPlaneswalker);
            }
            _fullscreenView.CloseButton.gameObject.SetActive(true);
            // The close button cancels, which ends the loop with a null result.
            _fullscreenView.CloseButton.onClick.AddListener(OnCancelSelection);
			while (!_isDone)
			{
				yield return status;
			}
			// CurrentPlaneswalker is null after a cancel. The cleanup below runs only if the
			// caller advances the enumerator past this yield.
			yield return TaskEnumeratorStatus<Model.Planeswalker>.CreateSuccess(CurrentPlaneswalker);
            ApplicationContextProxy.UserProfile.SetCurrentPlaneswalker(previousPlaneswalker);
            _fullscreenView.CloseButton.onClick.RemoveListener(OnCancelSelection);
            _fullscreenView.CloseButton.gameObject.SetActive(false);
			_fullscreenView.Hide();
		}
		
		public void OnCancelSelection()
		{
		    _fullscreenView.Hide();
            CurrentPlaneswalker = null;
            _isDone = true;
		}
		
		private void OnPlaneswalkerChanged()
		{
			GameObject cell = _fullscreenView.GetGameObjectAtCurrentIndex();
            PRIDEREN.View.UGUIPlaneswalkerSelectionItemView view = cell.GetComponent<PRIDEREN.View.UGUIPlaneswalkerSelectionItemView>();
            // Swiping commits the shown planeswalker to the profile immediately.
            ApplicationContextProxy.UserProfile.SetCurrentPlaneswalker(view.GetComponent<UISelectionListItem>().data as Planeswalker);
            CurrentPlaneswalker = ApplicationContextProxy.UserProfile.CurrentPlaneswalker;
			
			_fullscreenView.DeleteButtons();
			_fullscreenView.AddButton(Lorrorio.Localization.Localization.GetString("General_Select").ToUpper(), false, OnPlaneswalkerSelected);

            // Unlike RefreshList, there is no null check here, since a cell exists only for a real
            // planeswalker.
            if (CurrentPlaneswalker.PredictedCurrentHp != CurrentPlaneswalker.MaxHp)
            {
                _fullscreenView.AddButton(string.Empty, true, OnPlaneswalkerHealed);
            }
		}

		public void OnPlaneswalkerSelected()
		{
			_isDone = true;
			_fullscreenView.Hide();
			// Experience gain is disabled before the select event is raised with the choice.
			_progressionEventDispatcher.TriggerEvent(ProgressionEvents.DisableExperienceGain);
			_eventDispatcher.OnSelectPlaneswalkerEvent.Invoke(CurrentPlaneswalker);
		}

        private void OnPlaneswalkerHealed()
        {
            if (CurrentPlaneswalker.PredictedCurrentHp < CurrentPlaneswalker.MaxHp)
            {
            }            
        }
	}
}
