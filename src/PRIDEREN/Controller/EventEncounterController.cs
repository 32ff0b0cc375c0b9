/*
 * ShowEvent opens the event root, has the fighting node controller build either the quick battle
 * view or the node list, and moves the transition to tab 1. ShowEncounter fills the encounter view
 * with player and opponent headers, exactly one of four play buttons, the heal button and the
 * switch-deck button, which runs a coroutine the caller supplies. It also stores a closure over
 * its own arguments, so a HealthUpdated progression event that arrives while the view is active
 * rebuilds the whole view with the same inputs. A play press disables the play buttons. Until the
 * low-health prompt has been shown, a planeswalker below half health raises that prompt; otherwise
 * StartEventGame stores the encounter in the application context and triggers StartGame.
 */
using System;
using System.Collections;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// The event screen's selected event and encounter: the event's nodes through the fighting node controller, then the encounter with the
    /// play button its planeswalker's health calls for and its heal button. Play asks once about low health,
    /// as the story mode's encounter does, and starts the game on the encounter.
    /// </summary>
    public class EventEncounterController : MonoBehaviour
    {
        [SerializeField] private GameObject _eventRoot;
        [SerializeField] private EventFightingNodeController _fightingNodeController;
        [SerializeField] private EventEncounterView _encounterView;
        [SerializeField] private ProgressionEventDispatcher _progressionEventDispatcher;

        private Encounter _encounter;
        /// <summary>
        /// Replays the most recent ShowEncounter call with its original arguments, so a health
        /// update refreshes buttons from the new predicted health.
        /// </summary>
        private Action _showEncounter;
        /// <summary>
        /// Only ever set to true in this class, so the low-health prompt appears at most once per
        /// controller instance.
        /// </summary>
        private bool _shownLowHealthPrompt;

        public EventListController EventListController { get; set; }

        public MainMenuEventDispatcher MainMenuEventDispatcher { get; set; }

        public EventTransitionController TransitionController { get; set; }

        public EventRewardAnimationController EventRewardAnimationController { get; set; }

        public EventRewardShowcaseController EventRewardShowcaseController { get; set; }

        public GameEvent SelectedGameEvent { get; private set; }

        public bool AnimatingRewards
        {
            // False when no reward animation controller has been assigned.
            get { return EventRewardAnimationController != null && EventRewardAnimationController.IsAnimating; }
        }

        private void Awake()
        {
            // Paired with the removal in OnDestroy, so a destroyed controller stops receiving
            // health updates.
            _progressionEventDispatcher.AddListener(ProgressionEvents.HealthUpdated, OnHealthUpdated);
        }

        private void OnDestroy()
        {
            _progressionEventDispatcher.RemoveListener(ProgressionEvents.HealthUpdated, OnHealthUpdated);
        }

        private void OnHealthUpdated()
        {
            // Refreshes only while the encounter view is visible; a hidden view is rebuilt by the
            // next ShowEncounter call anyway.
            if (_encounterView.gameObject.activeSelf)
            {
                _showEncounter();
            }
        }

        public void HideAll()
        {
            _eventRoot.SetActive(false);
            _encounterView.gameObject.SetActive(false);
        }

        public void ShowEvent(GameEvent gameEvent, bool immediate)
        {
            SelectedGameEvent = gameEvent;
            // The encounter view is hidden so that the event's nodes show on their own.
            _encounterView.gameObject.SetActive(false);
            _eventRoot.SetActive(true);
            // Old node views are cleared before the new event's views are built, so they do not
            // accumulate.
            _fightingNodeController.ClearViews();
            if (gameEvent.IsQuickBattle())
            {
                _fightingNodeController.ShowQuickBattleEvent(gameEvent);
            }
            else
            {
                _fightingNodeController.ShowFightingNodesList(gameEvent);
            }
            TransitionController.GoToTab(1, immediate);
        }

        public void ShowEncounter(Encounter encounter, FightingNode fightingNode, GameEvent gameEvent, Func<FightingNode, GameEvent, IEnumerator> deckAssign)
        {
            _encounter = encounter;
            _showEncounter = () => ShowEncounter(encounter, fightingNode, gameEvent, deckAssign);
            SelectedGameEvent = gameEvent;
            Planeswalker planeswalker = encounter.SelectedPlaneswalker;
            _encounterView.gameObject.SetActive(true);
            _encounterView.PlayerView.Setup(planeswalker, ApplicationContextProxy.UserProfile.ProfileId, ApplicationContextProxy.UserProfile.Username, gameEvent.Score, gameEvent.Rank);
            // The opponent header needs both a match and its leaderboard entry; otherwise the
            // parameterless Setup is used.
            if (encounter.Match != null && encounter.Match.LeaderboardEntry != null)
            {
                ServerLeaderboardItem opponent = encounter.Match.LeaderboardEntry;
                _encounterView.OpponentView.Setup(encounter.OpponentPlaneswalker, opponent.AccountId.ToString(), opponent.Name, opponent.Score, opponent.Rank);
            }
            else
            {
                _encounterView.OpponentView.Setup();
            }

            // One play button a health level: full, above half, above none, none; none without a planeswalker (no deck assigned yet).
            int hp = planeswalker == null ? 0 : planeswalker.PredictedCurrentHp;
            int maxHp = planeswalker == null ? 0 : planeswalker.MaxHp;
            bool ignoresHealth = encounter.DoNotConsiderPlaneswalker;
            Button[] buttons = { _encounterView.PlayButtonFull, _encounterView.PlayButtonMid, _encounterView.PlayButtonLow, _encounterView.PlayButtonNoHealth };
            // Example with maxHp 21, where maxHp / 2 is 10 in integer division: hp 21 gives Full
            // (0), hp 10 gives Mid (1), hp 9 gives Low (2), hp 0 gives NoHealth (3).
            // DoNotConsiderPlaneswalker forces Full whatever the health.
            int shown = planeswalker == null ? 3 : ignoresHealth || hp >= maxHp ? 0 : hp >= maxHp / 2 ? 1 : hp > 0 ? 2 : 3;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].gameObject.SetActive(i == shown);
                // Listeners are cleared every time because ShowEncounter reruns on each health
                // update; without this, OnPlay would be added again on each rerun.
                buttons[i].onClick.RemoveAllListeners();
                // The no-health button (index 3) gets no play listener, so it cannot start the
                // game.
                if (i < 3)
                {
                    buttons[i].onClick.AddListener(OnPlay);
                }
            }
            _encounterView.HealButton.gameObject.SetActive(planeswalker != null && hp < maxHp);
            _encounterView.HealButton.onClick.RemoveAllListeners();
            // The lambda captures the planeswalker from this call, which is why Heal checks its
            // health again when clicked.
            _encounterView.HealButton.onClick.AddListener(() => Heal(planeswalker));
            _encounterView.PlayButtonSwitchDeck.onClick.RemoveAllListeners();
            // The deck-assignment coroutine runs on this MonoBehaviour, so it stops if this object
            // is disabled or destroyed.
            _encounterView.PlayButtonSwitchDeck.onClick.AddListener(() => StartCoroutine(deckAssign(fightingNode, gameEvent)));
            // Re-enables play buttons that an earlier OnPlay may have left disabled.
            ActivateButton(true);
        }

        /// <summary>
        /// The heal button: a potion heals the fight's planeswalker, as the planeswalker screen's heal does.
        /// </summary>
        private void Heal(Planeswalker planeswalker)
        {
            if (planeswalker != null && planeswalker.PredictedCurrentHp < planeswalker.MaxHp)
            {
                // The planeswalker is handed over through the dispatcher's Parameter, which is set
                // before the event is triggered.
                MainMenuEventDispatcher.Parameter = planeswalker;
                MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.RegeneratePlaneswalker);
            }
        }

        private void OnPlay()
        {
            // Buttons stay disabled after the prompt is raised until ActivateButton(true) or
            // another ShowEncounter call re-enables them.
            ActivateButton(false);
            Planeswalker planeswalker = _encounter.SelectedPlaneswalker;
            // With DoNotConsiderPlaneswalker the health test is skipped entirely. Example: MaxHp
            // 21 gives (int)10.5 = 10, so hp 9 prompts and hp 10 starts the game. This threshold
            // differs slightly from the integer halving used to pick the Mid button.
            if (!_encounter.DoNotConsiderPlaneswalker && !_shownLowHealthPrompt && planeswalker.PredictedCurrentHp < (int)(0.5f * planeswalker.MaxHp))
            {
                _shownLowHealthPrompt = true;
                MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.LowHealthPromptEvent);
            }
            else
            {
                StartEventGame();
            }
        }

        public void StartEventGame()
        {
            // StartGame is triggered only after the encounter has been stored in the application
            // context.
            ApplicationContextProxy.Encounter = _encounter;
            MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.StartGame);
        }

        /// <summary>
        /// Covers only the three play-capable buttons; the no-health, heal and switch-deck buttons
        /// keep their state.
        /// </summary>
        public void ActivateButton(bool active)
        {
            _encounterView.PlayButtonFull.interactable = active;
            _encounterView.PlayButtonMid.interactable = active;
            _encounterView.PlayButtonLow.interactable = active;
        }
    }
}
