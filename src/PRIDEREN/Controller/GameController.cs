/*
 * Runs a two-sided battle from setup to game over, in which players swap board gems and cast
 * cards. Initialize prepares the board, the encounter's special rules, the input listeners, the
 * art, the starting hands and the versus screen, then starts the first turn. Input callbacks such
 * as OnSwapGems and OnCastCard check locks, turn ownership and resources, then hand a coroutine to
 * RunTask, which lets only one run at a time through _currentTask. A swap flows DoMatchPhase →
 * DoProcessMatches (cascade loop with match, support and activated-ability processing plus
 * triggered abilities) → DoCombatPhase → DoEndTurn → DoBeginTurn, so each new turn begins inside
 * the previous turn's coroutine chain. Shared state is the _playerControllers array indexed by
 * GameConstants, Game.Player for whose turn it is, the casting lock, and the enrage, supercharge
 * and legendary turn counters, while quitting, abandoning and game over report to backend services
 * and analytics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Service;
using PRIDEREN.Abilities;
using PRIDEREN.Actions;
using PRIDEREN.Mission;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.View;
using PRIDEREN.Context;
using PRIDEREN.Utilities;
using PRIDEREN.LoopPrevention;
using PRIDEREN.Effects;
using PRIDEREN.Selectors;

namespace PRIDEREN.Controller {
    /// <summary>
    /// Singleton reached through Instance, which this class also uses itself in
    /// DoExecuteActivatedAbilities, DoProcessCountdownAbilities and DoEndTurn. Subclasses can
    /// override Initialize, DoMatchPhase, DoCombatPhase, DoBeginTurn, DoEndTurn and DoGameOver to
    /// reshape the turn flow. Almost every sub-step is wrapped with CoreTask.Wrap and is only
    /// started and waited on when Prime returns true, so a step whose Prime returns false is
    /// skipped without waiting.
    /// </summary>
    public class GameController : CoreMonoBehaviour {
        /// <summary>
        /// Filled lazily by the BoardController property from the board's static Instance; code
        /// here reads the property, not this field, except through that getter.
        /// </summary>
        private BoardController _boardController;

        /// <summary>
        /// Assigned by SetPlayerControllers; array order defines indices, and most methods index it
        /// with GameConstants.PLAYER_INDEX and OPPONENT_INDEX without checking its length, so both
        /// entries must exist before Initialize runs.
        /// </summary>
        protected PlayerController[] _playerControllers;

        /// <summary>
        /// Must be assigned before Initialize, which calls ScaleCanvas, OnOrientationChange and
        /// LockInput on it without a null check.
        /// </summary>
        protected CameraController _cameraController;

        private StatsController _statsController;

        private TutorialController _tutorialController;

        private SettingsController _settingsController;

        private VSScreenController _vsScreenController;

        private UGUIEnrageView _enrageModeView;

        private UGUIEnrageView _superchargeModeView;

        private UGUIEnrageView _legendaryModeView;

        /// <summary>
        /// The coroutine RunTask is currently running; while it is non-null every further RunTask
        /// request is rejected.
        /// </summary>
        private IEnumerator _currentTask;

        /// <summary>
        /// Read by OnCastCard only; LockCasting and UnlockCasting change it and refresh every
        /// player's view so the UI matches.
        /// </summary>
        private bool _castingLocked;

        private bool _resolvingSpells;

        private int _castStackCount;

        /// <summary>
        /// Human turns left before enrage starts: -1 means inactive, 0 means it activates at the
        /// start of the next human turn, positive values count down. Set by InitSpecialRules and
        /// decremented only in DoBeginTurn on the human player's turn.
        /// </summary>
        private int _turnsToEnrage;

        /// <summary>
        /// Same countdown scheme as _turnsToEnrage (-1 inactive, 0 activates now), driven by the
        /// Supercharge special rule.
        /// </summary>
        private int _turnsToSupercharge;

        /// <summary>
        /// Used instead of the other two counters when an encounter has both an Enrage and a
        /// Supercharge rule; then it starts at the smaller of the two counts and the other two
        /// counters are -1.
        /// </summary>
        private int _turnsToLegendary;

        /// <summary>
        /// Cached result of the tag lookup in SetParticleVisibility; stays null until the first
        /// call.
        /// </summary>
        private GameObject _particleCamera;

        /// <summary>
        /// Unscaled time at which the current turn started; 0 until StartCountTurn first runs,
        /// which makes both StopCountTurn overloads report nothing.
        /// </summary>
        private float _startTurnTime;

        /// <summary>
        /// Seconds measured for the last finished turn, truncated to int when sent to
        /// MixpanelManager.
        /// </summary>
        private float _turnDuration;

        /// <summary>
        /// Cards prebuilt by InitSpecialRules for SpawnCard rules, keyed by card id. Each id maps
        /// to one Card instance that is reused, with its Owner reassigned, every time a rule with
        /// that id fires in DoEvaluateSpecialRule.
        /// </summary>
        private Dictionary<string, Card> m_lCachedCards = new Dictionary<string, Card> ();

        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null outside this component's lifetime.
        /// </summary>
        public static GameController Instance;

        /* PROPERTIES */
        public GameMenuEventDispatcher GameMenuEventDispatcher {
            get;
            set;
        }
        public UGUIGameControlView ControlView {
            get;
            set;
        }
        public Game Game {
            get;
            set;
        }
        /// <summary>
        /// Must be set before Initialize for the input listeners to be registered; when null,
        /// Initialize and OnDestroy skip listener setup and teardown and no input callback reaches
        /// this class.
        /// </summary>
        public IGameEventDispatcher Dispatcher {
            get;
            set;
        }
        /// <summary>
        /// Created in Awake from the game configuration database; it is reset, started and stopped
        /// throughout the turn flow under the countdown names "LoopPreventionLock" and "Match
        /// Phase".
        /// </summary>
        public LoopPreventionSystem LoopPreventionSystem {
            get;
            set;
        }
        /// <summary>
        /// Lazily cached. If the board's Instance is still null, each read tries again, so callers
        /// early in startup can get null.
        /// </summary>
        public BoardController BoardController {
            get {
                if (null == _boardController) {
                    // The namespace-qualified name is needed because inside this class
                    // BoardController alone refers to this property, not to the type.
                    _boardController = Controller.BoardController.Instance;
                }

                return _boardController;
            }
        }
        public CameraController CameraController {
            get {
                return _cameraController;
            }
            set {
                _cameraController = value;
            }
        }
        /// <summary>
        /// FindObjectOfType runs on every read until a StatsController is found; after that the
        /// cached reference is returned.
        /// </summary>
        public StatsController StatsController {
            get {
                if (null == _statsController) {
                    _statsController = FindObjectOfType<StatsController>();
                }
                return _statsController;
            }
        }
        public TutorialController TutorialController {
            get {
                if (null == _tutorialController) {
                    // Qualified for the same reason as in BoardController: the bare name would
                    // resolve to this property.
                    _tutorialController = Controller.TutorialController.Instance;
                }

                return _tutorialController;
            }
        }
        /// <summary>
        /// DoProcessMatches, DoBeginTurn and Initialize call into this without null checks, so a
        /// StatsController and SettingsController must exist in the scene.
        /// </summary>
        public SettingsController SettingsController {
            get {
                if (null == _settingsController) {
                    _settingsController = FindObjectOfType<SettingsController>();
                }

                return _settingsController;
            }
        }
        /// <summary>
        /// When left null, DoShowVSScreen does nothing, so both the opening and the end-of-game
        /// versus screens are skipped.
        /// </summary>
        public VSScreenController VSScreenController {
            get {
                return _vsScreenController;
            }
            set {
                _vsScreenController = value;
            }
        }
        /// <summary>
        /// Must be assigned before Initialize, since RefreshEnrageView dereferences it even when
        /// enrage is inactive (to hide it).
        /// </summary>
        public UGUIEnrageView EnrageModeView {
            get {
                return _enrageModeView;
            }
            set {
                _enrageModeView = value;
            }
        }
        public UGUIEnrageView SuperchargeModeView {
            get {
                return _superchargeModeView;
            }
            set {
                _superchargeModeView = value;
            }
        }
        public UGUIEnrageView LegendaryModeView {
            get {
                return _legendaryModeView;
            }
            set {
                _legendaryModeView = value;
            }
        }
        /// <summary>
        /// Exposes the raw counter, so outside readers see -1 for inactive and values that drop
        /// after each human turn.
        /// </summary>
        public int TurnsToEnrage {
            get {
                return _turnsToEnrage;
            }
        }
        public int TurnsToSupercharge {
            get {
                return _turnsToSupercharge;
            }
        }
        public int TurnsToLegendary {
            get {
                return _turnsToLegendary;
            }
        }
        /* METHODS */
        private void Awake() {
            // Both runners are constructed and the instances discarded; anything they do happens
            // in their constructors.
            new ActionRunner();
            new AbilityRunner();
            // Instance is published before the loop-prevention system is built, so code reached
            // through Instance during construction already finds this controller.
            GameController.Instance = this;

            IGameConfigurationDatabase pGameConfigurationDatabase = ApplicationContextProxy.ApplicationContext.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            LoopPreventionSystem = new LoopPreventionSystem (pGameConfigurationDatabase);
        }

        /// <summary>
        /// Removes exactly the five listeners Initialize added; it relies on Dispatcher still being
        /// the same object that received them.
        /// </summary>
        private void OnDestroy() {
            Instance = null;

            if (Dispatcher != null) {
                Dispatcher.OnQuitGame.RemoveListener(OnQuitGame);
                Dispatcher.OnSwapGems.RemoveListener(OnSwapGems);
                Dispatcher.OnCastCard.RemoveListener(OnCastCard);
                Dispatcher.OnSwapCardSlots.RemoveListener(OnSwapCardSlots);
                Dispatcher.OnCastPlaneswalkerAbility.RemoveListener(OnCastPlaneswalkerAbility);
            }
        }

        /// <summary>
        /// Setup order matters: the board is initialised first, InitSpecialRules sets the turn
        /// counters that the two Refresh calls then display, and settings stay disabled until the
        /// first turn has begun. Both hands are drawn before the art waits finish, so the splash
        /// screen covers card loading.
        /// </summary>
        public virtual IEnumerator Initialize() {
            BoardController.Instance.Initialize();
            InitSpecialRules();
            RefreshSuperchargeView();
            RefreshEnrageView();

            SettingsController.enabled = false;
            // The orientation flag passed is true for landscape screens (width greater than
            // height).
            _cameraController.ScaleCanvas();
            _cameraController.OnOrientationChange(Screen.width > Screen.height);
            _cameraController.LockInput();
            if (Dispatcher != null) {
                Dispatcher.OnQuitGame.AddListener(OnQuitGame);
                Dispatcher.OnSwapGems.AddListener(OnSwapGems);
                Dispatcher.OnCastCard.AddListener(OnCastCard);
                Dispatcher.OnSwapCardSlots.AddListener(OnSwapCardSlots);
                Dispatcher.OnCastPlaneswalkerAbility.AddListener(OnCastPlaneswalkerAbility);
            }

            // Requires both the human and opponent entries of _playerControllers to exist.
            CombatLog.Instance.LogStartGame(_playerControllers[GameConstants.PLAYER_INDEX].Player, _playerControllers[GameConstants.OPPONENT_INDEX].Player);

            //Pre-load art
            Stack<ArtManager.Texture2DRequest> pRequestsStack = new Stack<ArtManager.Texture2DRequest> ();
            ArtManager.Texture2DRequest pBGRequest = new ArtManager.Texture2DRequest (ApplicationContextProxy.Encounter.Environment.Background, Constants.kBackgroundSubPath + ApplicationContextProxy.Encounter.Environment.Background);
            // Queues two art requests per player, the game-scene art and the planeswalker art id,
            // both under the planeswalker's series path; with two players the stack holds four
            // requests.
            for (int i = 0; i < _playerControllers.Length; i++) {

                Planeswalker pPlaneswalker = _playerControllers[i].Player.Planeswalker;
                pRequestsStack.Push (new ArtManager.Texture2DRequest (pPlaneswalker.ArtGameScene, ArtManager.GetPlaneswalkerArtPath (pPlaneswalker.Data.Series, pPlaneswalker.ArtGameScene)));
                pRequestsStack.Push (new ArtManager.Texture2DRequest (pPlaneswalker.Art.ArtId, ArtManager.GetPlaneswalkerArtPath (pPlaneswalker.Data.Series, pPlaneswalker.Art.ArtId)));
            }

            // Players are handled one after another: deck art is loaded, the starting hand draw is
            // waited on, then the player's first turn state is initialised before moving on.
            for (int i = 0; i < _playerControllers.Length; i++) {
                GameContext.LoadDeckArt (_playerControllers[i].Player.PlayerDefinition.Deck);
                Lorrorio.Core.CoreTask pTask = Lorrorio.Core.CoreTask.Wrap (_playerControllers[i].CardController.DoDrawStartingHand ());
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                }
                _playerControllers[i].InitFirstTurn ();
            }

            MixpanelManager.Instance.TrackStartGame (ApplicationContextProxy.Encounter, _playerControllers[GameConstants.PLAYER_INDEX].Player.Planeswalker, _playerControllers[GameConstants.PLAYER_INDEX].Player.BaseDeck, _playerControllers[GameConstants.OPPONENT_INDEX].Player.Planeswalker, _playerControllers[GameConstants.OPPONENT_INDEX].Player.BaseDeck);
            // Tutorial start is tracked only for tutorial encounters that name a tracker.
            if (ApplicationContextProxy.Encounter.IsTutorial == true && !string.IsNullOrEmpty (ApplicationContextProxy.Encounter.MixpanelTracker)) {
                MixpanelManager.Instance.TrackTutorialStart (ApplicationContextProxy.Encounter.MixpanelTracker);
            }

            //Wait for load
            yield return null;
            // Only the request on top of the stack is checked, and at most one is popped per
            // frame, so four finished requests still take at least four frames; a request that
            // never completes keeps this loop running.
            while (pRequestsStack.Count > 0) {
                if (pRequestsStack.Peek ().IsDone) {
                    pRequestsStack.Pop ();
                }

                yield return null;
            }

            // Pre-load done, remove splashscreen.
            LoadingSceneController loadingView = FindObjectOfType<LoadingSceneController> ();

            // The loading scene's object is destroyed only after every queued art request has
            // finished.
            if (loadingView != null) {
                Destroy (loadingView.gameObject);
            }

            //Show who battles
            yield return StartCoroutine (DoShowVSScreen (false, false));

            // Special starting rule
            var pStartingLoyaltyRule = ApplicationContextProxy.Encounter.GetSpecialRuleByType (EncounterSpecialRulesType.StartingLoyalty);
            // The human's loyalty pool receives the rule's Count while the opponent's receives its
            // OpponentCount; each side is applied only when the matching flag is set.
            if (pStartingLoyaltyRule != null) {
                if (pStartingLoyaltyRule.Player == true) {
                    _playerControllers[GameConstants.PLAYER_INDEX].PlaneswalkerAbilityController.PlaneswalkerAbilityPool.AddMana (pStartingLoyaltyRule.Count);
                    _playerControllers[GameConstants.PLAYER_INDEX].PlaneswalkerAbilityController.UpdateView (true);
                }
                if (pStartingLoyaltyRule.Opponent == true) {
                    _playerControllers[GameConstants.OPPONENT_INDEX].PlaneswalkerAbilityController.PlaneswalkerAbilityPool.AddMana (pStartingLoyaltyRule.OpponentCount);
                    _playerControllers[GameConstants.OPPONENT_INDEX].PlaneswalkerAbilityController.UpdateView (true);
                }
            }

            // The tutorial's encounter-begin event runs after the versus screen and loyalty setup
            // but before OnEncounterStart special rules.
            CoreTask pTask2 = CoreTask.Wrap (TutorialController.OnEncounterBeginTutorialEvent ());
            if (pTask2.Prime ()) {
                yield return StartCoroutine (pTask2);
            }

            // OnEncounterStart rules, such as SpawnCard ones, are resolved before the first turn
            // begins.
            yield return DoEvaluateSpecialRule (EncounterTutorialEventType.OnEncounterStart);
            PlayerController playerController = GetCurrentPlayerController ();

            // When Game.Player matches no controller, the first turn is never started, but
            // settings are still re-enabled below.
            if (null != playerController) {

                Lorrorio.Core.CoreTask pTask3 = Lorrorio.Core.CoreTask.Wrap (DoBeginTurn (GetCurrentPlayerController ()));
                if (pTask3.Prime ()) {
                    yield return StartCoroutine (pTask3);
                }
            } else {
                Debug.LogError ("[GameController] Failed to start turn, current player could not be found");
            }

            SettingsController.enabled = true;

        }

        /// <summary>
        /// Serialises gameplay coroutines: while one is recorded in _currentTask, a second request
        /// only logs a warning and its coroutine is dropped, not queued. Callers start RunTask
        /// through StartCoroutine, so they get no signal of the rejection. Because DoMatchPhase
        /// runs combat and the next DoBeginTurn inside itself, a task started by a swap stays
        /// current until the following turn has begun.
        /// </summary>
        protected IEnumerator RunTask(IEnumerator coroutine) {
            if (_currentTask != null) {
                Debug.LogWarning ("[GameController] Unable to run task; another task is already running.");
                yield break;
            }
            _currentTask = coroutine;
            Lorrorio.Core.CoreTask pTask = Lorrorio.Core.CoreTask.Wrap (coroutine);
            if (pTask.Prime ()) {
                yield return StartCoroutine (pTask);
            }
            // Cleared once the wrapped coroutine finishes, and also straight away when Prime
            // returns false.
            _currentTask = null;
        }

        /// <summary>
        /// Game must already be set, since each controller's Player is added to it in array order.
        /// </summary>
        public void SetPlayerControllers(PlayerController[] players) {
            _playerControllers = players;
            for (int i = 0; i < _playerControllers.Length; i++) {
                // Every controller starts locked; DoBeginTurn unlocks the current player only at
                // the end of its turn setup.
                players[i].Lock ();
                Game.AddPlayer (_playerControllers[i].Player);
            }
        }

        /// <summary>
        /// Returns a copy, so callers can change the list without touching the controller array.
        /// </summary>
        public List<PlayerController> GetPlayerControllers() {
            return new List<PlayerController> (_playerControllers);
        }

        /// <summary>
        /// The tag lookup is retried on every call while the field is null; if no object carries
        /// the tag, the SetActive call fails.
        /// </summary>
        public void SetParticleVisibility(bool visible) {
            if (_particleCamera == null) {
                _particleCamera = GameObject.FindGameObjectWithTag ("ParticleCamera");
            }

            _particleCamera.gameObject.SetActive (visible);
        }

        /// <summary>
        /// Linear search by Player.Id using ordinal string comparison; returns null for an unknown
        /// id, and several input handlers use the result without checking it.
        /// </summary>
        public PlayerController GetPlayerController(string id) {
            if (_playerControllers == null) {
                Debug.LogError ("[GameController] Could not find player, _players are null");
                return null;
            }
            for (int i = 0; i < _playerControllers.Length; i++) {
                if (string.Equals (_playerControllers[i].Player.Id, id)) {
                    return _playerControllers[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The current player is whoever Game.Player names; that value changes when DoEndTurn calls
        /// Game.NextTurn.
        /// </summary>
        public PlayerController GetCurrentPlayerController() {
            if (_playerControllers == null) {
                Debug.LogError ("[GameController] Could not find current player, _players are null");
                return null;
            }
            return GetPlayerController (Game.Player);
        }

        /// <summary>
        /// Relies on a current controller being found; Player is read from it directly.
        /// </summary>
        public PlayerController GetNextPlayerController() {

            return GetNextPlayerController (GetCurrentPlayerController ().Player.Id);
        }

        /// <summary>
        /// Finds the entry after the given id and wraps to the first. With controllers A and B:
        /// current A stops at index 0, i becomes 1, B is returned; current B gives i = 2, which
        /// wraps to 0 and returns A. An unknown id leaves i equal to the length, which also wraps
        /// and returns the first controller.
        /// </summary>
        public PlayerController GetNextPlayerController(string current) {
            if (_playerControllers == null) {
                Debug.LogError ("[GameController] Could not find target player, _players are null");
                return null;
            }

            int i = 0;
            for (; i < _playerControllers.Length; i++) {
                if (string.Equals (_playerControllers[i].Player.Id, current)) {
                    i++;
                    break;
                }
            }
            if (i >= _playerControllers.Length) {
                i = 0;
            }
            return _playerControllers[i];
        }

        /// <summary>
        /// The target is the controller after the one whose turn it is, which in a two-player game
        /// is the opponent; DoCombatPhase attacks it.
        /// </summary>
        public PlayerController GetTargetPlayerController() {
            return GetNextPlayerController (Game.Player);
        }

        public List<Player> GetPlayers() {
            List<Player> players = new List<Player> ();
            for (int i = 0; i < _playerControllers.Length; i++) {
                players.Add (_playerControllers[i].Player);
            }

            return players;
        }

        /// <summary>
        /// False when no current controller exists, so input checks treat that case as not the
        /// human's turn.
        /// </summary>
        public bool IsPlayerTurn() {
            PlayerController pCurrentPlayer = GetCurrentPlayerController ();
            if (pCurrentPlayer != null) {
                return pCurrentPlayer.IsHumanPlayer ();
            }
            return false;
        }

        /// <summary>
        /// Matches by reference, not by id; -1 means the player belongs to no controller.
        /// </summary>
        public int GetIndexForPlayer(Player player) {
            for (int i = 0; i < _playerControllers.Length; i++) {
                if (_playerControllers[i].Player == player) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Results are grouped by controller in array order, the human's creatures first when
        /// PLAYER_INDEX comes first.
        /// </summary>
        public List<Creature> GetCreatures() {
            List<Creature> creatures = new List<Creature> ();
            for (int i = 0; i < _playerControllers.Length; i++) {
                creatures.AddRange (_playerControllers[i].BattlefieldController.GetCreatures ());
            }

            return creatures;
        }

        public List<Support> GetSupports() {
            List<Support> supports = new List<Support> ();
            for (int i = 0; i < _playerControllers.Length; i++) {
                supports.AddRange (_playerControllers[i].BattlefieldController.GetSupports ());
            }

            return supports;

        }

        /// <summary>
        /// Collects ActivatedAbility components from creature, support and graveyard cards that are
        /// not disabled, then appends the battlefield's spell activated abilities without any
        /// disabled check. The list is rebuilt on every call, so removing entries from it does not
        /// touch the battlefield.
        /// </summary>
        public List<ActivatedAbility> GetActivatedAbilities(PlayerController playerController) {
            List<Card> cards = new List<Card> ();
            cards.AddRange (playerController.BattlefieldController.Battlefield.Creatures.GetCards ());
            cards.AddRange (playerController.BattlefieldController.Battlefield.Supports.GetCards ());
            cards.AddRange (playerController.Player.Graveyard.GetCards ());

            List<ActivatedAbility> abilities = new List<ActivatedAbility> ();
            for (int i = 0; i < cards.Count; i++) {
                if (!cards[i].IsDisabled) {
                    ActivatedAbility[] cardAbilities = cards[i].GetComponents<ActivatedAbility> ();
                    for (int j = 0; j < cardAbilities.Length; j++) {
                        abilities.Add (cardAbilities[j]);
                    }
                }
            }

            abilities.AddRange (playerController.BattlefieldController.Battlefield.SpellActivatedAbilities);

            return abilities;
        }

        /// <summary>
        /// Guarded only by array length, so an empty array gives null rather than an index error.
        /// </summary>
        public PlayerController GetHumanPlayer() {
            return _playerControllers.Length > 0 ? _playerControllers[GameConstants.PLAYER_INDEX] : null;
        }

        public PlayerController GetAIPlayer() {
            return _playerControllers.Length > 1 ? _playerControllers[GameConstants.OPPONENT_INDEX] : null;
        }

        public bool IsCastingLocked() {
            return _castingLocked;
        }

        /// <summary>
        /// Only OnCastCard honours this flag; swaps and planeswalker abilities are not blocked by
        /// it.
        /// </summary>
        public void LockCasting() {
            _castingLocked = true;
            for (int i = 0; i < _playerControllers.Length; i++) {
                _playerControllers[i].UpdateView ();
            }
        }

        public void UnlockCasting() {
            _castingLocked = false;
            for (int i = 0; i < _playerControllers.Length; i++) {
                _playerControllers[i].UpdateView ();
            }
        }

        /// <summary>
        /// Three display states: -1 hides the view, 0 shows the activated banner and side
        /// indicators, and a positive count shows progress as elapsed/total. With a rule Count of 3
        /// and _turnsToEnrage at 2, the counter reads "1/3".
        /// </summary>
        private void RefreshEnrageView() {
            if (_turnsToEnrage == -1) {
                _enrageModeView.gameObject.SetActive(false);
            }
            else if (_turnsToEnrage == 0) {
                _enrageModeView.gameObject.SetActive(true);
                _enrageModeView.EnrageActivated.gameObject.SetActive(true);
                _enrageModeView.EnrageTurnCounter.gameObject.SetActive(false);
                EncounterSpecialRuleData pRule = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Enrage);
                // The player indicator follows the rule's Opponent flag and the opponent indicator
                // its Player flag, the reverse of the pairing in RefreshSuperchargeView.
                _enrageModeView.PlayerIndicator.SetActive(pRule.Opponent);
                _enrageModeView.OpponentIndicator.SetActive(pRule.Player);
            }
            else {
                _enrageModeView.gameObject.SetActive(true);
                _enrageModeView.EnrageActivated.gameObject.SetActive(false);
                _enrageModeView.EnrageTurnCounter.gameObject.SetActive(true);

                // The rule is present here because InitSpecialRules only sets a non-negative
                // counter from an existing Enrage rule.
                int iMax = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Enrage).Count;
                _enrageModeView.EnrageTurnCounter.SetText("{0}/{1}", iMax - _turnsToEnrage, iMax);
            }
        }


        /// <summary>
        /// Same three-state display as RefreshEnrageView, driven by the Supercharge rule and
        /// _turnsToSupercharge, with indicators matching the rule's Player and Opponent flags
        /// directly.
        /// </summary>
        private void RefreshSuperchargeView() {
            if (_turnsToSupercharge == -1) {
                _superchargeModeView.gameObject.SetActive(false);
            }
            else if (_turnsToSupercharge == 0) {
                _superchargeModeView.gameObject.SetActive(true);
                _superchargeModeView.EnrageActivated.gameObject.SetActive(true);
                _superchargeModeView.EnrageTurnCounter.gameObject.SetActive(false);
                EncounterSpecialRuleData pRule = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Supercharge);
                _superchargeModeView.PlayerIndicator.SetActive(pRule.Player);
                _superchargeModeView.OpponentIndicator.SetActive(pRule.Opponent);
            }
            else {
                _superchargeModeView.gameObject.SetActive(true);
                _superchargeModeView.EnrageActivated.gameObject.SetActive(false);
                _superchargeModeView.EnrageTurnCounter.gameObject.SetActive(true);

                int iMax = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Supercharge).Count;
                _superchargeModeView.EnrageTurnCounter.SetText("{0}/{1}", iMax - _turnsToSupercharge, iMax);
            }
        }

        /// <summary>
        /// Legendary combines both rules: before activation the indicators are hidden and the total
        /// is the smaller of the two rule counts, the same value InitSpecialRules used for
        /// _turnsToLegendary. With Enrage 4 and Supercharge 3, the first human turn shows "0/3" and
        /// the next "1/3". Unlike the other two, this view is first refreshed in DoBeginTurn, not
        /// in Initialize.
        /// </summary>
        private void RefreshLegendaryView() {
            if (_turnsToLegendary == -1) {
                _legendaryModeView.gameObject.SetActive(false);
            }
            else if (_turnsToLegendary == 0) {
                _legendaryModeView.gameObject.SetActive(true);
                _legendaryModeView.EnrageActivated.gameObject.SetActive(true);
                _legendaryModeView.EnrageTurnCounter.gameObject.SetActive(false);
                EncounterSpecialRuleData pRule = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Supercharge);
                _legendaryModeView.PlayerIndicator.SetActive(pRule.Player);
                _legendaryModeView.OpponentIndicator.SetActive(pRule.Opponent);
            }
            else {
                _legendaryModeView.gameObject.SetActive(true);
                _legendaryModeView.EnrageActivated.gameObject.SetActive(false);
                _legendaryModeView.EnrageTurnCounter.gameObject.SetActive(true);
                _legendaryModeView.PlayerIndicator.SetActive(false);
                _legendaryModeView.OpponentIndicator.SetActive(false);

                // Both rules exist whenever _turnsToLegendary is non-negative, so both lookups
                // return data here.
                int iMax = Mathf.Min(ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Enrage).Count, ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Supercharge).Count);
                _legendaryModeView.EnrageTurnCounter.SetText("{0}/{1}", iMax - _turnsToLegendary, iMax);
            }
        }

        /* LISTENERS */
        public virtual void OnSwapGems(Vector2 a, Vector2 b, bool isAi) {
            // Checks run cheapest first: board lock, swap bounds, player lock, remaining swaps,
            // then tutorial input blocking; each failure returns without starting any coroutine.
            if (BoardController.Locked) {
                Debug.LogWarning ("[GameController] Unable to perform swap. Board is locked.");
                return;
            }
            if (!BoardController.ValidateSwap (a, b)) {
                Debug.LogWarning ("[GameController] Unable to perform swap. Position out of range.");
                return;
            }
            // The swap is always attributed to the current player, not to whoever produced the
            // input.
            PlayerController playerController = GetCurrentPlayerController ();
            if (playerController.Locked) {
                Debug.LogWarning ("[GameController] Unable to perform swap. Player is locked.");
                return;
            }
            if (playerController.Player.SwapsRemaining <= 0) {
                Debug.LogWarning ("[GameController] Unable to perform swap. No swaps remaining.");
                return;
            }
            // While a tutorial popup that blocks board input is showing, a human swap is dropped
            // silently with no warning.
            if (playerController.IsHumanPlayer () && ApplicationContextProxy.Encounter != null &&
                ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.ShowingPopup () &&
                ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs.Contains (EncounterTutorialBlockInputData.Board)) {
                return;
            }
            // An AI-suggested swap arriving on the human's turn is shown only as a hint and
            // bypasses RunTask, so it can run while another task is active.
            if (isAi && playerController.IsHumanPlayer ()) {
                StartCoroutine (DoShowHint (playerController, a, b));
            } else {
                StartCoroutine (RunTask (DoMatchPhase (playerController, a, b)));
            }
        }

        /// <summary>
        /// Check order: casting lock, card in hand, castability, support cap, player lock, then
        /// turn ownership. Passing every check queues the cast through RunTask, which can still
        /// reject it if a task is running.
        /// </summary>
        public void OnCastCard(string playerId, string cardId) {
            if (_castingLocked) {
                Debug.LogWarning ("[GameController] Unable to cast card. Casting is locked.");
                return;
            }
            PlayerController playerController = GetPlayerController (playerId);
            Card card = playerController.CardController.GetCardFromHand (cardId);

            if (null == card) {
                Debug.LogWarning (string.Format ("[GameController] Unable to cast card. No card with id '{0}' found in player '{1}' hand.", cardId, playerId));
                return;
            }

            if (!card.Castable.IsCastable) {
                Debug.LogWarning ("[GameController] Unable to cast card. Spell is not castable at this time.");
                return;
            }

            // A support is refused once the battlefield reports its maximum is already in play,
            // before the card is spent.
            if (card.IsSupport && playerController.BattlefieldController.HasMaxSupportsInPlay ()) {
                Debug.LogWarning ("[GameController] Unable to cast support. Maximum number of items reached.");
                return;
            }

            if (playerController.Locked) {
                Debug.LogWarning ("[GameController] Unable to cast card. Player is locked.");
                return;
            }
            if (playerId != Game.Player) {
                Debug.LogWarning (string.Format ("[GameController] Unable to cast card for player '{0}', it is not the players turn.", playerId));
                return;
            }

            StartCoroutine (RunTask (DoCastCard (playerController, cardId)));

        }

        /// <summary>
        /// Turn ownership is checked before the controller lookup; the only other check is the
        /// player lock, so no card or slot validation happens here.
        /// </summary>
        public void OnSwapCardSlots(string playerId, string cardSlotId, int index) {
            if (!string.Equals (playerId, Game.Player)) {
                Debug.LogWarning (string.Format ("[GameController] Unable to swap card slots for player '{0}', it is not the players turn.", playerId));
                return;
            }
            PlayerController playerController = GetPlayerController (playerId);
            if (playerController.Locked) {
                Debug.LogWarning ("[GameController] Unable to cast card. Player is locked.");
                return;
            }

            StartCoroutine (RunTask (DoSwapCardSlots (playerController, cardSlotId, index)));
        }

        /// <summary>
        /// When the application quits mid-game, the match is reported as lost, with the human's
        /// extra swaps, mana gain and fetched cards taken from the combat log.
        /// </summary>
        void OnApplicationQuit() {
            PlayerController pHumanPlayer = _playerControllers[GameConstants.PLAYER_INDEX];
            PlayerController pAIPlayer = _playerControllers[GameConstants.OPPONENT_INDEX];
            MixpanelManager.Instance.TrackEndGame (MixpanelManager.BattleResult.Lost, pHumanPlayer.Player.Planeswalker, pHumanPlayer.Player.BaseDeck, pAIPlayer.Player.Planeswalker, pAIPlayer.Player.BaseDeck, CombatLog.Instance.RoundsCount, null, CombatLog.Instance.CurrentGameStatByPlayer[pHumanPlayer.Player].ExtraSwap, CombatLog.Instance.CurrentGameStatByPlayer[pHumanPlayer.Player].ManaGain, ApplicationContextProxy.Encounter, CombatLog.Instance.CurrentGameStatByPlayer[pHumanPlayer.Player].FetchedCards);
        }

        /// <summary>
        /// Started directly rather than through RunTask, so quitting proceeds even while a turn
        /// task is running.
        /// </summary>
        public void OnQuitGame(bool bIsAbandon) {
            StartCoroutine (OnQuitGameCoroutine (bIsAbandon));
        }

        /// <summary>
        /// Both planeswalkers have their alternate form switched off and match bonuses cleared, and
        /// missions are reset, before anything is reported. AbandonedGame is stored before the
        /// statistics are sent, so those statistics mark the game abandoned and not won. An abandon
        /// then reports the human's lost health: MaxHp 20 and CurrentHp 13 send 7.
        /// </summary>
        private IEnumerator OnQuitGameCoroutine(bool bIsAbandon) {
            LoopPreventionSystem.ResetCountdown ();
            PlayerController pHumanPlayer = _playerControllers[GameConstants.PLAYER_INDEX];
            PlayerController pAIPlayer = _playerControllers[GameConstants.OPPONENT_INDEX];

            pHumanPlayer.Player.Planeswalker.AlternateFormActive = false;
            pAIPlayer.Player.Planeswalker.AlternateFormActive = false;
            pHumanPlayer.Player.Planeswalker.MatchBonusPool.ClearBonuses ();
            pAIPlayer.Player.Planeswalker.MatchBonusPool.ClearBonuses ();

            if (ApplicationContextProxy.Missions != null) {
                ApplicationContextProxy.Missions.ResetProgress ();
            }

            ApplicationContextProxy.AbandonedGame = bIsAbandon;

            yield return StartCoroutine (SendEncounterStatistics (pHumanPlayer, pAIPlayer));

            if (ApplicationContextProxy.AbandonedGame == true) {
                Planeswalker pPlaneswalker = pHumanPlayer.Player.Planeswalker;
                StartCoroutine (DoAbandonGame (pPlaneswalker.MaxHp - pPlaneswalker.CurrentHp));
            } else {
                GameMenuEventDispatcher.TriggerEvent (GameMenuEvents.StoryMode);
            }
        }

        /// <summary>
        /// Sends statistics only for encounters that belong to an event whose data asks for them,
        /// and only when a combat log exists. Every value is copied into a local first, so the
        /// queued request uses the values as they were at this point. The coroutine waits until the
        /// request completes, whether it succeeded or not.
        /// </summary>
        private IEnumerator SendEncounterStatistics(PlayerController pPlayer, PlayerController pOpponent) {
            Encounter pEncounter = ApplicationContextProxy.Encounter;
            if (pEncounter != null && pEncounter.Data != null && pEncounter.IsPartOfAnEvent == true && CombatLog.Instance != null) {
                GameEvent pGameEvent = pEncounter.GameEvent;
                if (pGameEvent != null && pGameEvent.Data != null && pGameEvent.Data.SendEncounterStatistics == true) {
                    //Here, we have to send the encounter stats
                    string sEventId = pGameEvent.Id;
                    string sPlayerId = ApplicationContextProxy.UserProfile.ProfileId;
                    string sOpponentId = null;
                    // The opponent id stays null when the encounter has no match leaderboard
                    // entry.
                    if (pEncounter.Match != null && pEncounter.Match.LeaderboardEntry != null) {
                        sOpponentId = pEncounter.Match.LeaderboardEntry.AccountId.ToString ();
                    }
                    // An abandoned game never counts as a win, whatever IsVictorious says.
                    bool bIsWinner = !ApplicationContextProxy.AbandonedGame && ApplicationContextProxy.IsVictorious;
                    int iPlayerTeam = pGameEvent.GetTeam ();
                    List<string> lPlayerCardIds = new List<string> ();

                    Deck pPlayerDeck = pEncounter.SelectedDeck;
                    if (pPlayerDeck != null && pPlayerDeck.Cards != null) {
                        lPlayerCardIds.AddRange (pPlayerDeck.Cards);
                    }

                    List<string> lOpponentCardIds = new List<string> ();
                    Deck pOpponentDeck = pEncounter.OpponentDeck;
                    if (pOpponentDeck != null && pOpponentDeck.Cards != null) {
                        lOpponentCardIds.AddRange (pOpponentDeck.Cards);
                    }

                    int iNumRounds = CombatLog.Instance.RoundsCount;
                    bool bAbandoned = ApplicationContextProxy.AbandonedGame;
                    Planeswalker pPlayerPlaneswalker = pEncounter.SelectedPlaneswalker;
                    string sPlayerPlaneswalkerStaticId = pPlayerPlaneswalker.StaticId;
                    int iPlayerPlaneswalkerLevel = pPlayerPlaneswalker.Level;
                    Planeswalker pOpponentPlaneswalker = pEncounter.OpponentPlaneswalker;
                    string sOpponentPlaneswalkerStaticId = pOpponentPlaneswalker.StaticId;
                    int iOpponentPlaneswalkerLevel = pOpponentPlaneswalker.Level;

                    int iPlayerTier = pGameEvent.GetTierIndex ();

                    // Both players must have an entry in the combat log's per-player stats, or
                    // this lookup throws.
                    GameStats pPlayerGamestats = CombatLog.Instance.CurrentGameStatByPlayer[pPlayer.Player];
                    GameStats pOpponentGamestats = CombatLog.Instance.CurrentGameStatByPlayer[pOpponent.Player];

                    bool bIsEventFinished = pGameEvent.IsFinished ();

                    IServiceRequestFactory pFactory = ServiceRequestFactory.CreateFactory(() => GameService.SendEncounterStatistics(sEventId, sPlayerId, sOpponentId, bIsWinner, iPlayerTeam, lPlayerCardIds, lOpponentCardIds, iNumRounds, bAbandoned, sPlayerPlaneswalkerStaticId, sOpponentPlaneswalkerStaticId, iPlayerPlaneswalkerLevel, iOpponentPlaneswalkerLevel, iPlayerTier, pPlayerGamestats, pOpponentGamestats, bIsEventFinished));
                    int iRequestId = ApplicationContextProxy.BackendServiceRequestRepo.QueueBackendServiceRequest (Lorrorio.Localization.Localization.GetString("General_Loading"), pFactory, new BackendServiceRequestSettings(true, false){AllowCancelOnError = true, ShowWaitingPopup = true});
                    while (!ApplicationContextProxy.BackendServiceRequestRepo.IsBackendServiceRequestCompleted (iRequestId)) {
                        yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// Event encounters other than quick battles go to the event service, with PVE_PVP events
        /// reporting 0 damage; every other encounter goes through the story abandon call with the
        /// full damage. Both outcomes set abandonSuccess, so the loop body runs once, and both
        /// return to the story menu; only success also tracks an abandoned result.
        /// </summary>
        private IEnumerator DoAbandonGame(int damagesTaken) {
            bool abandonSuccess = false;
            while (abandonSuccess == false) {
                IServiceRequestFactory pFactory;
                if (ApplicationContextProxy.Encounter.IsPartOfAnEvent == true && !ApplicationContextProxy.Encounter.GameEvent.IsQuickBattle ()) {
                    bool bIsPvePvp = ApplicationContextProxy.Encounter.GameEvent.EventType == GameEventType.PVE_PVP;
                    int iDamagesTaken = bIsPvePvp ? 0 : damagesTaken;
                    pFactory = ServiceRequestFactory.CreateFactory(() => EventService.AbandonEventEncounter(iDamagesTaken));
                } else {
                    pFactory = ServiceRequestFactory.CreateFactory(() => GameService.AbandonStoryEncounter(damagesTaken));
                }

                var requestId = ApplicationContextProxy.BackendServiceRequestRepo.QueueBackendServiceRequest(
                    Localization.GetString ("Service_Game_AbandonEncounter"),
                    pFactory,
                    new BackendServiceRequestSettings(true, false){AllowCancelOnError = false, ShowWaitingPopup = true});
                // Polled once per frame until the backend repository reports the request finished.
                while (!ApplicationContextProxy.BackendServiceRequestRepo.IsBackendServiceRequestCompleted(requestId)) {

                    yield return null;
                }

                if (ApplicationContextProxy.BackendServiceRequestRepo.IsBackendServiceRequestSuccessful (requestId)) {
                    abandonSuccess = true;
                    GameMenuEventDispatcher.TriggerEvent (GameMenuEvents.StoryMode);

                    PlayerController pHumanPlayer = _playerControllers[GameConstants.PLAYER_INDEX];
                    PlayerController pAIPlayer = _playerControllers[GameConstants.OPPONENT_INDEX];
                    MixpanelManager.Instance.TrackEndGame (MixpanelManager.BattleResult.Abandoned, pHumanPlayer.Player.Planeswalker, pHumanPlayer.Player.BaseDeck, pAIPlayer.Player.Planeswalker, pAIPlayer.Player.BaseDeck, CombatLog.Instance.RoundsCount, null, CombatLog.Instance.CurrentGameStatByPlayer[pHumanPlayer.Player].ExtraSwap, CombatLog.Instance.CurrentGameStatByPlayer[pHumanPlayer.Player].ManaGain, ApplicationContextProxy.Encounter, CombatLog.Instance.CurrentGameStatByPlayer[pHumanPlayer.Player].FetchedCards);
                }
                else {
                    Debug.LogError ("Abandon failed.");
                    abandonSuccess = true;
                    GameMenuEventDispatcher.TriggerEvent (GameMenuEvents.StoryMode);
                }

                yield return null;
            }
        }

        /// <summary>
        /// Checks player lock, turn ownership and board lock; unlike OnCastCard it does not consult
        /// the casting lock.
        /// </summary>
        public void OnCastPlaneswalkerAbility(string playerId, int index) {
            PlayerController playerController = GetPlayerController (playerId);
            if (playerController.Locked) {
                Debug.LogWarning ("[GameController] Unable to use ability. Player is locked.");
                return;
            }

            if (playerId != Game.Player) {
                Debug.LogWarning (string.Format ("[GameController] Unable to use ability for player '{0}', it is not the players turn.", playerId));
                return;
            }
            if (BoardController.Locked) {
                Debug.LogWarning ("[GameController] Unable to use ability. Board is locked.");
                return;
            }
            StartCoroutine (RunTask (DoCastPlaneswalkerAbility (playerController, index)));
        }

        /// <summary>
        /// Builds a per-player snapshot of the five card zones, each array index matching
        /// _playerControllers, so later ability passes see the zones as they were before any
        /// ability changed them.
        /// </summary>
        public void GetCardsForTriggeredAbilities(out List<Card>[] creatures, out List<Card>[] supports, out List<Card>[] handCards, out List<Card>[] graveyardCards, out List<Card>[] exiledCards) {
            creatures = new List<Card>[_playerControllers.Length];
            supports = new List<Card>[_playerControllers.Length];
            handCards = new List<Card>[_playerControllers.Length];
            graveyardCards = new List<Card>[_playerControllers.Length];
            exiledCards = new List<Card>[_playerControllers.Length];
            for (int i = 0; i < _playerControllers.Length; i++) {
                creatures[i] = new List<Card> ();
                supports[i] = new List<Card> ();
                handCards[i] = new List<Card> ();
                graveyardCards[i] = new List<Card> ();
                exiledCards[i] = new List<Card> ();
                _playerControllers[i].GetCardsForAbilities (creatures[i], supports[i], handCards[i], graveyardCards[i], exiledCards[i]);
            }
        }

        /// <summary>
        /// Runs one trigger in a fixed order: a zone snapshot is taken, every player's
        /// Before-timing abilities run, then the trigger card's own After-timing abilities plus any
        /// extra exiled or cycle actions, and finally every player's After-timing abilities using
        /// the same snapshot. The selection status of the card's own abilities is yielded last, and
        /// stays Active when executeThis is false or the runner's Prime returns false.
        /// </summary>
        public IEnumerator DoTriggeredAbilities(AbilityEventData abilityEventData, TriggerType type, bool executeThis = true) {
            SelectionStatus eAbilityStatus = SelectionStatus.Active;
            List<Card>[] creatures;
            List<Card>[] supports;
            List<Card>[] handCards;
            List<Card>[] graveyardCards;
            List<Card>[] exiledCards;
            GetCardsForTriggeredAbilities (out creatures, out supports, out handCards, out graveyardCards, out exiledCards);
            CoreTask pTask = CoreTask.Wrap (DoBeforeTriggeredAbilitiesAny (abilityEventData, type, creatures, supports, handCards, graveyardCards, exiledCards));
            if (pTask.Prime ()) {
                yield return StartCoroutine (pTask);
            }

            if (executeThis == true) {
                // The trigger card and controller become the source, so the card's own abilities
                // run as if the card itself acted.
                abilityEventData.SourceController = abilityEventData.TriggerController;
                abilityEventData.SourceCard = abilityEventData.TriggerCard;

                AbilityRunner pAbilityRunner = new AbilityRunner (abilityEventData, type, TriggerTiming.After, SourceType.This);
                pTask = CoreTask.Wrap (pAbilityRunner.DoExecute (LoopPreventionSystem, abilityEventData.SourceController.Selector));
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                    eAbilityStatus = pAbilityRunner.SelectionStatus;
                }

                // For an exile trigger, each additional-action component on the card runs its
                // actions whose conditions pass, using fresh event data where the trigger card is
                // both source and trigger and the trigger controller's selector.
                if (type == TriggerType.OnExiled) {
                    AdditionalExiledActionTrigger[] additionalTriggers = abilityEventData.TriggerCard.GetComponents<AdditionalExiledActionTrigger> ();
                    for (int i = 0; i < additionalTriggers.Length; i++) {
                        AbilityEventData additionalAbilityEventData = new AbilityEventData ();
                        additionalAbilityEventData.TriggerController = abilityEventData.TriggerController;
                        additionalAbilityEventData.TriggerCard = abilityEventData.TriggerCard;
                        additionalAbilityEventData.SourceCard = abilityEventData.TriggerCard;
                        additionalAbilityEventData.SourceController = abilityEventData.TriggerController;

                        List<ActionData> lAdditionalActions = additionalTriggers[i].AdditionalActions;
                        foreach (ActionData pAdditionalAction in lAdditionalActions) {
                            if (PRIDEREN.Conditions.ConditionRunner.Check (additionalAbilityEventData, pAdditionalAction.Conditions, pAdditionalAction.HasOptionalConditions)) {
                                pTask = CoreTask.Wrap (new ActionRunner (additionalAbilityEventData, pAdditionalAction).DoExecute (abilityEventData.TriggerController.Selector));
                                if (pTask.Prime ()) {
                                    yield return StartCoroutine (pTask);
                                }
                            }
                        }
                    }
                }

                // Same handling as the exile case, for additional actions attached to cycle
                // triggers.
                if (type == TriggerType.OnCycle) {
                    AdditionalCycleActionTrigger[] additionalTriggers = abilityEventData.TriggerCard.GetComponents<AdditionalCycleActionTrigger> ();
                    for (int i = 0; i < additionalTriggers.Length; i++) {
                        AbilityEventData additionalAbilityEventData = new AbilityEventData ();
                        additionalAbilityEventData.TriggerController = abilityEventData.TriggerController;
                        additionalAbilityEventData.TriggerCard = abilityEventData.TriggerCard;
                        additionalAbilityEventData.SourceCard = abilityEventData.TriggerCard;
                        additionalAbilityEventData.SourceController = abilityEventData.TriggerController;

                        List<ActionData> lAdditionalActions = additionalTriggers[i].AdditionalActions;
                        foreach (ActionData pAdditionalAction in lAdditionalActions) {
                            if (PRIDEREN.Conditions.ConditionRunner.Check (additionalAbilityEventData, pAdditionalAction.Conditions, pAdditionalAction.HasOptionalConditions)) {
                                pTask = CoreTask.Wrap (new ActionRunner (additionalAbilityEventData, pAdditionalAction).DoExecute (abilityEventData.TriggerController.Selector));
                                if (pTask.Prime ()) {
                                    yield return StartCoroutine (pTask);
                                }
                            }
                        }
                    }
                }
            }

            pTask = CoreTask.Wrap (DoTriggeredAbilitiesAny (abilityEventData, type, creatures, supports, handCards, graveyardCards, exiledCards));
            if (pTask.Prime ()) {
                yield return StartCoroutine (pTask);
            }

            yield return eAbilityStatus;
        }

        /// <summary>
        /// Players run in array order, each with its own slice of the snapshot.
        /// </summary>
        public IEnumerator DoBeforeTriggeredAbilitiesAny(AbilityEventData abilityEventData, TriggerType type, List<Card>[] creatures, List<Card>[] supports, List<Card>[] handCards, List<Card>[] graveyardCards, List<Card>[] exiledCards) {
            for (int i = 0; i < _playerControllers.Length; i++) {
                CoreTask pTask = CoreTask.Wrap (_playerControllers[i].DoTriggeredAbilities (abilityEventData, type, TriggerTiming.Before, creatures[i], supports[i], handCards[i], graveyardCards[i], exiledCards[i]));
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                }
            }
        }

        /// <summary>
        /// After every player's After-timing abilities, extra actions attached to creature-death
        /// triggers run, then static abilities are re-evaluated, so static effects reflect
        /// everything the trigger changed.
        /// </summary>
        public IEnumerator DoTriggeredAbilitiesAny(AbilityEventData abilityEventData, TriggerType type, List<Card>[] creatures, List<Card>[] supports, List<Card>[] handCards, List<Card>[] graveyardCards, List<Card>[] exiledCards) {
            for (int i = 0; i < _playerControllers.Length; i++) {
                CoreTask pTask = CoreTask.Wrap (_playerControllers[i].DoTriggeredAbilities (abilityEventData, type, TriggerTiming.After, creatures[i], supports[i], handCards[i], graveyardCards[i], exiledCards[i]));
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                }
            }

            if (type == TriggerType.OnCreatureDie) {
                AdditionalCreatureDieActionTrigger[] additionalTriggers = abilityEventData.TriggerCard.GetComponents<AdditionalCreatureDieActionTrigger> ();
                for (int i = 0; i < additionalTriggers.Length; i++) {
                    AbilityEventData additionalAbilityEventData = new AbilityEventData ();
                    additionalAbilityEventData.TriggerController = abilityEventData.TriggerController;
                    additionalAbilityEventData.TriggerCard = abilityEventData.TriggerCard;
                    additionalAbilityEventData.SourceCard = abilityEventData.TriggerCard;
                    additionalAbilityEventData.SourceController = abilityEventData.TriggerController;

                    List<ActionData> lAdditionalActions = additionalTriggers[i].AdditionalActions;
                    foreach (ActionData pAdditionalAction in lAdditionalActions) {
                        if (PRIDEREN.Conditions.ConditionRunner.Check (additionalAbilityEventData, pAdditionalAction.Conditions, pAdditionalAction.HasOptionalConditions)) {
                            CoreTask pTask = CoreTask.Wrap (new ActionRunner (additionalAbilityEventData, pAdditionalAction).DoExecute (abilityEventData.TriggerController.Selector));
                            if (pTask.Prime ()) {
                                yield return StartCoroutine (pTask);
                            }
                        }
                    }
                }
            }

            CoreTask pTask2 = CoreTask.Wrap (DoStaticAbilities ());
            if (pTask2.Prime ()) {
                yield return StartCoroutine (pTask2);
            }
            yield break;
        }

        /// <summary>
        /// Re-evaluates every player's static abilities in array order.
        /// </summary>
        public IEnumerator DoStaticAbilities() {
            for (int i = 0; i < _playerControllers.Length; i++) {
                CoreTask pTask = Lorrorio.Core.CoreTask.Wrap (_playerControllers[i].DoStaticAbilities ());
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                }
            }

            yield break;
        }

        /// <summary>
        /// First handles supports hit by the match, then the activated-ability gems. Support and
        /// energized work is collected in one task group and waited on together before any
        /// activated ability is handled. An ability is eligible when the matching player controls
        /// it and it is not trapped, or another player controls it and it is trapped.
        /// </summary>
        public IEnumerator DoProcessMatchResultAbilities(MatchResult matchResult, PlayerController playerController) {
            CoreTaskGroup taskGroup = new CoreTaskGroup ();
            List<SupportResult> supportResults = matchResult.SupportResults;
            if (supportResults.Count > 0) {
                // The loop-prevention countdown is paused while the support tutorial events run
                // and restarted afterwards; tutorial encounters skip both steps.
                if (ApplicationContextProxy.Encounter.IsTutorial == false && LoopPreventionSystem.IsCountdownRunning () == true) {
                    LoopPreventionSystem.StopCountdown ("LoopPreventionLock");
                }

                CoreTask pTask = CoreTask.Wrap (TutorialController.OnMatchSupportGemTutorialEvent ());
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                }
                CoreTask pTask2 = CoreTask.Wrap (TutorialController.OnSupportMatchContextualTutorial ());
                if (pTask2.Prime ()) {
                    yield return StartCoroutine (pTask2);
                }

                if (ApplicationContextProxy.Encounter.IsTutorial == false) {
                    LoopPreventionSystem.StartCountdown ("LoopPreventionLock", false);
                }

                for (int i = 0; i < supportResults.Count; i++) {
                    Support encounteredSupport = supportResults[i].Support;
                    // Indestructible supports are skipped entirely: no shield countdown, no damage
                    // trigger and no destruction.
                    if (encounteredSupport.Card.HasCantBeDestroyed) {
                        continue;
                    }

                    bool shieldAvailable = encounteredSupport.Stats.HasSupportShield;
                    if (shieldAvailable == true) {
                        taskGroup.AddTask (BoardController.BoardView.DoAnimateSupportShieldCountdown (supportResults[i]));
                    }

                    // Every hit support, shielded or not, fires OnShieldTakeDamage with
                    // DamageTaken 1 on its owner's behalf.
                    AbilityEventData abilityEventData = new AbilityEventData ();
                    abilityEventData.SourceCard = encounteredSupport.Card;
                    abilityEventData.SourceController = encounteredSupport.Card.Owner;
                    abilityEventData.TriggerController = encounteredSupport.Card.Owner;
                    abilityEventData.TriggerCard = encounteredSupport.Card;
                    abilityEventData.DamageTaken = 1;

                    taskGroup.AddTask (DoTriggeredAbilities (abilityEventData, TriggerType.OnShieldTakeDamage));

                    // Without a shield the support is logged as destroyed, despawned from the
                    // board and moved to its owner's graveyard.
                    if (shieldAvailable == false) {
                        CombatLog.Instance.LogSupportDestroyed (encounteredSupport.Card.Controller.Player, encounteredSupport.Card.GetComponent<Support> (), playerController.Player);

                        taskGroup.AddTask (BoardController.DoDespawnSupport (supportResults[i]));
                        taskGroup.AddTask (supportResults[i].Support.Card.Owner.CardController.DoMoveCardToGraveyard (encounteredSupport.Card));
                    }
                }
            }

            List<Point> energizedResults = matchResult.EnergizedResults;
            if (energizedResults.Count > 0) {
                taskGroup.AddTask (BoardController.BoardView.DoAnimateDespawnEnergized (energizedResults));
            }

            List<ActivatedAbilityResult> activatedAbilityResults = matchResult.ActivatedAbilityResults;
            if (taskGroup.ShouldWait ()) {
                yield return StartCoroutine (taskGroup.Wait ());
            }

            if (activatedAbilityResults.Count > 0) {
                CoreTask pTask = CoreTask.Wrap(TutorialController.OnMatchActivityGemTutorialEvent());
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                }
                List<ActivatedAbility> activatedAbilities = new List<ActivatedAbility> ();
                CoreTask pTask2 = CoreTask.Wrap (BoardController.BoardView.DoAnimateDespawnActivatedAbilities (activatedAbilityResults));
                if (pTask2.Prime ()) {
                    yield return StartCoroutine (pTask2);
                }
                for (int i = 0; i < activatedAbilityResults.Count; i++) {
                    ActivatedAbility activatedAbility = activatedAbilityResults[i].ActivatedAbility;
                    bool isActivatable = false;

                    // Example: the matching player's own untrapped gem is eligible, and so is a
                    // trapped gem belonging to the other player; an untrapped opponent gem or the
                    // player's own trapped gem is not.
                    if (activatedAbility.Ability.Controller == playerController && activatedAbility.IsTrapped == false) {
                        isActivatable = true;
                    } else if (activatedAbility.Ability.Controller != playerController && activatedAbility.IsTrapped == true) {
                        isActivatable = true;
                    }

                    if (isActivatable == true) {
                        activatedAbilities.Add (activatedAbility);

                        // An eligible ability whose countdown has finished also gets the
                        // uncontrolled-activation cooldown before it executes.
                        if (activatedAbility.HasCountdown) {
                            if (activatedAbility.IsCountdownComplete) {
                                activatedAbility.AddCooldown (Constants.kUncontrolledAbilityActivationCooldown);
                            }
                        }
                    } else {
                        // Abilities with no card, or spell abilities sourced from Nowhere, are
                        // taken out of the battlefield's spell activated ability list instead of
                        // receiving a cooldown, so GetActivatedAbilities stops offering them.
                        if (activatedAbility.Ability.Card == null || (activatedAbility.Ability.Card.IsSpell == true && activatedAbility.Ability.Data.SourceLocation == LocationType.Nowhere)) {
                            activatedAbility.Ability.Controller.BattlefieldController.Battlefield.RemoveSpellActivatedAbilities (activatedAbility);
                        } else {
                            // Adapted abilities keep their state and receive no cooldown when
                            // matched by the wrong side.
                            if (activatedAbility.IsAdapted == true) {
                                continue;
                            }
                            activatedAbility.AddCooldown (Constants.kUncontrolledAbilityActivationCooldown);
                        }
                    }
                }
                // Eligible abilities run in the order their gems appeared in the match result.
                CoreTask pTask3 = CoreTask.Wrap(DoExecuteActivatedAbilities (activatedAbilities));
                if (pTask3.Prime ()) {
                    yield return StartCoroutine (pTask3);
                }
            }
        }

        /// <summary>
        /// Executes abilities one at a time with event data naming the ability's controller and
        /// card as both source and trigger. A replacement component swaps the ability's execution
        /// for its Instead actions, and in that branch no cooldown, usage record or removal is
        /// applied.
        /// </summary>
        public IEnumerator DoExecuteActivatedAbilities(List<ActivatedAbility> activatedAbilities) {
            for (int i = 0; i < activatedAbilities.Count; i++) {
                ActivatedAbility activatedAbility = activatedAbilities[i];
                Ability ability = activatedAbility.Ability;
                AbilityEventData abilityEventData = new AbilityEventData ();
                abilityEventData.SourceController = ability.Controller;
                abilityEventData.SourceCard = ability.Card;
                abilityEventData.SourceActivatedAbility = activatedAbility;
                abilityEventData.SourceAbility = ability;

                abilityEventData.TriggerController = ability.Controller;
                abilityEventData.TriggerCard = ability.Card;
                abilityEventData.TriggerActivatedAbility = activatedAbility;

                WouldActivateReplacementTrigger replacementTrigger = ability.GetComponent<WouldActivateReplacementTrigger> ();
                if (replacementTrigger != null) {
                    List<ActionData> replacementActions = replacementTrigger.Instead;
                    foreach (ActionData data in replacementActions) {
                        if (PRIDEREN.Conditions.ConditionRunner.Check (abilityEventData, data.Conditions, data.HasOptionalConditions)) {
                            CoreTask pTask = CoreTask.Wrap (new ActionRunner (abilityEventData, data).DoExecute (ability.Controller.Selector));
                            if (pTask.Prime ()) {
                                yield return StartCoroutine (pTask);
                            }
                        }
                    }
                } else {
                    CoreTask pTask = CoreTask.Wrap (activatedAbility.Ability.DoExecute (ability.Controller.Selector, null));
                    if (pTask.Prime ()) {
                        yield return StartCoroutine (pTask);
                    }

                    // After execution, spell-level abilities are discarded as in
                    // DoProcessMatchResultAbilities; adapted ones skip the bookkeeping below.
                    if (activatedAbility.Ability.Card == null || (activatedAbility.Ability.Card.IsSpell == true && activatedAbility.Ability.Data.SourceLocation == LocationType.Nowhere)) {
                        // Remove trigger ability
                        activatedAbility.Ability.Controller.BattlefieldController.Battlefield.RemoveSpellActivatedAbilities (activatedAbility);
                    } else {
                        if (activatedAbility.IsAdapted == true) {
                            continue;
                        }
                        // Each normal activation is recorded with the loop-prevention system by
                        // ability id and source type.
                        GameController.Instance.LoopPreventionSystem.AddAbilityUsage (activatedAbility.Ability.Data.Id, activatedAbility.Ability.Data.SourceType);
                        // A trapped ability is released and gets a zero cooldown; any other
                        // ability gets its own Cooldown value.
                        if (activatedAbility.IsTrapped) {
                            activatedAbility.IsTrapped = false;
                            activatedAbility.AddCooldown (0);
                        } else {
                            activatedAbility.AddCooldown (activatedAbility.Cooldown);
                        }
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// Counts down once per turn start: each active ability with a countdown loses 1, and one
        /// that reaches completion has its board gem, if any, marked for destruction. Active,
        /// destructible supports with a countdown also lose 1 and, on completion, have every
        /// ability gem marked and the card moved to the graveyard. Marked gems are then destroyed
        /// and processed like a match.
        /// </summary>
        public IEnumerator DoProcessCountdownAbilities(List<ActivatedAbility> activatedAbilities, List<Support> supports, PlayerController playerController) {
            List<Point> gemsToDestroy = new List<Point> ();
            for (int i = 0; i < activatedAbilities.Count; i++) {
                if (!activatedAbilities[i].IsActive) {
                    continue;
                }

                if (activatedAbilities[i].HasCountdown) {
                    activatedAbilities[i].SubtractCountdown (1);
                    if (activatedAbilities[i].IsCountdownComplete) {
                        Point abilityPoint = BoardController.GetAbilityPoint (activatedAbilities[i]);
                        // GetAbilityPoint returns null when the ability has no gem on the board,
                        // so nothing is marked.
                        if (abilityPoint != null) {
                            gemsToDestroy.Add (abilityPoint);
                        }
                    }
                }
            }
            for (int i = 0; i < supports.Count; i++) {
                if (!supports[i].IsActive || supports[i].Card.HasCantBeDestroyed) {
                    continue;
                }

                if (supports[i].HasCountdown) {
                    supports[i].SubtractCountdown (1);
                    if (supports[i].IsCountdownComplete) {
                        ActivatedAbility[] cardAbilities = supports[i].GetComponents<ActivatedAbility> ();
                        for (int j = 0; j < cardAbilities.Length; j++) {
                            Point abilityPoint = BoardController.GetAbilityPoint (cardAbilities[j]);
                            if (abilityPoint != null) {
                                gemsToDestroy.Add (abilityPoint);
                            }
                        }
                        CoreTask pTask = CoreTask.Wrap (supports[i].Card.Owner.CardController.DoMoveCardToGraveyard (supports[i].Card));
                        if (pTask.Prime ()) {
                            yield return StartCoroutine (pTask);
                        }
                    }
                }
            }

            CoreTask pTask2 = CoreTask.Wrap (BoardController.DoAnimateGemCountdown ());
            if (pTask2.Prime ()) {
                yield return StartCoroutine (pTask2);
            }
            // The board view is refreshed after the countdown animation, whether or not any gem is
            // destroyed.
            BoardController.UpdateView ();
            if (gemsToDestroy.Count > 0) {
                // The destroyed gems are treated as a match for the current player: abilities from
                // the result are processed, the board collapses and refills, and any new matches
                // are resolved by DoProcessBoardImmediate.
                MatchResult matchResult = BoardController.Board.DestroyGems (gemsToDestroy, playerController, 1);
                CoreTask pTask3 = CoreTask.Wrap (Instance.DoProcessMatchResultAbilities (matchResult, playerController));
                if (pTask3.Prime ()) {
                    yield return StartCoroutine (pTask3);
                }
                CoreTask pTask4 = CoreTask.Wrap (BoardController.DoCollapseAndRefill (1, playerController));
                if (pTask4.Prime ()) {
                    yield return StartCoroutine (pTask4);
                }
                CoreTask pTask5 = CoreTask.Wrap (DoProcessBoardImmediate (playerController));
                if (pTask5.Prime ()) {
                    yield return StartCoroutine (pTask5);
                }
            }
            yield break;
        }

        /// <summary>
        /// Only the first controller in array order with Health at or below 0 loses. Because
        /// DoGameOver does not finish on its own, a coroutine waiting on this one stays suspended
        /// once a loser is found; the optional callback runs just before that.
        /// </summary>
        public IEnumerator DoCheckAlive(Action delExecuteIfGameOver = null) {
            foreach (PlayerController player in _playerControllers) {
                if (player.Player.Health <= 0) {
                    if (delExecuteIfGameOver != null) {
                        delExecuteIfGameOver ();
                    }
                    yield return StartCoroutine (DoGameOver (player));
                    break;
                }
            }
            yield break;
        }

        /// <summary>
        /// Discards destroyed creatures for every player in array order.
        /// </summary>
        public IEnumerator DoDiscardDestoyedCreatures() {
            for (int i = 0; i < _playerControllers.Length; i++) {
                CoreTask pTask = CoreTask.Wrap (_playerControllers[i].BattlefieldController.DoDiscardDestroyedCreatures ());
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                }
            }

            yield break;
        }

        /// <summary>
        /// Resolves cascades that appear outside a swap. The cascade count starts at 1 with
        /// auto-cast off, so with no match at all the board still collapses with a count of 1. The
        /// possible-swap check then runs with the stats controller.
        /// </summary>
        public IEnumerator DoProcessBoardImmediate(PlayerController playerController, bool bCanGainExtraSwap = false) {
            ReturnObject<int> returnObj = new ReturnObject<int> ();
            CoreTask pTask = CoreTask.Wrap(DoProcessMatches (returnObj, playerController, false, bCanGainExtraSwap, 1));
            if (pTask.Prime ()) {
                yield return StartCoroutine (pTask);
            }
            CoreTask pTask2 = CoreTask.Wrap(BoardController.DoCollapseAndRefill (returnObj.Value, playerController));
            if (pTask2.Prime ()) {
                yield return StartCoroutine (pTask2);
            }
            CoreTask pTask3 = CoreTask.Wrap (BoardController.DoCheckIfPossibleSwap (playerController, StatsController));
            if (pTask3.Prime ()) {
                yield return StartCoroutine (pTask3);
            }
        }

        /// <summary>
        /// Refreshes only the card (hand) views, not the battlefield or board.
        /// </summary>
        public void UpdateCardControllerView() {
            for (int i = 0; i < _playerControllers.Length; i++) {
                _playerControllers[i].CardController.UpdateView ();
            }
        }

        /// <summary>
        /// Ends the match: the winner is the controller after the loser, missions are updated, the
        /// loser's dying animation and the result versus screen play, then the encounter is
        /// completed, missions reset and statistics sent. The closing loop yields forever, so no
        /// coroutine chain that led here resumes.
        /// </summary>
        public virtual IEnumerator DoGameOver(PlayerController pLoser) {
            LoopPreventionSystem.ResetCountdown ();

            ResultController pResultController = FindObjectOfType<ResultController> ();
            // A ResultController must exist in the scene; it is flagged completed before any
            // animation runs.
            pResultController.EncounterCompleted = true;
            PlayerController pWinner = GetNextPlayerController (pLoser.Player.Id);
            CombatLog.Instance.LogGameOver (pWinner.Player);
            UpdateMissions ();

            yield return StartCoroutine (pLoser.DoPlaneswalkerDying ());
            yield return StartCoroutine (DoShowVSScreen (true, _playerControllers[GameConstants.PLAYER_INDEX] == pWinner));

            yield return StartCoroutine (pResultController.DoCompleteEncounter (_playerControllers[GameConstants.PLAYER_INDEX], _playerControllers[GameConstants.OPPONENT_INDEX], _playerControllers[GameConstants.PLAYER_INDEX] == pWinner));
            if (ApplicationContextProxy.Missions != null) {
                ApplicationContextProxy.Missions.ResetProgress ();
            }

            yield return StartCoroutine (SendEncounterStatistics (_playerControllers[GameConstants.PLAYER_INDEX], _playerControllers[GameConstants.OPPONENT_INDEX]));
            while (true) {
                yield return null;
            }
        }

        /// <summary>
        /// Begins a turn for the given controller: the previous turn's timing is reported and a new
        /// one started, the board is locked and loop prevention restarted outside tutorials. The
        /// special-mode countdowns, countdown abilities, ability gem spawning and OnBeginTurn rules
        /// follow, and the player and board are unlocked only at the end, so input waits for every
        /// step.
        /// </summary>
        protected virtual IEnumerator DoBeginTurn(PlayerController playerController) {
            // The incoming controller is passed, so the time reported belongs to the turn that
            // just ended.
            StopCountTurn (playerController);
            StartCountTurn ();

            BoardController.Lock ();
            StatsController.OnBeginTurn ();
            LoopPreventionSystem.ResetCountdown ();

            bool bIsTutorial = ApplicationContextProxy.Encounter.IsTutorial;
            if (bIsTutorial == false) {
                LoopPreventionSystem.StartCountdown ("LoopPreventionLock", true);
            }

            CombatLog.Instance.LogNextTurn (playerController.Player);
            // The incoming player's stats record the round count at which this turn started.
            CombatLog.Instance.CurrentGameStatByPlayer[playerController.Player].XRound = CombatLog.Instance.RoundsCount;
            CombatLog.Instance.LogStartPhase (Phase.Beginning);

            CoreTask pTask = CoreTask.Wrap (playerController.DoBeginTurn ());
            if (pTask.Prime ()) {
                yield return StartCoroutine (pTask);
            }

            // Counters advance only on the human player's turns. With a Count of 2: the first
            // human turn shows "0/2" and drops to 1, the next shows "1/2" and drops to 0, and the
            // third activates, sets the Enraged flags from the rule and drops to -1, after which
            // this block is skipped and the view stays in its activated state.
            if (_playerControllers[GameConstants.PLAYER_INDEX] == playerController && _turnsToEnrage >= 0) {
                // The activation animation is started but not waited on, so the turn continues
                // while the popup is showing.
                if (_turnsToEnrage == 0) {
                    CoreTask pTask2 = CoreTask.Wrap (DoAnimateActivateEnrage ());
                    if (pTask2.Prime ()) {
                        StartCoroutine (pTask2);
                    }

                    EncounterSpecialRuleData pEncounterSpecialRuleData = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Enrage);
                    _playerControllers[GameConstants.PLAYER_INDEX].Enraged = pEncounterSpecialRuleData.Player;
                    _playerControllers[GameConstants.OPPONENT_INDEX].Enraged = pEncounterSpecialRuleData.Opponent;
                }

                RefreshEnrageView();
                _turnsToEnrage--;
            }

            // Same countdown as enrage, setting each side's Supercharged flag from the Supercharge
            // rule when it reaches 0.
            if (_playerControllers[GameConstants.PLAYER_INDEX] == playerController && _turnsToSupercharge >= 0) {
                if (_turnsToSupercharge == 0) {
                    CoreTask pTask2 = CoreTask.Wrap (DoAnimateActivateSupercharge ());
                    if (pTask2.Prime ()) {
                        StartCoroutine (pTask2);
                    }

                    EncounterSpecialRuleData pEncounterSpecialRuleData = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Supercharge);
                    _playerControllers[GameConstants.PLAYER_INDEX].Supercharged = pEncounterSpecialRuleData.Player;
                    _playerControllers[GameConstants.OPPONENT_INDEX].Supercharged = pEncounterSpecialRuleData.Opponent;
                }

                RefreshSuperchargeView();
                _turnsToSupercharge--;
            }

            // When legendary activates, both the Enraged and Supercharged flags are set on each
            // side from their respective rules.
            if (_playerControllers[GameConstants.PLAYER_INDEX] == playerController && _turnsToLegendary >= 0) {
                if (_turnsToLegendary == 0) {
                    CoreTask pTask2 = CoreTask.Wrap (DoAnimateActivateLegendary ());
                    if (pTask2.Prime ()) {
                        StartCoroutine (pTask2);
                    }

                    EncounterSpecialRuleData pEncounterSpecialRuleDataEnrage = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Enrage);
                    EncounterSpecialRuleData pEncounterSpecialRuleDataSupercharge = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Supercharge);

                    _playerControllers[GameConstants.PLAYER_INDEX].Enraged = pEncounterSpecialRuleDataEnrage.Player;
                    _playerControllers[GameConstants.OPPONENT_INDEX].Enraged = pEncounterSpecialRuleDataEnrage.Opponent;

                    _playerControllers[GameConstants.PLAYER_INDEX].Supercharged = pEncounterSpecialRuleDataSupercharge.Player;
                    _playerControllers[GameConstants.OPPONENT_INDEX].Supercharged = pEncounterSpecialRuleDataSupercharge.Opponent;
                }

                RefreshLegendaryView();
                _turnsToLegendary--;
            }

            // Every player's cards-cast-last-turn list is cleared at each turn start, not only the
            // incoming player's.
            for (int i = 0; i < _playerControllers.Length; i++) {
                _playerControllers[i].CardController.ClearCardsCastLastTurnList ();
            }

            // Countdowns run only for the incoming player's abilities and supports.
            CoreTask pTask3 = CoreTask.Wrap (DoProcessCountdownAbilities (GetActivatedAbilities (playerController), playerController.BattlefieldController.GetSupports (), playerController));
            if (pTask3.Prime ()) {
                yield return StartCoroutine (pTask3);
            }

            // The list is rebuilt after countdowns, since those may have destroyed gems or cards;
            // abilities still on cooldown are removed so only ready ones get gems.
            List<ActivatedAbility> activatedAbilities = GetActivatedAbilities (playerController);
            for (int i = 0; i < activatedAbilities.Count; i++) {
                ActivatedAbility activatedAbility = activatedAbilities[i];
                bool isRemovable = false;
                if (activatedAbility.IsOnCooldown) {
                    isRemovable = true;
                }

                if (isRemovable) {
                    // Stepping i back after RemoveAt keeps the next element from being skipped.
                    activatedAbilities.RemoveAt (i);
                    i--;
                }
            }
            CoreTask pTask4 = CoreTask.Wrap (BoardController.DoSpawnActivatedAbilities (activatedAbilities));
            if (pTask4.Prime ()) {
                yield return StartCoroutine (pTask4);
            }
            // The board decides whether to highlight based on the incoming player's setting.
            CoreTask pTask5 = CoreTask.Wrap (BoardController.DoBeginTurn (playerController.ShouldHighlightBoardDuringTurn));
            if (pTask5.Prime ()) {
                yield return StartCoroutine (pTask5);
            }

            yield return DoEvaluateSpecialRule (EncounterTutorialEventType.OnBeginTurn);

            // The countdown is reset and "Match Phase" stopped before the main phase, so a player
            // waiting in the main phase is not timed under that countdown.
            LoopPreventionSystem.ResetCountdown ();

            LoopPreventionSystem.StopCountdown ("Match Phase");
            CoreTask pTask7 = CoreTask.Wrap (playerController.DoEnterMainPhase (false));
            if (pTask7.Prime ()) {
                yield return StartCoroutine (pTask7);
            }

            playerController.Unlock ();
            BoardController.Unlock ();
        }

        /// <summary>
        /// Updates mission progress for the human player from the last logged turn. Only unlocked
        /// objectives are considered, and only conditions whose type the mission runner tracks;
        /// each condition id gets an entry in the human's Progress map, created on first use, that
        /// is overwritten with the current completion each time.
        /// </summary>
        public void UpdateMissions() {
            if (ApplicationContextProxy.Missions != null && CombatLog.Instance != null) {
                // The last turn is read at TurnsCount - 1, so at least one turn must be logged.
                BattleLogTurn pLastTurn = CombatLog.Instance.GetTurn (CombatLog.Instance.TurnsCount - 1);
                MissionRunner pRunner = ApplicationContextProxy.Missions;
                List<EncounterObjective> pObjectives = ApplicationContextProxy.Encounter.GetObjectives ();
                foreach (var objective in pObjectives) {
                    if (objective.IsUnlocked ()) {
                        if (objective.Conditions != null) {
                            foreach (var objCondition in objective.Conditions) {
                                if (pRunner.HasObjective(objCondition.ObjectiveType)) {
                                    Encounter pEncounter = ApplicationContextProxy.Encounter;
                                    PlayerController pPlayerController = GetHumanPlayer();
                                    GameStats pCurrentGameStat = CombatLog.Instance.CurrentGameStatByPlayer[pPlayerController.Player];
                                    ApplicationContextProxy.Missions.GetProgress (pCurrentGameStat, pLastTurn, pPlayerController, pEncounter, objCondition);
                                    if (pCurrentGameStat.Progress == null) {
                                        pCurrentGameStat.Progress = new Dictionary<string, bool> ();
                                    }

                                    if (!pCurrentGameStat.Progress.ContainsKey (objCondition.Id)) {
                                        pCurrentGameStat.Progress.Add (objCondition.Id, false);
                                    }

                                    bool completed = ApplicationContextProxy.Missions.IsComplete (pCurrentGameStat, pPlayerController, pEncounter, objCondition);
                                    pCurrentGameStat.Progress[objCondition.Id] = completed;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows a localised popup, plays its animator when one exists, spawns the enrage effects,
        /// waits through CoroutineUtility.WaitForUserInput, then destroys the popup; the effects
        /// are not destroyed here.
        /// </summary>
        public IEnumerator DoAnimateActivateEnrage() {
            UGUIPopupView popup = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePopupMessageView ();
            popup.SetText (Localization.GetString("GameScene_PopupMessage_EnrageActivate"));
            Animator animator = popup.GetComponent<Animator> ();
            if (null != animator) {
                animator.SetInteger ("TurnSwitch", 3);
                animator.SetTrigger ("Play");
            }

            VFXFactory.Instance.CreateEnrageActivationEffect();
            VFXFactory.Instance.CreateEnrageEffect ();

            yield return StartCoroutine (CoroutineUtility.WaitForUserInput (0f, 1.25f));

            GameObject.Destroy (popup.gameObject);
        }

        /// <summary>
        /// Same sequence as DoAnimateActivateEnrage with the supercharge text and effects.
        /// </summary>
        public IEnumerator DoAnimateActivateSupercharge() {
            UGUIPopupView popup = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePopupMessageView();
            popup.SetText(Localization.GetString("GameScene_PopupMessage_SuperchargeActivate"));
            Animator animator = popup.GetComponent<Animator>();
            if (null != animator) {
                animator.SetInteger("TurnSwitch", 3);
                animator.SetTrigger("Play");
            }

            VFXFactory.Instance.CreateSuperchargeActivationEffect();
            VFXFactory.Instance.CreateSuperchargeEffect();

            yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0f, 1.25f));

            GameObject.Destroy(popup.gameObject);
        }

        /// <summary>
        /// Same popup flow, spawning both the enrage and the supercharge effects.
        /// </summary>
        public IEnumerator DoAnimateActivateLegendary() {
            UGUIPopupView popup = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePopupMessageView();
            popup.SetText(Localization.GetString("GameScene_PopupMessage_LegendaryActivate"));
            Animator animator = popup.GetComponent<Animator>();
            if (null != animator) {
                animator.SetInteger("TurnSwitch", 3);
                animator.SetTrigger("Play");
            }

            VFXFactory.Instance.CreateEnrageActivationEffect();
            VFXFactory.Instance.CreateEnrageEffect();
            VFXFactory.Instance.CreateSuperchargeActivationEffect();
            VFXFactory.Instance.CreateSuperchargeEffect();

            yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0f, 1.25f));

            GameObject.Destroy(popup.gameObject);
        }

        /// <summary>
        /// Only animates a hint for the swap; no locks are taken and no game state changes.
        /// </summary>
        private IEnumerator DoShowHint(PlayerController playerController, Vector2 a, Vector2 b) {
            CoreTask pTask = CoreTask.Wrap(BoardController.DoShowHint (a, b));
            if (pTask.Prime ()) {
                yield return StartCoroutine (pTask);
            }
        }

        /// <summary>
        /// The player and the board stay locked for the whole cast, so no swap or ability can start
        /// until the cast coroutine finishes.
        /// </summary>
        private IEnumerator DoCastCard(PlayerController playerController, string cardId) {
            playerController.Lock ();
            BoardController.Lock ();
            CoreTask pTask = CoreTask.Wrap(playerController.CardController.DoCastCard (cardId));
            if (pTask.Prime ()) {
                yield return StartCoroutine (pTask);
            }
            playerController.Unlock ();
            BoardController.Unlock ();
        }

        /// <summary>
        /// Locks the player and board around the slot swap, as DoCastCard does.
        /// </summary>
        private IEnumerator DoSwapCardSlots(PlayerController playerController, string cardSlotId, int index) {
            playerController.Lock ();
            BoardController.Lock ();
            CoreTask pTask = CoreTask.Wrap(playerController.CardController.DoSwapCardSlots (cardSlotId, index));
            if (pTask.Prime ()) {
                yield return StartCoroutine (pTask);
            }
            playerController.Unlock ();
            BoardController.Unlock ();
        }

        /// <summary>
        /// Handles a swap and, once the player has no swaps left, the rest of the turn. A swap with
        /// no resulting match is swapped back and costs nothing; a swap that matches consumes one
        /// swap. The player stays in the main phase while swaps remain, otherwise combat runs,
        /// which ends the turn and begins the next one inside this coroutine.
        /// </summary>
        protected virtual IEnumerator DoMatchPhase(PlayerController playerController, Vector2 a, Vector2 b) {
            if (null == BoardController) {
                Debug.LogError ("[GameController] No BoardController was found.");
                yield break;
            }
            CombatLog.Instance.LogStartPhase (Phase.Match);

            playerController.Lock ();
            BoardController.Lock ();

            EncounterSpecialRuleData noMatchRule = ApplicationContextProxy.Encounter.GetSpecialRuleByType (EncounterSpecialRulesType.CannotMatch);
            // Matching is allowed when no CannotMatch rule exists, or when the rule covers neither
            // side acting now. Example: with only the rule's Player flag set, a human swap goes to
            // the else branch and skips straight to combat, while an AI swap still matches.
            if (noMatchRule == null || !(noMatchRule.Opponent == true && !playerController.IsHumanPlayer () || noMatchRule.Player == true && playerController.IsHumanPlayer ())) {
                StatsController.OnBeginSwap();

                CoreTask pTask = CoreTask.Wrap (playerController.DoEnterMatchPhase ());
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                }

                CoreTask pTask2 = CoreTask.Wrap (BoardController.DoSwapGems (a, b));
                if (pTask2.Prime ()) {
                    yield return StartCoroutine (pTask2);
                }

                ReturnObject<int> returnObj = new ReturnObject<int> ();
                // Auto-cast and extra-swap gains are both enabled, with a starting cascade count
                // of 0.
                CoreTask pTask3 = CoreTask.Wrap (DoProcessMatches (returnObj, playerController, true, true));
                if (pTask3.Prime ()) {
                    yield return StartCoroutine (pTask3);
                }

                // A value of 0 means the swap produced no match; swapping the same two gems again
                // restores the board and the player returns to the main phase.
                if (returnObj.Value <= 0) {
                    CoreTask pTask4 = CoreTask.Wrap (BoardController.DoSwapGems (a, b));
                    if (pTask4.Prime ()) {
                        yield return StartCoroutine (pTask4);
                    }
                    CoreTask pTask5 = CoreTask.Wrap (playerController.DoEnterMainPhase (false));
                    if (pTask5.Prime ()) {
                        yield return StartCoroutine (pTask5);
                    }
                    playerController.Unlock ();
                } else {
                    CoreTask pTask6 = CoreTask.Wrap (playerController.DoConsumeSwap ());
                    if (pTask6.Prime ()) {
                        yield return StartCoroutine (pTask6);
                    }

                    // While swaps remain, the "Match Phase" countdown is stopped outside tutorials
                    // and the player goes back to the main phase.
                    if (playerController.HasSwaps ()) {
                        if (ApplicationContextProxy.Encounter.IsTutorial == false) {
                            LoopPreventionSystem.StopCountdown ("Match Phase");
                        }

                        CoreTask pTask7 = CoreTask.Wrap (playerController.DoEnterMainPhase (false));
                        if (pTask7.Prime ()) {
                            yield return StartCoroutine (pTask7);
                        }

                        // One extra swap is logged per remaining swap, so 2 remaining swaps log
                        // two entries; the remaining-swaps popup appears only while the player has
                        // popup uses left.
                        if (returnObj.Value > 0 && playerController.Animated == true) {
                            for (int i = 0; i < playerController.Player.SwapsRemaining; i++) {
                                CombatLog.Instance.LogExtraSwap (playerController.Player);
                            }

                            if (playerController.Player.SwapPopupsRemaining > 0) {
                                playerController.Player.ConsumeSwapPopup ();
                                CoreTask pTask8 = CoreTask.Wrap (playerController.PlayerView.DoAnimateSwapsRemaining (playerController.Player.SwapsRemaining));
                                if (pTask8.Prime ()) {
                                    yield return StartCoroutine (pTask8);
                                }
                            }
                        }

                        playerController.Unlock ();
                    } else {
                        // With no swaps left, the loop-prevention lock countdown is stopped before
                        // combat so it does not keep running across the turn change.
                        if (ApplicationContextProxy.Encounter.IsTutorial == false && Instance.LoopPreventionSystem.IsCountdownRunning () == true) {
                            LoopPreventionSystem.StopCountdown ("LoopPreventionLock");
                        }
                        yield return DoEvaluateSpecialRule (EncounterTutorialEventType.OnBeginCombat);
                        CoreTask pTask9 = CoreTask.Wrap (DoCombatPhase ());
                        if (pTask9.Prime ()) {
                            yield return StartCoroutine (pTask9);
                        }
                    }
                }
                StatsController.OnEndSwap();
            } else {
                // When matching is forbidden, cards may still auto-cast, then the turn goes
                // straight to combat.
                if (Constants.kAutoCast == true) {
                    CoreTask pTask9 = CoreTask.Wrap (playerController.CardController.DoAutoCastCards ());
                    if (pTask9.Prime ()) {
                        yield return StartCoroutine (pTask9);
                    }
                }
                yield return DoEvaluateSpecialRule (EncounterTutorialEventType.OnBeginCombat);
                CoreTask pTask6 = CoreTask.Wrap (DoCombatPhase ());
                if (pTask6.Prime ()) {
                    yield return StartCoroutine (pTask6);
                }
            }

            // Also reached after combat and the next turn's DoBeginTurn, which already unlocked
            // the board, so the board is unlocked in both cases.
            BoardController.Unlock ();
        }

        /// <summary>
        /// Repeats board match resolution until a pass finds no matches, counting cascades from
        /// cascadeStartingNB, and reports the final count through returnObj because a coroutine
        /// cannot return a value. Each cascade processes abilities, the player's match result,
        /// extra swaps, OnMatch triggers, collapse and refill, the possible-swap check, and OnMatch
        /// triggers for each support hit.
        /// </summary>
        protected IEnumerator DoProcessMatches(ReturnObject<int> returnObj, PlayerController playerController, bool autocast = false, bool canGainExtraSwap = false, int cascadeStartingNB = 0) {
            int cascades = cascadeStartingNB;
            bool alreadyWonExtraSwap = false;
            MatchResult matchResult = new MatchResult ();
            List<MatchResult> lMatchResults = new List<MatchResult> ();

            do {
                CoreTask pTask = CoreTask.Wrap (BoardController.DoProcessMatches (playerController));
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                }
                StatsController.OnMatchResult (BoardController.MatchResult);

                matchResult = BoardController.MatchResult;
                if (matchResult.Matches.Count > 0) {
                    // Each cascade restarts the "Match Phase" countdown only in auto-cast calls
                    // outside tutorials.
                    if (autocast == true && ApplicationContextProxy.Encounter.IsTutorial == false) {
                        LoopPreventionSystem.StartCountdown ("Match Phase", true);
                    }
                    cascades++;
                    lMatchResults.Add (matchResult);

                    CoreTask pTask2 = CoreTask.Wrap (DoProcessMatchResultAbilities (matchResult, playerController));
                    if (pTask2.Prime ()) {
                        yield return StartCoroutine (pTask2);
                    }

                    CoreTask pTask3 = CoreTask.Wrap (playerController.DoProcessMatchResult (matchResult));
                    if (pTask3.Prime ()) {
                        yield return StartCoroutine (pTask3);
                    }

                    // Extra swaps can be won at most once per call: once GainSwapsFromMatchResult
                    // returns true, later cascades stop trying. The gain is measured as a
                    // difference, e.g. 1 swap before and 2 after reports 1 extra swap to loop
                    // prevention.
                    if (alreadyWonExtraSwap == false && canGainExtraSwap == true) {
                        int iSwapsRemaining = playerController.Player.SwapsRemaining;
                        alreadyWonExtraSwap = playerController.Player.GainSwapsFromMatchResult (matchResult);
                        int iWonSwaps = playerController.Player.SwapsRemaining - iSwapsRemaining;
                        LoopPreventionSystem.AddExtraSwaps (iWonSwaps);
                    }

                    AbilityEventData abilityEventData = new AbilityEventData ();
                    abilityEventData.TriggerController = playerController;
                    abilityEventData.MatchResult = matchResult;

                    CoreTask pTask4 = CoreTask.Wrap (DoTriggeredAbilities (abilityEventData, TriggerType.OnMatch));
                    if (pTask4.Prime ()) {
                        yield return StartCoroutine (pTask4);
                    }

                    // The growing cascade count is passed to collapse and refill, so the second
                    // cascade refills with 2.
                    CoreTask pTask5 = CoreTask.Wrap (BoardController.DoCollapseAndRefill (cascades, playerController));
                    if (pTask5.Prime ()) {
                        yield return StartCoroutine (pTask5);
                    }

                    CoreTask pTask6 = CoreTask.Wrap (BoardController.DoCheckIfPossibleSwap (playerController, StatsController));
                    if (pTask6.Prime ()) {
                        yield return StartCoroutine (pTask6);
                    }

                    // Each support hit by this cascade also fires its own OnMatch trigger, with an
                    // empty match result and the support card as both source and trigger.
                    foreach (SupportResult pSupport in matchResult.SupportResults) {
                        abilityEventData = new AbilityEventData ();
                        abilityEventData.TriggerController = playerController;
                        abilityEventData.MatchResult = new MatchResult ();
                        abilityEventData.SourceCard = pSupport.Support.Card;
                        abilityEventData.TriggerCard = pSupport.Support.Card;
                        abilityEventData.SourceController = playerController;

                        CoreTask pTask7 = CoreTask.Wrap (DoTriggeredAbilities (abilityEventData, TriggerType.OnMatch));
                        if (pTask7.Prime ()) {
                            yield return StartCoroutine (pTask7);
                        }
                    }
                }
            }
            while (matchResult.Matches.Count > 0);
            // Because the count starts at cascadeStartingNB, a call starting at 1 runs these
            // closing steps and reports at least 1 even when nothing matched.
            if (cascades > 0) {
                CoreTask pTask5 = CoreTask.Wrap (DoDiscardDestoyedCreatures ());
                if (pTask5.Prime ()) {
                    yield return StartCoroutine (pTask5);
                }
                CoreTask pTask6 = CoreTask.Wrap (playerController.CardController.CardHandView.DoDistributeManaEnd ());
                if (pTask6.Prime ()) {
                    yield return StartCoroutine (pTask6);
                }
                CoreTask pTask7 = CoreTask.Wrap (TutorialController.OnCardIsReadyTutorialEvent (playerController));
                if (pTask7.Prime ()) {
                    yield return StartCoroutine (pTask7);
                }
                CoreTask pTask8 = CoreTask.Wrap (TutorialController.OnMatchIsCompletedTutorialEvent (playerController, lMatchResults));
                if (pTask8.Prime ()) {
                    yield return StartCoroutine (pTask8);
                }
                // Auto-casting needs both the global constant and the caller's flag.
                if (Constants.kAutoCast == true && autocast == true) {
                    CoreTask pTask9 = CoreTask.Wrap (playerController.CardController.DoAutoCastCards ());
                    if (pTask9.Prime ()) {
                        yield return StartCoroutine (pTask9);
                    }
                }
                StatsController.OnCascade (cascades);
            }
            returnObj.Value = cascades;
        }

        /// <summary>
        /// Runs combat and the end of turn for the current player, then begins the next turn. The
        /// controller is captured before DoEndTurn, so the until-end-of-turn cleanup and bonus
        /// removal apply to the player whose turn ended, while DoBeginTurn receives whoever Game
        /// names after Game.NextTurn.
        /// </summary>
        protected virtual IEnumerator DoCombatPhase() {
            PlayerController currentPlayerController = GetCurrentPlayerController ();
            CombatLog.Instance.LogStartPhase (Phase.Combat);

            CoreTask pTask = CoreTask.Wrap (currentPlayerController.DoEnterCombatPhase ());
            if (pTask.Prime ()) {
                yield return StartCoroutine (pTask);
            }
            // Combat against the target player happens only when the attacker has at least one
            // creature.
            if (currentPlayerController.Player.Battlefield.Creatures.Count > 0) {

                CoreTask pTask2 = CoreTask.Wrap (currentPlayerController.BattlefieldController.DoCombat (GetTargetPlayerController ()));
                if (pTask2.Prime ()) {
                    yield return StartCoroutine (pTask2);
                }
            }

            CoreTask pTask3 = CoreTask.Wrap (DoEndTurn (GetCurrentPlayerController ()));
            if (pTask3.Prime ()) {
                yield return StartCoroutine (pTask3);
            }

            CoreTask pTask4 = CoreTask.Wrap (DoDestroyUntilEndOfTurnEffects (currentPlayerController));
            if (pTask4.Prime ()) {
                yield return StartCoroutine (pTask4);
            }

            CoreTask pTask5 = CoreTask.Wrap (currentPlayerController.BattlefieldController.DoDiscardDestroyedCreatures ());
            if (pTask5.Prime ()) {
                yield return StartCoroutine (pTask5);
            }
            // Match bonuses lasting until end of turn are dropped, then buffered bonuses are moved
            // into the main list for the next turn.
            currentPlayerController.Player.Planeswalker.MatchBonusPool.RemoveAll (MatchBonusType.UntilEndTurn);
            currentPlayerController.Player.Planeswalker.MatchBonusPool.AddBuffersToMainList ();

            StatsController.OnEndTurn ();

            // In simulation mode the chain stops once Game.Turn reaches the configured iteration
            // count, leaving the next turn unstarted.
            if (Constants.kSimulation == true && Game.Turn >= Constants.kSimulationIterations) {
                yield break;
            }

            UpdateMissions ();//END TURN GAME MISSIONS
            CoreTask pTask6 = CoreTask.Wrap (DoBeginTurn (GetCurrentPlayerController ()));
            if (pTask6.Prime ()) {
                yield return StartCoroutine (pTask6);
            }
        }

        /// <summary>
        /// The tutorial event for the ability click runs before the player and board are locked;
        /// the locks then cover only the cast itself.
        /// </summary>
        private IEnumerator DoCastPlaneswalkerAbility(PlayerController playerController, int index) {
            CoreTask pTask = CoreTask.Wrap (TutorialController.OnPlaneswalkerAbilityClickedTutorialEvent (playerController, index));
            if (pTask.Prime ()) {
                yield return StartCoroutine (pTask);
            }
            playerController.Lock ();
            BoardController.Lock ();

            CoreTask pTask2 = CoreTask.Wrap (playerController.PlaneswalkerAbilityController.DoCastAbility (index));
            if (pTask2.Prime ()) {
                yield return StartCoroutine (pTask2);
            }

            playerController.Unlock ();
            BoardController.Unlock ();
            yield break;
        }

        /// <summary>
        /// Closes a turn: loop prevention restarts outside tutorials, every activated ability of
        /// the ending player loses one cooldown turn (a cooldown of 3 becomes 2), the board and
        /// player end their turns, raids are cleared and Game advances. The lock countdown is
        /// stopped again at the end if it is still running.
        /// </summary>
        protected virtual IEnumerator DoEndTurn(PlayerController playerController) {
            LoopPreventionSystem.ResetCountdown ();
            if (ApplicationContextProxy.Encounter.IsTutorial == false) {
                LoopPreventionSystem.StartCountdown ("LoopPreventionLock", true);
            }

            CombatLog.Instance.LogStartPhase (Phase.Ending);

            List<ActivatedAbility> abilities = GetActivatedAbilities (playerController);
            for (int i = 0; i < abilities.Count; i++) {
                abilities[i].SubtractCooldown (1);
            }
            CoreTask pTask = CoreTask.Wrap (BoardController.DoEndTurn ());
            if (pTask.Prime ()) {
                yield return StartCoroutine (pTask);
            }

            CoreTask pTask2 = CoreTask.Wrap (playerController.DoEndTurn ());
            if (pTask2.Prime ()) {
                yield return StartCoroutine (pTask2);
            }
            playerController.BattlefieldController.ClearRaidsCurrentTurn ();
            Game.NextTurn ();
            if (ApplicationContextProxy.Encounter.IsTutorial == false && Instance.LoopPreventionSystem.IsCountdownRunning () == true) {
                LoopPreventionSystem.StopCountdown ("LoopPreventionLock");
            }
        }

        /// <summary>
        /// Checks the last logged turn's Ending phase; if any entry's source card has spectacle
        /// mana, a spectacle effect is spawned, moved up by 155 units, and waited on until its
        /// particles die. Only the first Ending phase found is examined.
        /// </summary>
        public IEnumerator DoEndTurnVFX() {
            if (CombatLog.Instance != null) {
                CombatLog pCombatLog = CombatLog.Instance;

                bool bTriggeredSpectacle = false;
                BattleLogTurn pBattleLogTurn = pCombatLog.GetTurn (pCombatLog.TurnsCount - 1);
                foreach (var pPhase in pBattleLogTurn.Phases) {
                    if (pPhase.Phase == Phase.Ending) {
                        foreach (var pEntry in pPhase.Entries) {
                            if (pEntry.SourceCard.Mana.HasSpectacleMana) {
                                bTriggeredSpectacle = true;
                                break;
                            }
                        }
                        break;
                    }
                }

                if (bTriggeredSpectacle == true) {
                    var pParticle = GameUtility.SpawnVFX ("Prefab_VFX_Spectacle_Card");
                    if (pParticle != null) {
                        pParticle.Translate (new Vector3 (0, 155, 0));
                        yield return new WaitForParticleDeath (pParticle);
                    }
                }
            }
        }

        /// <summary>
        /// Runs in two passes over every EffectController in the scene: first until-end-of-turn
        /// effects from the source controller are destroyed and both battlefields are refreshed,
        /// then, one frame later, permanent effects whose target condition fails are destroyed.
        /// </summary>
        protected IEnumerator DoDestroyUntilEndOfTurnEffects(PlayerController sourceController) {
            Effects.EffectController[] effectControllers = FindObjectsOfType<Effects.EffectController> ();
            for (int i = 0; i < effectControllers.Length; i++) {
                CoreTask pTask = CoreTask.Wrap (effectControllers[i].DoDestroyUntilEndOfTurnEffects (sourceController));
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                }
            }
            sourceController.BattlefieldController.UpdateView ();
            sourceController.GameController.GetNextPlayerController (sourceController.Player.Id).BattlefieldController.UpdateView ();

            yield return null;

            for (int i = 0; i < effectControllers.Length; i++) {
                CoreTask pTask = CoreTask.Wrap (effectControllers[i].DoDestroyPermanentTargetConditionFail (sourceController));
                if (pTask.Prime ()) {
                    yield return StartCoroutine (pTask);
                }
            }
        }

        /// <summary>
        /// At startup _startTurnTime is still 0, so the timing call reports nothing; at game over
        /// the unfinished turn is reported as the player's or the CPU's according to the winner
        /// flag.
        /// </summary>
        private IEnumerator DoShowVSScreen(bool showEndResults, bool winner) {
            if (_vsScreenController != null) {
                StopCountTurn (winner);
                _vsScreenController.gameObject.SetActive (true);
                yield return StartCoroutine (_vsScreenController.DoShowVSScreen (_playerControllers[GameConstants.PLAYER_INDEX], _playerControllers[GameConstants.OPPONENT_INDEX], showEndResults, winner));
            }

            yield break;
        }

        /// <summary>
        /// Resolves the encounter's special rules for an event, passing a round number and whether
        /// it is the human's turn. The round is floor(Game.Turn / 2) + 1, so turns 0 and 1 give
        /// round 1 and turns 2 and 3 give round 2.
        /// </summary>
        protected IEnumerator DoEvaluateSpecialRule(EncounterTutorialEventType pEvent) {
            CoreTask pTask = null;


            int iTurn = (int)(Mathf.Floor (Game.Turn / 2) + 1);
            List<EncounterSpecialRuleData> lRules = ApplicationContextProxy.Encounter.EvaluateSpecialRule (pEvent, iTurn, this.IsPlayerTurn ());

            foreach (EncounterSpecialRuleData pRule in lRules) {
                // Rules that also target the opponent are repeated for it only at encounter start;
                // on later events only the current player is affected.
                bool bRepeatForOpponent = pEvent == EncounterTutorialEventType.OnEncounterStart && pRule.Opponent == true;
                if (pRule.SpecialRuleType == EncounterSpecialRulesType.SpawnCard) {
                    foreach (string sCardId in pRule.CardIds) {
                        // Ids missing from the cache, because CardFactory returned null in
                        // InitSpecialRules, are skipped silently.
                        Card pCard = m_lCachedCards.ContainsKey(sCardId) ? m_lCachedCards[sCardId] : null;
                        if (null != pCard) {
                            // The cached card is reused, so each firing reassigns its Owner to the
                            // current player and casts it again with a permanent EventCard effect.
                            pCard.Owner = this.GetCurrentPlayerController();

                            EffectController pEffectController = pCard.GetComponent<EffectController>();
                            if (pEffectController != null) {
                                pEffectController.GetOrAddEffect<EventCard>(pCard.Owner, pCard, pCard, DurationType.Permanent);
                            }
                            pTask = CoreTask.Wrap(this.GetCurrentPlayerController().CardController.DoCastCard(pCard, pRule.ShowAnimation, true));
                            if (pTask.Prime()) {
                                yield return StartCoroutine(pTask);
                            }

                            if (bRepeatForOpponent == true) {
                                // The opponent's copy is created fresh from CardFactory, so the
                                // two sides never share a card instance.
                                pCard = SingletonBehaviour<CardFactory>.Instance.CreateCard(sCardId);
                                pCard.Owner = this.GetNextPlayerController();

                                if (pEffectController != null) {
                                    pEffectController.GetOrAddEffect<EventCard>(pCard.Owner, pCard, pCard, DurationType.Permanent);
                                }

                                pTask = CoreTask.Wrap(this.GetNextPlayerController().CardController.DoCastCard(pCard, pRule.ShowAnimation, true));
                                if (pTask.Prime()) {
                                    yield return StartCoroutine(pTask);
                                }
                            }
                        }
                    }
                } else if (pRule.SpecialRuleType == EncounterSpecialRulesType.DrawCard) {
                    // Each listed id leads to one draw by the current player.
                    foreach (string sCardId in pRule.CardIds) {
                        Card pCard = GameUtility.CloneCard(sCardId, this.GetCurrentPlayerController(), true);
                        pTask = CoreTask.Wrap(this.GetCurrentPlayerController().CardController.DoDrawCard(null, false));
                        if (pTask.Prime()) {
                            yield return StartCoroutine(pTask);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends the current turn and begins the next one without a combat phase, reading the
        /// current player again after DoEndTurn has advanced Game.
        /// </summary>
        public IEnumerator DoChangeTurn() {
            Lorrorio.Core.CoreTask pTask3 = Lorrorio.Core.CoreTask.Wrap(DoEndTurn(GetCurrentPlayerController()));
            if (pTask3.Prime()) {
                yield return StartCoroutine(pTask3);
            }
            pTask3 = Lorrorio.Core.CoreTask.Wrap(DoBeginTurn(GetCurrentPlayerController()));
            if (pTask3.Prime()) {
                yield return StartCoroutine(pTask3);
            }
        }

        /// <summary>
        /// Rebuilds the spawn-card cache, creating one card per distinct id across all SpawnCard
        /// rules, then sets the special-mode counters. With both rules (Enrage 5, Supercharge 3)
        /// only legendary counts, starting at 3 with the others at -1; with only Enrage 5, enrage
        /// starts at 5 and the rest are -1.
        /// </summary>
        private void InitSpecialRules() {
            m_lCachedCards.Clear();
            List<EncounterSpecialRule> lRules = ApplicationContextProxy.Encounter.GetSpecialRules();
            foreach (EncounterSpecialRule eRule in lRules) {
                if (eRule.Data.SpecialRuleType == EncounterSpecialRulesType.SpawnCard) {
                    foreach (string sCardId in eRule.Data.CardIds) {
                        if (m_lCachedCards.ContainsKey(sCardId) == true) {
                            continue;
                        }

                        Card pCard = SingletonBehaviour<CardFactory>.Instance.CreateCard(sCardId);
                        if (null != pCard) {
                            m_lCachedCards.Add(sCardId, pCard);
                        }
                    }
                }
            }

            EncounterSpecialRuleData pEnrageRule = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Enrage);
            EncounterSpecialRuleData pSuperchargeRule = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.Supercharge);
            if (pEnrageRule != null && pSuperchargeRule != null) {
                _turnsToLegendary = Mathf.Min(pEnrageRule.Count, pSuperchargeRule.Count);
                _turnsToEnrage = -1;
                _turnsToSupercharge = -1;
            }
            else {
                _turnsToEnrage = pEnrageRule != null ? pEnrageRule.Count : -1;
                _turnsToSupercharge = pSuperchargeRule != null ? pSuperchargeRule.Count : -1;
                _turnsToLegendary = -1;
            }
        }

        /// <summary>
        /// Unscaled time keeps the measurement independent of Time.timeScale.
        /// </summary>
        private void StartCountTurn() {
            _turnDuration = 0;

            _startTurnTime = Time.unscaledTime;
        }

        /// <summary>
        /// Reports the elapsed time, truncated to whole seconds (12.8 becomes 12), unless no turn
        /// has started yet. The argument is the controller about to play, so in a two-player game a
        /// human argument means the finished turn was the CPU's, and it is reported that way.
        /// </summary>
        private void StopCountTurn(PlayerController pCurrentPlayer) {
            if (_startTurnTime == 0) {
                return;
            }

            _turnDuration = Time.unscaledTime - _startTurnTime;

            if (pCurrentPlayer.IsHumanPlayer () == true) {
                MixpanelManager.Instance.TrackCpuTurnDuration((int)_turnDuration);
            } else {
                MixpanelManager.Instance.TrackPlayerTurnDuration((int)_turnDuration);
            }
        }

        /// <summary>
        /// Here the flag names the side directly: true reports a player turn and false a CPU turn.
        /// </summary>
        private void StopCountTurn(bool isPlayer) {
            if (_startTurnTime == 0) {
                return;
            }

            _turnDuration = Time.unscaledTime - _startTurnTime;

            if (isPlayer == true) {
                MixpanelManager.Instance.TrackPlayerTurnDuration((int)_turnDuration);
            } else {
                MixpanelManager.Instance.TrackCpuTurnDuration((int)_turnDuration);
            }
        }
    }
}
