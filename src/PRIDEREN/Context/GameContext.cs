/*
 * Builds a match at runtime: after the card database reports loaded, SetupScene creates one
 * GlobalEventDispatcher and passes it, through its several dispatcher interfaces, to the
 * fullscreen, camera, game, board, player and selector objects it constructs. isBattleSimulation
 * chooses between a standard game (user on the left, encounter opponent on the right) and a
 * simulation (AI bot on the left, animation off); either way the game controller's Initialize
 * coroutine is started last. Scene-assigned left views go to the first player and right views to
 * the opponent. The player factories read ApplicationContextProxy.Encounter, which SetupScene
 * fills with a default for standard games when it is null.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;

using Solmevio.Trigger;

using Lorrorio.Unity.PresentationManager;
using Lorrorio.UI;
using Lorrorio.Core;

namespace PRIDEREN.Context
{
    using AI;
    using Controller;
    using Data;
    using Events;
    using Model;
    using Selectors;
    using View;

    public class GameContext : PresentationStateContext
    {
        [SerializeField]
        ResultView _resultView;

        /// <summary>
        /// Serialized GameContext reference tagged as presentation state context field 0, the same
        /// attribute and index the popup context uses for its layouts.
        /// </summary>
        [SerializeField, PresentationStateContextField(0)]
        GameContext _self;

        #region State Views

        // Player Views

        [SerializeField] UGUIPlaneswalkerView   _leftPlaneswalkerView;
        /// <summary>
        /// Views come in left/right pairs: CreateUser and CreateAIUser wire the left set to the
        /// first player, and CreateOpponent wires the right set to the second.
        /// </summary>
        [SerializeField] UGUIPlaneswalkerView   _rightPlaneswalkerView;
        [SerializeField] PlaneswalkerAbilityView _leftPlaneswalkerAbilityView;
        [SerializeField] PlaneswalkerAbilityView _rightPlaneswalkerAbilityView;
        [SerializeField] UGUIZoneView           _leftZoneView;
        [SerializeField] UGUIZoneView           _rightZoneView;
        [SerializeField] UGUICardHandViewBase   _leftCardHandView;
        /// <summary>
        /// The left mini hand also goes to the camera controller as PlayerMiniHandView, while the
        /// right one is used only by the opponent's card controller.
        /// </summary>
        [SerializeField] UGUIMiniCardHandView   _leftMiniCardHandView;
        [SerializeField] UGUICardHandViewBase   _rightCardHandView;
        [SerializeField] UGUIMiniCardHandView   _rightMiniCardHandView;
        [SerializeField] UGUIBattlefieldView    _leftFieldView;
        [SerializeField] UGUIBattlefieldView    _rightFieldView;
        /// <summary>
        /// Exposed publicly as AnimationParent, so both names refer to this one transform.
        /// </summary>
        [SerializeField] RectTransform _draggedCardParent;
        [SerializeField] RectTransform _battleLogCardParent;

        // Other Views

        [SerializeField] BoardView      _boardView;
        /// <summary>
        /// Given to the camera controller in SetupScene; nothing else here reads it.
        /// </summary>
        [SerializeField] EventTrigger   _fullscreenBlocker;
        /// <summary>
        /// Shared by the camera controller (as PanningZone) and by callers of GetPanningZone, so
        /// both act on the same switch.
        /// </summary>
        [SerializeField] UIDragToControlTweenSwitch _panningZone;
        [SerializeField] UGUIGameControlView _gameControlView;
        [SerializeField] GameMenuEventDispatcher _gameMenuEventDispatcher;
        [SerializeField] Canvas _mainCanvas;
        [SerializeField] ResultController _resultController;
        [SerializeField] UGUITargetSelectionView _targetSelectionView;
        /// <summary>
        /// The single-target and pick-one selection views are used only by the human user's
        /// selector; AI selectors get no view.
        /// </summary>
        [SerializeField] UGUITargetSelectionView _targetSelectionPickOneView;
        /// <summary>
        /// One fullscreen view is shared by the planeswalker ability controllers of both players.
        /// </summary>
        [SerializeField] UGUIPlaneswalkerFullscreenView _planeswalkerFullscreenView;
        [SerializeField] Transform _screenCenterNode;

        #endregion

        [SerializeField] GameObject _backdropPrefab;

        /// <summary>
        /// The VS screen and the three mode views are handed to the GameController only in the
        /// standard setup; the simulation path leaves them unassigned.
        /// </summary>
        [SerializeField] VSScreenController  _vsScreenController;
        [SerializeField] UGUIEnrageView _enrageModeView;
        [SerializeField] UGUIEnrageView _superchargeView;
        [SerializeField] UGUIEnrageView _legendaryView;

        /// <summary>
        /// Read once by SetupScene to choose the setup path, so it has to be set before that
        /// coroutine starts.
        /// </summary>
        public bool isBattleSimulation = false;

        /// <summary>
        /// Set in Awake to the context that woke most recently and set to null in OnDestroy without
        /// checking which context is being destroyed.
        /// </summary>
        public static GameContext Instance = null;

        public GameContext()
        { }

        public GameObject BackdropPrefab
        {
            get { return _backdropPrefab; }
        }

        /// <summary>
        /// Returns the dragged-card parent under the name callers use for animated objects.
        /// </summary>
        public RectTransform AnimationParent
        {
            get { return _draggedCardParent; }
        }

        public RectTransform BattleLogCardParent
        {
            get { return _battleLogCardParent; }
        }

        public Transform ScreenCenterNode
        {
            get { return _screenCenterNode; }
        }

        public UGUICardHandViewBase GetLeftCardHandView()
        {
            return _leftCardHandView;
        }

        public UIDragToControlTweenSwitch GetPanningZone()
        {
            return _panningZone;
        }

        /// <summary>
        /// Meant to be run as a coroutine: it yields one frame per poll until the card database is
        /// loaded, then builds the whole scene in a single frame. The game's own Initialize runs on
        /// the CoroutineHelper singleton, so this coroutine ends right after starting it and does
        /// not wait for initialization. If the database is already loaded, no frame passes before
        /// setup.
        /// </summary>
        public IEnumerator SetupScene()
        {
            var cardDB = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>();
            // Polls once per frame with no timeout; if Loaded never becomes true, the scene is
            // never built.
            while (!cardDB.Loaded)
            {
                yield return null;
            }

            // One dispatcher instance serves every event interface: it is passed as the
            // fullscreen, game, board and player dispatcher below, so all listeners share one
            // event stream.
            var dispatcher = new GlobalEventDispatcher();
            // The fullscreen controller gets the same dispatcher for both of its roles and lives
            // on its own new GameObject.
            var fullscreenController = CreateFullscreen(dispatcher, dispatcher);
            // Camera
            var cameraController = CreateGameCamera(dispatcher);
            // The camera needs both zone views, the canvas and the blocker before any player is
            // created, because the player factories hand this camera controller to each
            // PlayerController.
            cameraController.LeftZoneView = _leftZoneView;
            cameraController.RightZoneView = _rightZoneView;
            cameraController.MainCanvas = _mainCanvas;
            cameraController.FullscreenBlocker = _fullscreenBlocker;
            // The game control view gets the dispatcher on both setup paths.
            _gameControlView.dispatcher = dispatcher;

            // Game
            GameController controller;
            // Standard games use encounter data and the human user; simulations use the bot data
            // of a BattleSimulatorController.
            if (!isBattleSimulation)
            {
                // With no encounter chosen, the default is the first encounter of the plane at
                // index 1, which requires at least two planes and at least one encounter in that
                // plane. CreateUser and CreateOpponent read the encounter right after this.
                if (ApplicationContextProxy.Encounter == null)
                {
                    ApplicationContextProxy.Encounter = ApplicationContextProxy.UserProfile.Progression.GetPlanes()[1].GetEncounters()[0];
                }
                controller = SetupStandardGame(dispatcher, cameraController);

                // The encounter-start trigger fires only for standard games, after all players and
                // views are wired.
                OktTriggerManager.TriggerEvent(GAME_TRIGGER_EVENTS.OnEncounterStart);
            }
            else
            {
                // The simulation path skips both the default-encounter fallback and the
                // encounter-start trigger.
                controller = SetupBattleSimulation(dispatcher, cameraController);
            }

            // Start game
            SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(controller.Initialize());
        }

        /// <summary>
        /// Order matters: the game controller is made first, then the board, then the two players
        /// (user at index 0, opponent at index 1), and only then are the players registered and
        /// their planeswalker art requested.
        /// </summary>
        GameController SetupStandardGame(GlobalEventDispatcher dispatcher, CameraController cameraController)
        {
            // Game
            var controller = CreateGame(dispatcher);

            // These references are assigned on the freshly created controller before any player
            // exists.
            controller.GameMenuEventDispatcher = this._gameMenuEventDispatcher;
            controller.CameraController = cameraController;
            controller.VSScreenController = this._vsScreenController;
            controller.EnrageModeView = this._enrageModeView;
            controller.SuperchargeModeView = this._superchargeView;
            controller.LegendaryModeView = this._legendaryView;

            // Board
            CreateBoard(dispatcher, dispatcher);

            // Result controller
            _resultController.GameMenuEventDispatcher = this._gameMenuEventDispatcher;

            // Players
            var players = new List<PlayerController>();
            // The user must come first and the opponent second, because the animation switches and
            // SetPlayerControllers below rely on index 0 and index 1.
            players.Add(CreateUser(dispatcher, cameraController));
            players.Add(CreateOpponent(dispatcher, cameraController));

            // When the animation constant is set, the player, card, mana, battlefield and board
            // controllers are switched off. Unlike the simulation path, the ability controllers
            // and the VFX factory keep their animation flags.
            if (Constants.kDisableAnimation)
            {
                players[0].Animated = false;
                players[0].CardController.Animated = false;
                players[0].ManaController.Animated = false;
                players[0].BattlefieldController.Animated = false;

                players[1].Animated = false;
                players[1].CardController.Animated = false;
                players[1].ManaController.Animated = false;
                players[1].BattlefieldController.Animated = false;

                controller.BoardController.Animated = false;
            }

            // Stats and tutorial components are attached to the game controller's own GameObject,
            // so they share its lifetime.
            controller.gameObject.AddComponent<StatsController>();

            controller.gameObject.AddComponent<TutorialController>();

            // Players are registered only after all their sub-controllers and views are assigned
            // by the Create methods.
            controller.SetPlayerControllers(players.ToArray());

            // For each of the two players, two texture requests are made: one for the
            // planeswalker's game-scene art and one for its art id, both resolved through the
            // planeswalker's series. Two players give four requests in total.
            for (int i = 0; i < players.Count; i++)
            {
                var player = players[i].Player.Planeswalker;
                // The request objects are not stored; only their construction happens here, with a
                // false flag and a null callback.
                new ArtManager.Texture2DRequest(player.ArtGameScene, ArtManager.GetPlaneswalkerArtPath(player.Data.Series, player.ArtGameScene), false, null);
                new ArtManager.Texture2DRequest(player.Art.ArtId, ArtManager.GetPlaneswalkerArtPath(player.Data.Series, player.Art.ArtId), false, null);
            }
            return controller;
        }

        /// <summary>
        /// Builds a simulation match: a new "Simulation" GameObject carries a
        /// BattleSimulatorController, which stands in for CreateGame, and two fully AI players are
        /// wired with every animation flag turned off.
        /// </summary>
        GameController SetupBattleSimulation(GlobalEventDispatcher dispatcher, CameraController cameraController)
        {
            var obj = new GameObject("Simulation");
            var controller = obj.AddComponent<BattleSimulatorController>();
            // InitializeEncounter runs before the game model and the dispatcher are assigned.
            controller.InitializeEncounter();

            // These assignments mirror CreateGame, but on the simulator controller instead of a
            // plain GameController.
            controller.Game = Model.Game.Create();
            controller.Dispatcher = dispatcher;
            controller.GameMenuEventDispatcher = this._gameMenuEventDispatcher;

            controller.CameraController = cameraController;

            // Board
            CreateBoard(dispatcher, dispatcher);

            // Result controller
            _resultController.GameMenuEventDispatcher = this._gameMenuEventDispatcher;

            // Players
            var players = new List<PlayerController>();
            // CreateAIUser finds its bot data through FindObjectOfType<BattleSimulatorController>,
            // so it depends on the controller created above already being in the scene.
            players.Add(CreateAIUser(dispatcher, cameraController));
            players.Add(CreateOpponent(dispatcher, cameraController));

            // Unlike the standard path's animation switch, the planeswalker ability controllers
            // are turned off here too.
            players[0].Animated = false;
            players[0].CardController.Animated = false;
            players[0].ManaController.Animated = false;
            players[0].BattlefieldController.Animated = false;
            players[0].PlaneswalkerAbilityController.Animated = false;

            players[1].Animated = false;
            players[1].CardController.Animated = false;
            players[1].ManaController.Animated = false;
            players[1].BattlefieldController.Animated = false;
            players[1].PlaneswalkerAbilityController.Animated = false;

            // FindObjectOfType requires a VFXFactory to be active in the scene; without one, this
            // line throws a null reference.
            FindObjectOfType<VFXFactory>().Animated = false;

            controller.BoardController.Animated = false;

            controller.gameObject.AddComponent<StatsController>();

            controller.gameObject.AddComponent<TutorialController>();

            controller.SetPlayerControllers(players.ToArray());

            return controller;
        }

        /// <summary>
        /// The base Awake runs before Instance is set; the hash code in the log tells apart several
        /// contexts awakened over time.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            Debug.Log("Awake gamecontext : " + GetHashCode());
            Instance = this;
        }

        /// <summary>
        /// Instance is cleared before the base teardown runs.
        /// </summary>
        public override void OnDestroy()
        {
            Instance = null;
            Debug.Log("Destroy gamecontext : " + GetHashCode());
            base.OnDestroy();
        }

        /// <summary>
        /// The player name comes from the planeswalker; callers set Username separately after this
        /// returns.
        /// </summary>
        public PlayerDefinition CreatePlayerDefinition(Planeswalker currentPlaneswalker, Deck deck)
        {
            var playerDef = new PlayerDefinition
            {
                Planeswalker = currentPlaneswalker,
                Name = currentPlaneswalker.Name,
                Deck = deck
            };

            return playerDef;
        }

        /// <summary>
        /// Requests card art for every card id in the deck, plus the art of the card each one
        /// transforms into. Ids with no database entry, or entries lacking CardData or CardArtData,
        /// are skipped. For example, a deck of three found cards where one has a TransformId makes
        /// four requests, all with the flag true and a null callback.
        /// </summary>
        public static void LoadDeckArt(Deck deck)
        {
            var cardDB = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>();

            for (int i = 0; i < deck.Cards.Count; i++)
            {
                var card = cardDB.GetCard(deck.Cards[i]);
                if (card == null)
                    continue;
                var cardData = card.GetComponent<CardData>();
                var artData = card.GetComponent<CardArtData>();
                if (cardData == null || artData == null)
                    continue;
                new ArtManager.Texture2DRequest(artData.ArtId, ArtManager.GetCardArtPath(cardData.Series.ToString(), artData.ArtId), true, null);

                // Only cards with a non-empty TransformId trigger the second lookup; the
                // transformed card's own TransformId is not followed further.
                if (!string.IsNullOrEmpty(cardData.TransformId))
                {
                    card = cardDB.GetCard(cardData.TransformId);
                    // Here continue moves on to the next deck entry, because the base card's art
                    // was already requested above.
                    if (card == null)
                        continue;
                    cardData = card.GetComponent<CardData>();
                    artData = card.GetComponent<CardArtData>();
                    if (cardData == null || artData == null)
                        continue;
                    new ArtManager.Texture2DRequest(artData.ArtId, ArtManager.GetCardArtPath(cardData.Series.ToString(), artData.ArtId), true, null);
                }
            }
        }

        #region Previous Bootstrapper logic

        /// <summary>
        /// Creates the fullscreen controller on its own GameObject with separate fullscreen and
        /// game dispatcher slots, which SetupScene fills with one shared instance.
        /// </summary>
        FullscreenController CreateFullscreen(IFullscreenEventDispatcher fullscreenDispatcher, IGameEventDispatcher gameDispatcher)
        {
            var fullscreenObj = new GameObject("FullscreenController");
            var fullscreenController = fullscreenObj.AddComponent<FullscreenController>();
            fullscreenController.dispatcher = fullscreenDispatcher;
            fullscreenController.gameDispatcher = gameDispatcher;
            return fullscreenController;
        }

        /// <summary>
        /// The camera controller gets the panning zone and the left mini hand; SetupScene adds the
        /// zone views, canvas and blocker afterwards.
        /// </summary>
        CameraController CreateGameCamera(IFullscreenEventDispatcher dispatcher)
        {
            var cameraObj = new GameObject("CameraController");
            var cameraController = cameraObj.AddComponent<CameraController>();
            cameraController.PanningZone = _panningZone;
            cameraController.PlayerMiniHandView = _leftMiniCardHandView;
            cameraController.fullscreenDispatcher = dispatcher;

            return cameraController;
        }

        /// <summary>
        /// Wraps a new Game model in a GameController on its own "Game" GameObject.
        /// </summary>
        GameController CreateGame(IGameEventDispatcher dispatcher)
        {
            var gameObj = new GameObject("Game");
            var controller = gameObj.AddComponent<GameController>();
            controller.Game = Model.Game.Create();
            controller.Dispatcher = dispatcher;
            return controller;
        }

        /// <summary>
        /// Adds the BoardController to this context's own GameObject rather than to a new one, so
        /// every call adds one more component here. The board view gets the same board dispatcher
        /// as the controller.
        /// </summary>
        BoardController CreateBoard(IBoardEventDispatcher boardEventDispatcher, IFullscreenEventDispatcher fullscreenEventDispatcher)
        {
            var controller = this.gameObject.AddComponent<BoardController>();
            controller.Board = Board.Create();
            controller.BoardView = _boardView;
            controller.BoardEventDispatcher = boardEventDispatcher;
            controller.FullscreenEventDispatcher = fullscreenEventDispatcher;
            controller.BoardView.BoardEventDispatcher = boardEventDispatcher;

            return controller;
        }

        /// <summary>
        /// Builds the human player on the left. The deck is a static deck when the encounter has a
        /// StaticDeck rule with at least one card id, and otherwise the encounter's selected deck.
        /// A StaticPlaneswalker rule replaces the selected planeswalker with a locked one built
        /// from the database.
        /// </summary>
        PlayerController CreateUser(GlobalEventDispatcher dispatcher, CameraController cameraController)
        {
            var obj = new GameObject("Player");
            var controller = obj.AddComponent<PlayerController>();

            PlayerDefinition playerDef;
            var staticPlaneswalkerRules = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.StaticPlaneswalker);
            var staticDeckRules = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.StaticDeck);
            Deck staticDeck = null;
            // All three checks must hold: a rule that is present but has a null or empty card list
            // falls back to the selected deck.
            if (staticDeckRules != null && staticDeckRules.CardIds != null && staticDeckRules.CardIds.Count > 0)
            {
                staticDeck = CreateStaticDeck(staticDeckRules);
            }
            var used_deck = staticDeck != null ? staticDeck : ApplicationContextProxy.Encounter.SelectedDeck;
            if (staticPlaneswalkerRules != null)
            {
                // Combines the database entry for the rule's static id with the rule's own
                // planeswalker data.
                var planeswalker = new Planeswalker(ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(staticPlaneswalkerRules.Planeswalker.StaticId), staticPlaneswalkerRules.Planeswalker, false);
                planeswalker.Locked = true;
                // Writes the static planeswalker's id into the chosen deck's info; when no static
                // deck applies, this changes the encounter's selected deck object itself.
                used_deck.Info.PlaneswalkerId = planeswalker.StaticId;
                playerDef = CreatePlayerDefinition(planeswalker, used_deck);
            }
            else
            {
                playerDef = CreatePlayerDefinition(ApplicationContextProxy.Encounter.SelectedPlaneswalker, used_deck);
            }
            // The user's name comes from the profile, overriding nothing, since
            // CreatePlayerDefinition sets only Name.
            playerDef.Username = ApplicationContextProxy.UserProfile.Username;

            // Controller

            var player = obj.AddComponent<Player>();
            // The user is initialized with true and the opponent with false; CreateAIUser also
            // passes true for the bot on the left.
            player.Init(playerDef, controller, true);
            controller.Player = player;

            // View

            _leftZoneView.HandView = _leftCardHandView;
            // The hand view must be linked to the zone view before the card controller takes both
            // below.
            _leftCardHandView.ShowDrawnCard = true;
            // Each player gets a new player view from the factory, while the planeswalker, zone
            // and hand views are scene objects fixed per side.
            controller.PlayerView = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePlayerView();
            controller.PlaneswalkerView = _leftPlaneswalkerView;
            controller.PlaneswalkerView.IsLeft = true;
            controller.CameraController = cameraController;
            // Board highlighting during the turn is enabled only for the left player.
            controller.ShouldHighlightBoardDuringTurn = true;

            // When the simulation constant is set, the user is driven by an AI simulation
            // controller and an AI selector; otherwise by user input and the on-screen selection
            // views.
            if (Constants.kSimulation)
            {
                var aiObj = new GameObject("AI");
                aiObj.transform.SetParent(obj.transform, false);
                var aiController = obj.AddComponent<AISimulationController>();
                aiController.Dispatcher = dispatcher;
                // Uses the same empty-name lookup that the opponent falls back to when the
                // encounter names no gem swap resolver.
                aiController.GemSwapResolver = SingletonBehaviour<AIFactory>.Instance.GetGemSwapResolver(string.Empty);
                var aiInputSelectorController = CreateAIInputSelector(controller);
                controller.Selector = aiInputSelectorController;
            }
            else
            {
                // The selector is created first and assigned to the controller before the input
                // controller is added.
                var inputSelectorController = CreateUserInputSelector(controller, dispatcher);

                controller.Selector = inputSelectorController;

                var aiObj = new GameObject("AI");
                aiObj.transform.SetParent(obj.transform, false);
                var userInputController = obj.AddComponent<UserInputController>();
                userInputController.Dispatcher = dispatcher;
                userInputController.GemSwapResolver = SingletonBehaviour<AIFactory>.Instance.GetGemSwapResolver(string.Empty);
            }

            // @Controller-Mana
            var manaController = obj.AddComponent<ManaController>();
            // The mana pool component sits on the player object, and its view is the first
            // UGUIManaPoolView found under the left planeswalker view.
            manaController.ManaPool = obj.AddComponent<ManaPool>();
            manaController.ManaPoolView = _leftPlaneswalkerView.GetComponentInChildren<UGUIManaPoolView>();

            // @Controller-battlefield
            var battlefieldController = obj.AddComponent<BattlefieldController>();
            // The battlefield model comes from the Player component initialized above, so Init
            // must run before this.
            battlefieldController.Battlefield = player.Battlefield;
            battlefieldController.BattlefieldView = _leftFieldView;
            // The left battlefield view shares the global dispatcher for fullscreen events.
            battlefieldController.BattlefieldView.fullscreenDispatcher = dispatcher;

            // @Controller-card
            var cardController = obj.AddComponent<CardController>();
            cardController.Player = player;
            cardController.ZoneView = _leftZoneView;
            cardController.CardHandView = _leftCardHandView;
            cardController.MiniCardHandView = _leftMiniCardHandView;

            // The ability controller uses playerDef.Planeswalker, which is the locked static
            // planeswalker when that rule applies.
            var planeswalkerAbiltyController = obj.AddComponent<PlaneswalkerAbilityController>();
            planeswalkerAbiltyController.PlaneswalkerAbilityPool = obj.AddComponent<PlaneswalkerAbilityPool>();
            planeswalkerAbiltyController.PlaneswalkerAbilityView = _leftPlaneswalkerAbilityView;
            planeswalkerAbiltyController.Dispatcher = dispatcher;
            planeswalkerAbiltyController.Planeswalker = playerDef.Planeswalker;
            planeswalkerAbiltyController.PlaneswalkerFullscreenView = _planeswalkerFullscreenView;

            // These assignments go through cardController.CardHandView, so they work only after
            // the hand view is set above.
            cardController.CardHandView.Dispatcher = dispatcher;
            cardController.CardHandView.FullscreenEventDispatcher = dispatcher;
            return controller;
        }

        /// <summary>
        /// Wraps the rule's card ids in a new deck entity with a fresh GUID and a DeckData
        /// component, and marks the deck as fake.
        /// </summary>
        public static Deck CreateStaticDeck(EncounterSpecialRuleData staticDeckRules)
        {
            var obj = new Entity(System.Guid.NewGuid());

            obj.AddComponent<DeckData>();
            var info = new DeckInfo { Cards = staticDeckRules.CardIds };

            var deck = new Deck(obj, info);
            deck.MarkAsFake(true);
            return deck;
        }

        /// <summary>
        /// The human selector gets the fullscreen dispatcher, its player controller, and both
        /// target selection views.
        /// </summary>
        UserInputSelector CreateUserInputSelector(PlayerController player, IFullscreenEventDispatcher dispatcher)
        {
            var obj = new GameObject("UserInputSelector");
            var selector = obj.AddComponent<UserInputSelector>();
            selector.FullscreenEventDispatcher = dispatcher;
            selector.PlayerController = player;
            selector.View = _targetSelectionView;
            selector.PickOneView = _targetSelectionPickOneView;
            return selector;
        }

        /// <summary>
        /// AI selectors get only their player controller.
        /// </summary>
        AIInputSelector CreateAIInputSelector(PlayerController player)
        {
            var obj = new GameObject("AIInputSelector");
            var selector = obj.AddComponent<AIInputSelector>();
            selector.PlayerController = player;
            return selector;
        }

        /// <summary>
        /// Builds the right-side opponent from the encounter's opponent planeswalker and deck.
        /// Outside simulation it is driven by an AIInputController whose resolvers come from names
        /// stored on the encounter.
        /// </summary>
        PlayerController CreateOpponent(GlobalEventDispatcher dispatcher, CameraController cameraController)
        {
            var obj = new GameObject("Opponent");
            var controller = obj.AddComponent<PlayerController>();
            var currentEncounter = ApplicationContextProxy.Encounter;
            var playerDef = CreatePlayerDefinition(currentEncounter.OpponentPlaneswalker, currentEncounter.OpponentDeck);
            
            // In PvP the opponent is shown under the leaderboard entry's name; otherwise Username
            // is left as CreatePlayerDefinition produced it.
            if (ApplicationContextProxy.Encounter.IsPvP)
            {
                playerDef.Username = ApplicationContextProxy.Encounter.Match.LeaderboardEntry.Name;
            }
            
            // Controller

            var player = obj.AddComponent<Player>();
            player.Init(playerDef, controller, false);
            controller.Player = player;

            // View

            _rightZoneView.HandView = _rightCardHandView;
            // Showing a card fullscreen when it is cast is enabled only for the opponent's hand.
            _rightCardHandView.ShowFullscreenOnCast = true;
            _rightCardHandView.ShowDrawnCard = true;
            controller.PlayerView = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePlayerView();
            controller.PlaneswalkerView = _rightPlaneswalkerView;
            controller.PlaneswalkerView.IsLeft = false;
            controller.CameraController = cameraController;
            controller.ShouldHighlightBoardDuringTurn = false;

            if (Constants.kSimulation)
            {
                var aiObj = new GameObject("AI");
                aiObj.transform.SetParent(obj.transform, false);
                var aiController = obj.AddComponent<AISimulationController>();
                aiController.Dispatcher = dispatcher;
                aiController.GemSwapResolver = SingletonBehaviour<AIFactory>.Instance.GetGemSwapResolver(string.Empty);
                var aiInputSelectorController = CreateAIInputSelector(controller);
                controller.Selector = aiInputSelectorController;
            }
            else
            {
                var aiObj = new GameObject("AI");
                aiObj.transform.SetParent(obj.transform, false);
                var aiInputController = obj.AddComponent<AIInputController>();
                aiInputController.Dispatcher = dispatcher;
                // The card swap resolver always uses the empty-name lookup; no encounter setting
                // is read for it.
                aiInputController.CardSwapResolver = SingletonBehaviour<AIFactory>.Instance.GetCardSwapResolver(string.Empty);
                // The gem swap and ability resolvers each fall back to the empty-name lookup when
                // there is no encounter or its resolver name is empty. For example, an empty
                // result from GetAIGemSwapResolver leads to GetGemSwapResolver(string.Empty).
                if (ApplicationContextProxy.Encounter == null || string.IsNullOrEmpty(ApplicationContextProxy.Encounter.GetAIGemSwapResolver()))
                {
                    aiInputController.GemSwapResolver = SingletonBehaviour<AIFactory>.Instance.GetGemSwapResolver(string.Empty);
                }
                else
                {
                    aiInputController.GemSwapResolver = SingletonBehaviour<AIFactory>.Instance.GetGemSwapResolver(ApplicationContextProxy.Encounter.GetAIGemSwapResolver());
                }

                if (ApplicationContextProxy.Encounter == null || string.IsNullOrEmpty(ApplicationContextProxy.Encounter.GetAIPlaneswalkerAbilitiesResolver()))
                {
                    aiInputController.PlaneswalkerAbilityResolver = SingletonBehaviour<AIFactory>.Instance.GetPlaneswalkerAbilityResolver(string.Empty);
                }
                else
                {
                    aiInputController.PlaneswalkerAbilityResolver = SingletonBehaviour<AIFactory>.Instance.GetPlaneswalkerAbilityResolver(ApplicationContextProxy.Encounter.GetAIPlaneswalkerAbilitiesResolver());
                }

                // The vanguard resolver follows the same fallback, using the name read once into a
                // local.
                var VanguardAbilityResolver = ApplicationContextProxy.Encounter.GetVanguardAbilityResolver();
                if (ApplicationContextProxy.Encounter == null || string.IsNullOrEmpty(VanguardAbilityResolver))
                {
                    aiInputController.VanguardAbilityResolver = SingletonBehaviour<AIFactory>.Instance.GetVanguardAbilityResolver(string.Empty);
                }
                else
                {
                    aiInputController.VanguardAbilityResolver = SingletonBehaviour<AIFactory>.Instance.GetVanguardAbilityResolver(VanguardAbilityResolver);
                }

                var aiInputSelectorController = CreateAIInputSelector(controller);
                controller.Selector = aiInputSelectorController;
            }

            // @Controller-Mana
            var manaController = obj.AddComponent<ManaController>();
            manaController.ManaPool = obj.AddComponent<ManaPool>();
            manaController.ManaPoolView = _rightPlaneswalkerView.GetComponentInChildren<UGUIManaPoolView>();

            // @Controller-battlefield
            var battlefieldController = obj.AddComponent<BattlefieldController>();
            battlefieldController.Battlefield = player.Battlefield;
            battlefieldController.BattlefieldView = _rightFieldView;
            battlefieldController.BattlefieldView.fullscreenDispatcher = dispatcher;

            // @Controller-card
            var cardController = obj.AddComponent<CardController>();
            cardController.Player = player;
            cardController.ZoneView = _rightZoneView;
            cardController.CardHandView = _rightCardHandView;
            cardController.MiniCardHandView = _rightMiniCardHandView;

            var planeswalkerAbiltyController = obj.AddComponent<PlaneswalkerAbilityController>();
            planeswalkerAbiltyController.PlaneswalkerAbilityPool = obj.AddComponent<PlaneswalkerAbilityPool>();
            planeswalkerAbiltyController.PlaneswalkerAbilityView = _rightPlaneswalkerAbilityView;
            // Only the right ability view has isLeftView set here, to false.
            planeswalkerAbiltyController.PlaneswalkerAbilityView.isLeftView = false;
            planeswalkerAbiltyController.Dispatcher = dispatcher;
            planeswalkerAbiltyController.Planeswalker = playerDef.Planeswalker;
            planeswalkerAbiltyController.PlaneswalkerFullscreenView = _planeswalkerFullscreenView;

            cardController.CardHandView.Dispatcher = dispatcher;
            cardController.CardHandView.FullscreenEventDispatcher = dispatcher;
            return controller;
        }

        /// <summary>
        /// Builds the left player for a simulation from the first bot of the
        /// BattleSimulatorController in the scene. Its planeswalker is the bot's current one from a
        /// collection built from the bot's data.
        /// </summary>
        PlayerController CreateAIUser(GlobalEventDispatcher dispatcher, CameraController cameraController)
        {
            var obj = new GameObject("Player");
            var controller = obj.AddComponent<PlayerController>();

            PlayerDefinition playerDef;
            var simulation = GameObject.FindObjectOfType<BattleSimulatorController>();
            var playerInfo = simulation.FirstBot;
            var collection = new Collection(playerInfo.Collection, true);
            var currentPlaneswalker = collection.GetPlaneswalker(playerInfo.CurrentPlaneswalker);
            // Uses the planeswalker's first default custom deck, so at least one must exist.
            var deck = currentPlaneswalker.GetDeck(currentPlaneswalker.Data.DefaultCustomDecks[0]);
            playerDef = CreatePlayerDefinition(currentPlaneswalker, deck);

            // Controller

            var player = obj.AddComponent<Player>();
            player.Init(playerDef, controller, true);
            controller.Player = player;

            // View

            _leftZoneView.HandView = _leftCardHandView;
            _leftCardHandView.ShowDrawnCard = true;
            controller.PlayerView = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePlayerView();
            controller.PlaneswalkerView = _leftPlaneswalkerView;
            controller.CameraController = cameraController;
            controller.ShouldHighlightBoardDuringTurn = true;

            // Unlike CreateUser, the selector is always an AI selector here.
            var aiInputSelectorController = CreateAIInputSelector(controller);
            controller.Selector = aiInputSelectorController;

            var aiObj = new GameObject("AI");
            aiObj.transform.SetParent(obj.transform, false);
            var aiInputController = obj.AddComponent<AIInputController>();
            aiInputController.Dispatcher = dispatcher;
            aiInputController.CardSwapResolver = SingletonBehaviour<AIFactory>.Instance.GetCardSwapResolver(string.Empty);
            // Gem swap and ability resolvers always use the empty-name lookup; no encounter
            // setting is read for this bot.
            aiInputController.GemSwapResolver = SingletonBehaviour<AIFactory>.Instance.GetGemSwapResolver(string.Empty);
            aiInputController.PlaneswalkerAbilityResolver = SingletonBehaviour<AIFactory>.Instance.GetPlaneswalkerAbilityResolver(string.Empty);

            // @Controller-Mana
            var manaController = obj.AddComponent<ManaController>();
            manaController.ManaPool = obj.AddComponent<ManaPool>();
            // The bot takes the same left-side mana, battlefield, hand and ability views as the
            // human user does in a standard game.
            manaController.ManaPoolView = _leftPlaneswalkerView.GetComponentInChildren<UGUIManaPoolView>();

            // @Controller-battlefield
            var battlefieldController = obj.AddComponent<BattlefieldController>();
            battlefieldController.Battlefield = player.Battlefield;
            battlefieldController.BattlefieldView = _leftFieldView;
            battlefieldController.BattlefieldView.fullscreenDispatcher = dispatcher;

            // @Controller-card
            var cardController = obj.AddComponent<CardController>();
            cardController.Player = player;
            cardController.ZoneView = _leftZoneView;
            cardController.CardHandView = _leftCardHandView;
            cardController.MiniCardHandView = _leftMiniCardHandView;

            var planeswalkerAbiltyController = obj.AddComponent<PlaneswalkerAbilityController>();
            planeswalkerAbiltyController.PlaneswalkerAbilityPool = obj.AddComponent<PlaneswalkerAbilityPool>();
            planeswalkerAbiltyController.PlaneswalkerAbilityView = _leftPlaneswalkerAbilityView;
            planeswalkerAbiltyController.Dispatcher = dispatcher;
            planeswalkerAbiltyController.Planeswalker = playerDef.Planeswalker;
            planeswalkerAbiltyController.PlaneswalkerFullscreenView = _planeswalkerFullscreenView;

            cardController.CardHandView.Dispatcher = dispatcher;
            cardController.CardHandView.FullscreenEventDispatcher = dispatcher;
            return controller;
        }

        #endregion
    }
}
