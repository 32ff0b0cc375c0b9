/*
 * Runs the end-of-match result screen. Show records whether the view is visible, remembers the
 * player and picks between the objective list and the tutorial reward panel, and many other
 * methods return early unless the view is showing. Callers step through coroutines for objective
 * animations, mastered cards and tier-up; the last two wait on a flag that a close callback
 * clears. A profile rebuild refreshes the planeswalker post-game view, and Update keeps the heal
 * button's potion label in step with the profile.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.Model;
using PRIDEREN.Events;
using PRIDEREN.Controller;
using Lorrorio.Core;
using PRIDEREN;

namespace PRIDEREN.View
{
	public class ResultView : MonoBehaviour
	{
		[SerializeField]
		private ProgressionEventDispatcher _progressionEventDispatcher;
		[SerializeField]
		private UGUIPlaneswalkerPostGameView _planeswalkerPostGameView;
        [SerializeField]
        private UGUIEncounterObjectiveListView _objectiveListView;
        [SerializeField]
		private LoadingIndicator _loadingIndicator;
		[SerializeField]
		private Button _menuButton;
		[SerializeField]
		private Button _restartButton;
        [SerializeField]
        private Button _healButton;
        [SerializeField]
        private Button _shopButton;
        [SerializeField]
        private GameObject _overlay;
        [SerializeField]
        private GameObject _rewardTuto;
        [SerializeField]
        private Animator _tutorialResultAnimator;
        [SerializeField]
        private TierUpEventDispatcher _tierUpEventDispatcher;

        /// <summary>
        /// The last potion count written by UpdatePotionCount, which Update compares with the
        /// profile every frame.
        /// </summary>
        private int _currentPotionCount;

        private bool _showingView;
        /// <summary>
        /// True when Show chose the tutorial reward panel. In that case objective creation and the
        /// result and loss animations are skipped, and only the tutorial animation runs.
        /// </summary>
        private bool _showingTutorialView;

        private PlayerController _player;

        private bool _isShowingMasteredCard;
        private bool _isShowingTierUp;

        public Button MenuButton { get { return _menuButton; } }
        public Button RestartButton { get { return _restartButton; } }
        public Button ShopButton { get { return _shopButton; } }
        public Button HealButton { get { return _healButton; } }

        private void Awake()
		{
            // The overlay starts active and is cleared only by SetButtonsEnabled(true) once the
            // view is showing.
            _overlay.SetActive(true);
			_planeswalkerPostGameView.OnDataRefreshed.AddListener(OnDataRefreshed);
            ApplicationContextProxy.UserProfileEventDispatcher.AddListener(UserProfileEvents.RebuildModels, OnProfileUpdate);
        }

        private void OnDestroy()
        {
            _planeswalkerPostGameView.OnDataRefreshed.RemoveListener(OnDataRefreshed);
            ApplicationContextProxy.UserProfileEventDispatcher.RemoveListener(UserProfileEvents.RebuildModels, OnProfileUpdate);
            // Also drops the tier-up exit listener that DoShowTierUp adds.
            _tierUpEventDispatcher.RemoveListener(TierUpEvent.Exit, OnTierUpViewClosed);
        }

        void Update()
        {
            if (ApplicationContextProxy.UserProfile.PotionsRemaining != _currentPotionCount)
            {
                // UpdatePotionCount returns early while hidden without caching the count, so this
                // check keeps firing until the view is shown.
                UpdatePotionCount();
            }
        }
        #region Standard methods

        public void Show(bool value, PlayerController player)
		{
            _showingView = value;
            _player = player;

			// The tutorial reward panel replaces the objective list only when Nissa trials are
			// completed and the menu tutorial FTUE is not.
			if (ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials && !ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE)
			{
                _showingTutorialView = true;
                _objectiveListView.gameObject.SetActive(false);
                _rewardTuto.SetActive(true);
			}
			else
			{
                _showingTutorialView = false;
                _objectiveListView.gameObject.SetActive(true);
                _rewardTuto.SetActive(false);
			}

            gameObject.SetActive(value);
		}

        /// <summary>
        /// Ignored while hidden. The heal button is left as it is, and the overlay is shown exactly
        /// when the other buttons are disabled.
        /// </summary>
        public void SetButtonsEnabled(bool flag)
		{
            if (!_showingView)
                return;

            _menuButton.interactable = flag;
			_restartButton.interactable = flag;
			_shopButton.interactable = flag;
            _overlay.SetActive(!flag);
        }

        public void StartLoading()
		{
            if (!_showingView)
            {
                return;
            }

            _loadingIndicator.gameObject.SetActive(true);
			_loadingIndicator.SetSpinning(true);
			_loadingIndicator.SetText("Loading Results");
		}

        public void EndLoading()
        {
            if (!_showingView)
            {
                return;
            }

            _loadingIndicator.gameObject.SetActive(false);
            _loadingIndicator.SetSpinning(false);
        }
		#endregion

		#region Private 
		public void OnProfileUpdate()
		{
			if (!_showingView)
			{
				return;
			}

            // The winning player's planeswalker is passed only when the encounter has a
            // StaticPlaneswalker rule with its Player flag set and a player was given to Show.
            // Otherwise the refresh gets null.
            EncounterSpecialRuleData lPWRuleInEncounter = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.StaticPlaneswalker);
            Planeswalker lWinningPlayerPW = null;

            if (lPWRuleInEncounter != null && lPWRuleInEncounter.Player && _player != null)
            {
                lWinningPlayerPW = _player.Player.Planeswalker;
            }

            StartCoroutine(_planeswalkerPostGameView.RefreshData(lWinningPlayerPW));
        }

		private void OnDataRefreshed()
		{
			if (!_showingView)
			{
				return;
			}

			// Zero offsets make the mask's rect match its anchors, stretching it over the anchored
			// area once data has refreshed.
			if (_planeswalkerPostGameView.FrameMask != null)
			{
				RectTransform rectTransform = _planeswalkerPostGameView.FrameMask.rectTransform;
				rectTransform.offsetMin = new Vector2(0f, 0f);
				rectTransform.offsetMax = new Vector2(0f, 0f);
			}
		}

        public void CreateObjectives(List<EncounterObjective> allObjectives, List<EncounterObjective> completedObjectives, string previousEncounterColors)
		{
            if (!_showingView || _showingTutorialView)
            {
                return;
            }

            var encounter = ApplicationContextProxy.Encounter;
            // An encounter counts as online only when it belongs to an event of PVP type.
            var isOnlineEncounter = encounter.IsPartOfAnEvent && encounter.GameEvent.EventType == global::PRIDEREN.Data.GameEventType.PVP;
			
            _objectiveListView.SetObjectives(encounter, allObjectives, completedObjectives, previousEncounterColors, isOnlineEncounter);
		}

        public IEnumerator DoShowMasteredCard(List<CollectionCard> masteredCards)
        {
            // Parameters go through the dispatcher's ParameterObject before ShowCardFullscreen
            // fires. The coroutine then waits each frame until the OnClose listener clears the
            // flag.
            CardFullscreenParameters cardFullscreenParameters = new CardFullscreenParameters
            {
                CardIDs = masteredCards.Select(c => c.Entity.Id).ToList(),
                DeckEditMode = false,
                ShowCardXp = false,
                ShowCount = false,
                ShowCardFinder = false,
                MasteredCardsMode = true,
                OnClose = new FullscreenIndexEvent()
            };
            cardFullscreenParameters.OnClose.AddListener(OnMasteredCardViewClosed);

            ApplicationContextProxy.ApplicationEventDispatcher.ParameterObject = cardFullscreenParameters;
            ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.ShowCardFullscreen);

            _isShowingMasteredCard = true;
            while (_isShowingMasteredCard)
            {
                yield return null;
            }
            yield break;
        }

        private void OnMasteredCardViewClosed(int index)
        {
            _isShowingMasteredCard = false;
        }

        /// <summary>
        /// Waits frame by frame until the tier-up dispatcher raises Exit, which clears the flag.
        /// </summary>
        public IEnumerator DoShowTierUp()
        {
            ApplicationContextProxy.ApplicationContext.ApplicationDispatcher.TriggerEvent(ApplicationEvents.OnShowTierUp);

            _isShowingTierUp = true;
            _tierUpEventDispatcher.AddListener(TierUpEvent.Exit, OnTierUpViewClosed);
            while(_isShowingTierUp)
            {
                yield return null;
            }
            yield break;
        }

        private void OnTierUpViewClosed()
        {
            _isShowingTierUp = false;
        }

        public IEnumerator DoAnimateResult(List<ObjectiveRewardLog> result)
        {
            if (!_showingView || _showingTutorialView)
            {
                yield break;
            }

            // Each animation runs only when Prime succeeds, and newly completed objectives animate
            // before the colour challenge.
            CoreTask task = CoreTask.Wrap(_objectiveListView.DoAnimateNewlyCompletedObjectives(result));
            if (task.Prime())
            {
                yield return StartCoroutine(task);
            }

            task = CoreTask.Wrap(_objectiveListView.DoAnimateColorChallengeAfterWinGameCompleted());
            if (task.Prime())
            {
                yield return StartCoroutine(task);
            }
        }

        public void DoAnimateTutorialResult()
        {
            if(!_showingView || !_showingTutorialView) { return; }
            _tutorialResultAnimator.enabled = true;
            // Restarts the reward clip from time 0, and layer -1 lets the Animator play the first
            // state with that name.
            _tutorialResultAnimator.Play("Anim_TutoReward", -1, 0f);

            // The listener removes itself on the first UserFinishedView, so each call reacts to
            // one dismissal.
            _progressionEventDispatcher.AddListener(ProgressionEvents.UserFinishedView, OnLevelUpDismissed);
        }

        private void OnLevelUpDismissed()
        {
            _progressionEventDispatcher.RemoveListener(ProgressionEvents.UserFinishedView, OnLevelUpDismissed);
            // Synthesises a click so the menu button's own onClick handlers run. A default
            // PointerEventData is a left click, and Button ignores it when inactive or not
            // interactable.
            _menuButton.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        }

        /// <summary>
        /// Animates rewards granted despite a loss, but only if the wrapped task primes.
        /// </summary>
        public IEnumerator DoGainRewardOnLost(List<RewardData> rewardOnLost)
        {
            if(!_showingView || _showingTutorialView)
            {
                yield break;
            }

            CoreTask task = CoreTask.Wrap(_objectiveListView.DoAnimateOnLoseReward(rewardOnLost));
            if (task.Prime())
            {
                yield return StartCoroutine(task);
            }
        }

        public void UpdatePotionCount()
        {
            if (!_showingView) { return; }
            _currentPotionCount = ApplicationContextProxy.UserProfile.PotionsRemaining;

            if (_healButton.gameObject.activeSelf)
            {
                // The label reads x followed by the count, for example x3. The cached count
                // updates even when the heal button is hidden, so Update stops calling this.
                _healButton.GetComponentInChildren<Text>().text = string.Format("x{0}", ApplicationContextProxy.UserProfile.PotionsRemaining);
            }
        }
        #endregion
    }
}
