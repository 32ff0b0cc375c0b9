/*
 * Couples the Board model with its BoardView and with the turn, support, ability and gem-effect
 * flows that drive them. Most Do* coroutines change the Board first, then play a matching view
 * animation only when Animated is set, and then call UpdateView so the view catches up with the
 * model. An animation is waited on only when CoreTask.Prime returns true. Initialize must run
 * after Board, BoardView and BoardEventDispatcher are assigned, and its help listener is removed
 * again in OnDestroy. Board.Gems is a flat list indexed y * Width + x, while BoardView.GemViews is
 * indexed [x, y], so the lookup helpers convert between the two.
 */
using Lorrorio.Core;
using Lorrorio.UI;
using PRIDEREN.AI;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.View;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
    public class BoardController : ControllerBase
    {
        /// <summary>
        /// Only Lock and Unlock change this flag, and Locked exposes it; the shown code itself
        /// never reads it.
        /// </summary>
        private bool _locked;
        /// <summary>
        /// Holds the result of the most recent DoProcessMatches call; DoDestroyGemsAction keeps its
        /// own local result and leaves this one alone.
        /// </summary>
        private MatchResult _matchResult;
        private VFXFactory _vfxFactory;
        private AIFactory _aiFactory;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it refers to whichever instance woke last.
        /// </summary>
        public static BoardController Instance;
        
        #region Accessors

        public Board Board { get; set; }

        public BoardView BoardView { get; set; }

        public IBoardEventDispatcher BoardEventDispatcher { get; set; }

        public IFullscreenEventDispatcher FullscreenEventDispatcher { get; set; }

        public MatchResult MatchResult { get { return _matchResult; } }

        public bool Locked { get { return _locked; } }

        #endregion

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// ApplicationContextProxy.Encounter is read here without a null check, so an encounter
        /// must already be active when this runs.
        /// </summary>
        public void Initialize()
        {
            _vfxFactory =  VFXFactory.Instance;
            _aiFactory = FindObjectOfType<AIFactory>();

            // The non-forced refresh runs before the view is given explicit dimensions and gems;
            // the SetWidth, SetHeight and SetGems calls that follow then size and fill the view
            // directly from the model.
            UpdateView(false);

            BoardView.SetWidth(Board.Width);
            BoardView.SetHeight(Board.Height);
            BoardView.SetGems(Board.Gems);

            // A background is loaded only when the environment names one; an empty name leaves the
            // view's default.
            if (!string.IsNullOrEmpty(ApplicationContextProxy.Encounter.Environment.Background))
                this.LoadBackground();

            if (!string.IsNullOrEmpty(ApplicationContextProxy.Encounter.Environment.Particles))
            {
                // The Particles string is used as a Resources path, and the as-cast yields null
                // when the loaded asset is not a GameObject.
                var particleSystemPrefab = Resources.Load(ApplicationContextProxy.Encounter.Environment.Particles) as GameObject;
                BoardView.CreateParticles(particleSystemPrefab);
            }

            BoardEventDispatcher.OnShowHelp.AddListener(OnShowHelp);
        }

        void OnDestroy()
        {
            BoardEventDispatcher.OnShowHelp.RemoveListener(OnShowHelp);
            Instance = null;
        }

        /// <summary>
        /// If the texture comes back null, the load is retried on the next frame, again and again,
        /// until a texture arrives or the component is destroyed or disabled. The this != null test
        /// uses Unity's destroyed-object check, so no coroutine is started on a dead component.
        /// </summary>
        private void LoadBackground()
        {
            ArtManager.SetTexture(ApplicationContextProxy.Encounter.Environment.Background, BoardView.Background, Constants.kBackgroundSubPath + ApplicationContextProxy.Encounter.Environment.Background, false,
            (Texture2D tex) =>
            {
                if (this != null && tex == null && enabled)
                {
                    StartCoroutine(NextFrame(LoadBackground));
                }
            });
        }

        /// <summary>
        /// Waits exactly one frame before invoking the action; LoadBackground uses it to space out
        /// its retries.
        /// </summary>
        IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }

        /// <summary>
        /// Redraws every gem from the current model state.
        /// </summary>
        protected override void OnUpdateView()
        {
            BoardView.SetGems(Board.Gems);
        }
        #region Actions

        public void Lock()
        {
            this._locked = true;
        }

        public void Unlock()
        {
            this._locked = false;
        }

        /// <summary>
        /// Only checks that both cells lie on the board; it does not check that they are adjacent.
        /// Comparisons use the raw floats, so with Width 8 an x of 8 is rejected but 7.5 passes,
        /// and CreateSwap later truncates it to 7.
        /// </summary>
        public bool ValidateSwap(Vector2 a, Vector2 b)
        {
            return !(a.x < 0 || a.x >= Board.Width || a.y < 0 || a.y >= Board.Height || b.x < 0 || b.x >= Board.Width || b.y < 0 || b.y >= Board.Height);
        }

        public void ShowAllGemSwapOutcomes()
        {
            BoardView.ShowGemSwapOutcomes(Board.GetGemSwapOutcomes());
        }

        /// <summary>
        /// Long-press help for a cell. A support gem shows its own help. An activated-ability gem
        /// plays a sound and then highlights its source: a support card on the battlefield, a
        /// spell, another battlefield card, a card off the battlefield, or, when there is no card,
        /// the controlling planeswalker. The method returns silently on an empty cell or a missing
        /// fullscreen dispatcher.
        /// </summary>
        void OnShowHelp(int x, int y)
        {
            Gem leGem = Board.GetGem(x, y);
            if (leGem == null) return;
            if (FullscreenEventDispatcher == null) return;

            if (leGem.Support != null)
            {
                GemView supportGemView = GetSupportGemView(leGem.Support.Card);
                supportGemView.ShowSupportHelp();
            }
            else if (leGem.ActivatedAbility != null)
            {
                // The sound plays for every activated-ability gem, before any branch on the card's
                // location or kind.
                GameSFXFactory.Instance.PlayHexproof();

                if (leGem.ActivatedAbility.Ability.Card != null)
                {
                    if (leGem.ActivatedAbility.Ability.Card.Location == LocationType.Battlefield)
                    {
                        if (leGem.ActivatedAbility.Ability.Card.IsSupport)
                        {
                            GemView supportGemView = GetSupportGemView(leGem.ActivatedAbility.Ability.Card);
                            this._vfxFactory.CreateSupportShineAction(supportGemView.transform);
                        }
                        else if (leGem.ActivatedAbility.Ability.Card.IsSpell)
                        {
                            GemView abilityGemView = GetAbilityGemView(x, y, leGem, leGem.ActivatedAbility.Ability.Card);
                            abilityGemView.ShowSupportHelp();
                        }
                        else
                        {
                            // For a trapped ability, the activation effect is shown only when its
                            // owner is the human player.
                            if (!leGem.ActivatedAbility.IsTrapped || leGem.ActivatedAbility.GetOwner() == GameController.Instance.GetHumanPlayer())
                                this._vfxFactory.CreateActivatedAbility(leGem.ActivatedAbility.Ability.Card);
                        }
                    }
                    else
                    {
                        GemView abilityGemView = GetAbilityGemView(x, y, leGem, leGem.ActivatedAbility.Ability.Card);
                        abilityGemView.ShowSupportHelp();
                    }
                }
                else if (leGem.ActivatedAbility.Ability.Controller != null)
                {
                    // An ability with no card but a controller is highlighted by a shine on that
                    // player's planeswalker, placed at the left side of that player's battlefield
                    // view.
                    leGem.ActivatedAbility.Ability.Controller.PlaneswalkerView.CreatePlaneswalkerShine(leGem.ActivatedAbility.Ability.Controller.BattlefieldController.BattlefieldView.LeftSide);
                }
            }
        }

        /// <summary>
        /// Highlights the board for the active side or darkens it otherwise; when Animated is off
        /// it does nothing.
        /// </summary>
        public IEnumerator DoBeginTurn(bool highlight)
        {
            if (Animated)
            {
                if (highlight)
                {
                    var task = CoreTask.Wrap(BoardView.DoHighlight());
                    if (task.Prime())
                        yield return StartCoroutine(task);
                }
                else
                {
                    var task = CoreTask.Wrap(BoardView.DoDarken());
                    if (task.Prime())
                        yield return StartCoroutine(task);
                }
            }

            yield break;     
        }

        public IEnumerator DoEndTurn()
        {
           
            if (Animated)
            {
                var task = CoreTask.Wrap(BoardView.DoDarken());
                if (task.Prime())
                    yield return StartCoroutine(task);
            }
           
            yield break;
        }

        /// <summary>
        /// Cells that are the same are ignored. The hint animation plays even when Animated is off,
        /// and the refresh afterwards is forced.
        /// </summary>
        public IEnumerator DoShowHint(Vector2 a, Vector2 b)
        {
            if (a == b)
                yield break;

            var task = CoreTask.Wrap(BoardView.DoAnimateHint(a, b));
            if (task.Prime())
                yield return StartCoroutine(task);

            UpdateView(true);
        }

        /// <summary>
        /// The model swap happens before the animation, so the Board is updated even when Animated
        /// is off; the view is then refreshed only in the animated branch.
        /// </summary>
        public IEnumerator DoSwapGems(Vector2 a, Vector2 b)
        {
            if (a == b)
                yield break;

            Board.SwapGems(CreateSwap(a, b));

            if (Animated)
            {
                var task = CoreTask.Wrap(BoardView.DoAnimateSwap(a, b));
                if (task.Prime())
                    yield return StartCoroutine(task);

                UpdateView(true);
            }
        }

        /// <summary>
        /// Stores the match result for callers to read through MatchResult.
        /// </summary>
        public IEnumerator DoProcessMatches(PlayerController playerController)
        {
            _matchResult = Board.ProcessMatches(playerController);
            if (_matchResult.Matches.Count > 0)
            {

                if (Animated)
                {
                    // Waits one frame, then starts the match animation without waiting on it, so
                    // this coroutine, and the refresh after it, finish while the animation may
                    // still be playing.
                    yield return null;
                    var task = CoreTask.Wrap(BoardView.DoAnimateMatches(_matchResult.Matches));
                    if (task.Prime())
                        StartCoroutine(task);
                    UpdateView(false);
                }
            }



            yield break;
        }

        /// <summary>
        /// Before refilling, applies the encounter's cascade-limit rule to the current side.
        /// &amp;&amp; binds tighter than ||, so the condition is one clause for the human and one
        /// for the opponent. For example, a rule with Player set and Count 3 stops the cascade for
        /// the human on cascade 4 but not on cascade 3.
        /// </summary>
        public IEnumerator DoCollapseAndRefill(int currentCascadeNB, PlayerController playerController)
        {
            var stopCascade = false;
            if (ApplicationContextProxy.Encounter != null)
            {
                var data = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.CascadeLimit);
                if (data != null)
                {
                    if (playerController.IsHumanPlayer() && data.Player && currentCascadeNB > data.Count || !playerController.IsHumanPlayer() && data.Opponent && currentCascadeNB > data.OpponentCount)
                        stopCascade = true;
                }
            }

            // Collapse and refill are both computed on the model before any animation, so the two
            // animations can run side by side in one task group.
            var collapse = Board.Collapse();
            var refill = Board.Refill(stopCascade);

            if (Animated)
            {
                yield return null;

                var group = new CoreTaskGroup();
                group.AddTask(BoardView.DoAnimateCollapse(collapse));
                group.AddTask(BoardView.DoAnimateRefill(refill));

                if (group.ShouldWait())
                    yield return StartCoroutine(group.Wait());

                UpdateView(false);
            }

            // The AI resolvers' cached actions are cleared after every collapse, animated or not,
            // since the gem layout has changed.
            foreach (var gemSwapResolver in _aiFactory.GemSwapResolvers)
            {
                gemSwapResolver.ClearActionCache();
            }
        }

        /// <summary>
        /// The no-more-moves animation plays at most once. After it, the board is reshuffled until
        /// a swap exists, whether or not Animated is set, and each reshuffle is reported to the
        /// stats controller.
        /// </summary>
        public IEnumerator DoCheckIfPossibleSwap(PlayerController playerController, StatsController statsController)
        {
            if (!Board.HasPossibleSwaps() && Animated)
            {
                var task = CoreTask.Wrap(playerController.PlayerView.DoAnimateNoMoreMove());
                if (task.Prime())
                    yield return StartCoroutine(task);
            }

            while (!Board.HasPossibleSwaps())
            {                
                var task = CoreTask.Wrap(DoShuffleBoard());
                if (task.Prime())
                    yield return StartCoroutine(task);

                statsController.OnReshuffle();

            }
        }

        /// <summary>
        /// Runs the same check using the human player's controller and the game's stats controller.
        /// </summary>
        public IEnumerator DoCheckIfPossibleSwapDebug()
        {
            yield return DoCheckIfPossibleSwap(GameController.Instance.GetHumanPlayer(), GameController.Instance.StatsController);
        }

        /// <summary>
        /// Finishes within the first step; the yield break only lets callers run it like the other
        /// Do* coroutines. A null pParameters is handed to Board.Shuffle unchanged.
        /// </summary>
        public IEnumerator DoShuffleBoard(Board.ShuffleParameters pParameters = null)
        {
            Board.Shuffle(pParameters);

            // Clears the explosion state left on the gem views before the refreshed gems are
            // drawn.
            BoardView.ResetGemExplosionView();

            UpdateView(false);

            yield break;
        }

        /// <summary>
        /// Same sequence as DoShuffleBoard, but uses the model's no-match shuffle.
        /// </summary>
        public IEnumerator DoShuffleBoardToNoSwap()
        {
            Board.ShuffleNoMatch();

            BoardView.ResetGemExplosionView();

            UpdateView(false);
            yield break;
        }

        public override void UpdateView(bool forced = false)
        {
            base.UpdateView(forced);
        }

        #region Spawn/Despawn Activated Ability

        /// <summary>
        /// Stops when the model returns null. The tutorial hook runs only when at least one ability
        /// was spawned, and cardView is passed to the animation as given.
        /// </summary>
        public IEnumerator DoSpawnActivatedAbilities(List<ActivatedAbility> activatedAbilities, UGUICardView cardView = null)
        {
            var results = Board.SpawnActivatedAbilities(activatedAbilities);
            if(results == null) yield break;
            if (results.Count > 0)
            {
                var task = CoreTask.Wrap(GameController.Instance.TutorialController.OnSpawningActivityGemTutorialEvent());
                if (task.Prime())
                    yield return StartCoroutine(task);
            }

            if (Animated)
            {
                var task = CoreTask.Wrap(BoardView.DoAnimateSpawnActivatedAbilities(results, cardView));
                if (task.Prime())
                    yield return StartCoroutine(task);

                UpdateView(false);
            }
        }

        /// <summary>
        /// Unlike spawning, the model's result is passed to the animation without a null check.
        /// </summary>
        public IEnumerator DoDespawnActivatedAbilities(List<ActivatedAbility> activatedAbilities)
        {
            var results = Board.DespawnActivatedAbilities(activatedAbilities);

            if (Animated)
            {
                var task = CoreTask.Wrap(BoardView.DoAnimateDespawnActivatedAbilities(results));
                if (task.Prime())
                    yield return StartCoroutine(task);

                UpdateView(false);
            }
        }

        #endregion



        #region Convert Gems 

        /// <summary>
        /// Records each cell's type before conversion, using GemType.None for empty cells, in the
        /// same order as Board.Gems. The view can then compare old and new types index by index to
        /// animate only the cells that changed.
        /// </summary>
        public IEnumerator DoConvertGemsToTypes(List<GemType> targetTypes, List<GemType> convertToTypes, int count, BooleanOperator targetOperator, bool completeWithOtherColor, List<Gem> lCandidateGems)
        {
            List<GemType> previousGemTypes = new List<GemType>();
            for (int index = 0; index < Board.Gems.Count; index++)
            {
                Gem gem = Board.Gems[index];

                if (gem != null)
                {
                    previousGemTypes.Add(gem.Type);
                }
                else
                {
                    previousGemTypes.Add(GemType.None);
                }
            }

            Board.ConvertGemsToTypes(targetTypes, convertToTypes, count, targetOperator, completeWithOtherColor, lCandidateGems);
            
            if (Animated)
            {
                var task = CoreTask.Wrap(BoardView.DoAnimateConvertGemAction(Board.Gems, previousGemTypes));
                if (task.Prime())
                    yield return StartCoroutine(task);

                UpdateView(false);
            }
            else
            {
                // Without animation, the converted gems are pushed straight to the view instead of
                // going through UpdateView.
                BoardView.SetGems(Board.Gems);
            }

            
        }

        public List<GemView> GetLatestConvertedGems()
        {
            return BoardView.GetLatestConvertedGems();
        }

        #endregion

        #region Spawn/Despawn supports

        /// <summary>
        /// A null result means the model found no free cell, which is logged before stopping. The
        /// tutorial hook runs before the spawn animation, even when Animated is off.
        /// </summary>
        public IEnumerator DoSpawnSupport(Support support, List<ManaColor> colors)
        {
            var result = Board.SpawnSupport(support, colors);

            if (result == null)
            {
                Debug.LogError("[BoardController] Failed to spawn Support, no valid gem space was found.");
                yield break;
            }

            var task = CoreTask.Wrap(GameController.Instance.TutorialController.OnSpawningSupportGemTutorialEvent());
            if (task.Prime())
                yield return StartCoroutine(task);

            if (Animated)
            {
                 task = CoreTask.Wrap(BoardView.DoAnimateSpawnSupport(result));
                if (task.Prime())
                    yield return StartCoroutine(task);

                UpdateView(false);
            }
        }

        /// <summary>
        /// Despawns by Support and animates whatever the model returns; a null result ends the
        /// coroutine with nothing animated.
        /// </summary>
        public IEnumerator DoDespawnSupport(Support support)
        {
            var result = Board.DespawnSupport(support);
            if (result == null)
                yield break;

            if (Animated)
            {
                var task = CoreTask.Wrap(BoardView.DoAnimateDespawnSupport(result));
                if (task.Prime())
                    yield return StartCoroutine(task);
            }
        }

        /// <summary>
        /// Despawns using a SupportResult the caller already holds; the model's return value is
        /// ignored, and the given result drives the animation.
        /// </summary>
        public IEnumerator DoDespawnSupport(SupportResult supportResult)
        {
            Board.DespawnSupport(supportResult.Support);

            if (Animated)
            {
                var task = CoreTask.Wrap(BoardView.DoAnimateDespawnSupport(supportResult));
                if (task.Prime())
                    yield return StartCoroutine(task);
            }
        }

        #endregion

        #region Spawn/Despawn gems

        /// <summary>
        /// Logs a failure when the model returns null; otherwise the number of cells actually
        /// energized is recorded in the combat log before any animation.
        /// </summary>
        public IEnumerator DoSpawnEnergized(Player sourcePlayer, int count)
        {
            var points = Board.SpawnEnergized(count);

            if (points == null)
            {
                Debug.LogError("[BoardController] Failed to spawn Energized gem, no valid gem space was found.");
                yield break;
            }

            CombatLog.Instance.EnergizeGems(sourcePlayer, points.Count);

            if (Animated)
            {
                var task = CoreTask.Wrap(BoardView.DoAnimateSpawnEnergized(points));
                if (task.Prime())
                    yield return StartCoroutine(task);

                UpdateView(false);
            }
        }

        /// <summary>
        /// A null result from the model ends the coroutine with nothing animated.
        /// </summary>
        public IEnumerator DoDespawnEnergized(int count)
        {
            var points = Board.DespawnEnergized(count);
            if (points == null)
                yield break;

            if (Animated)
            {
                var task = CoreTask.Wrap(BoardView.DoAnimateDespawnEnergized(points));
                if (task.Prime())
                    yield return StartCoroutine(task);
            }
        }

        #endregion

        /// <summary>
        /// Plays the countdown animation for all gems regardless of Animated.
        /// </summary>
        public IEnumerator DoAnimateGemCountdown()
        {
            var task = CoreTask.Wrap(BoardView.DoAnimateGemCountdown(Board.Gems));
            if (task.Prime())
                yield return StartCoroutine(task);
        }

        #region Destroy Gems Action

        /// <summary>
        /// Destroys gems chosen by colour, ability and pattern, then runs one concurrent task for
        /// each destroyed cell to animate it and possibly give mana. Once all of them finish, it
        /// processes the result's abilities and then collapses and refills, passing 1 as the
        /// cascade number. actionData.ActionFilter.GemFilter is read once per destroyed cell, so it
        /// must be non-null whenever any cell is destroyed.
        /// </summary>
        public IEnumerator DoDestroyGemsAction(List<GemType> gemColors, BooleanOperator gemColorOperator, List<GemAbilityType> gemAbilities, BooleanOperator gemAbilitiesOperator, GemDestroyPattern destroyPattern, ActionData actionData, Card sourceCard, PlayerController playerController)
        {
            MatchResult matchResult = Board.DestroyGemAction(gemColors, gemColorOperator, gemAbilities, gemAbilitiesOperator, destroyPattern, actionData, playerController, sourceCard);

            List<Match> matches = matchResult.Matches;
            CoreTaskGroup taskGroup = new CoreTaskGroup();

            for (int i = 0; i < matches.Count; i++)
            {
                for (int j = 0; j < matches[i].Gems.Count; j++)
                {
                    Point point = matches[i].Gems[j];
                    taskGroup.AddTask(DoAnimateAndGiveManaForDestroyedGem(point, sourceCard, actionData.ActionFilter.GemFilter.GiveMana, playerController));
                }
            }

            if (taskGroup.ShouldWait())
                yield return StartCoroutine(taskGroup.Wait());

            
            var task = CoreTask.Wrap(GameController.Instance.DoProcessMatchResultAbilities(matchResult,playerController));
            if (task.Prime())
                yield return StartCoroutine(task);

            task = CoreTask.Wrap(DoCollapseAndRefill(1, playerController));
            if (task.Prime())
                yield return StartCoroutine(task);
        }

        /// <summary>
        /// Wraps one cell in a single-gem Match, so each destroyed gem is animated and scored on
        /// its own. The coloured trail starts at the source card, or at the planeswalker when there
        /// is no card, and is waited on before the match animation starts. The match animation
        /// itself is started without waiting.
        /// </summary>
        IEnumerator DoAnimateAndGiveManaForDestroyedGem(Point point, Card card, bool giveMana, PlayerController playerController)
        {
            Match match = new Match();
            match.Gems = new List<Point>() { point };

            MatchResult matchResult = new MatchResult(new List<Match>() { match });
            if (Animated)
            {
                GemView view = BoardView.GemViews[point.X, point.Y];
                VFXFactory factory = VFXFactory.Instance;

                if (card != null)
                {
                    yield return StartCoroutine(factory.CreateColoredTrailBlocking(VFXFactory.GetCardPosition(card), view.transform.position, card.GetComponent<Mana>().Data));    //Display the particles
                }
                else
                {
                    yield return StartCoroutine(factory.CreateColoredTrailBlocking(VFXFactory.GetPlaneswalkerPosition(playerController), view.transform.position, playerController.Player.Mana.Data));    //Display the particles
                }

                CoreTask task = CoreTask.Wrap(BoardView.DoAnimateMatches(matchResult.Matches));
                if (task.Prime())
                    this.StartCoroutine(task);


                UpdateView(false);
            }

            // Mana goes through the current player's controller rather than the playerController
            // argument. With no mana to give, a fixed 0.3 second pause keeps each cell's task
            // running for a similar time.
            if (giveMana)
                yield return StartCoroutine(GameController.Instance.GetCurrentPlayerController().DoProcessMatchResult(matchResult));
            else
                yield return new WaitForSeconds(0.3f);
        }

        #endregion

        /// <summary>
        /// Scans column by column and returns the view of the first gem whose support comes from
        /// the card, or null. The flat index is row-major: with Width 8, cell (2, 3) is Gems[26].
        /// </summary>
        public GemView GetSupportGemView(Card card)
        {
            for (int x = 0; x < Board.Width; ++x)
            {
                for (int y = 0; y < Board.Height; ++y)
                {
                    int index = (y * Board.Width) + x;
                    Gem gem = Board.Gems[index];

                    if (gem != null && null != gem.Support && gem.Support.Card == card)
                    {
                        var gemView = BoardView.GemViews[x, y];

                        return gemView;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Same scan as GetSupportGemView, but returns the board coordinates, or null when the card
        /// has no support gem.
        /// </summary>
        public Point GetSupportPoint(Card card)
        {
            for (int x = 0; x < Board.Width; ++x)
            {
                for (int y = 0; y < Board.Height; ++y)
                {
                    int index = (y * Board.Width) + x;
                    Gem gem = Board.Gems[index];

                    if (gem != null && null != gem.Support && gem.Support.Card == card)
                    {
                        return new Point(x, y);
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Checks only the given gem and returns its view at (x, y) when its ability comes from the
        /// card; it never scans the board.
        /// </summary>
        public GemView GetAbilityGemView(int x, int y, Gem gem, Card card)
        {
            if (gem.ActivatedAbility != null && gem.ActivatedAbility.Ability.Card == card)
            {
                var gemView = BoardView.GemViews[x, y];
                return gemView;
            }

            return null;
        }
        /// <summary>
        /// Matches by reference to the exact ActivatedAbility instance and returns the first cell
        /// found, or null.
        /// </summary>
        public Point GetAbilityPoint(ActivatedAbility ability)
        {
            for (int x = 0; x < Board.Width; ++x)
            {
                for (int y = 0; y < Board.Height; ++y)
                {
                    int index = (y * Board.Width) + x;
                    Gem gem = Board.Gems[index];

                    if (gem != null && null != gem.ActivatedAbility && gem.ActivatedAbility == ability)
                    {
                        return new Point(x, y);
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Float coordinates are truncated by the int casts, so (3.9, 1.2) becomes Point (3, 1).
        /// </summary>
        GemSwap CreateSwap(Vector2 a, Vector2 b)
        {
            var first = new Point((int)a.x, (int)a.y);
            var second = new Point((int)b.x, (int)b.y);

            var swap = new GemSwap
            {
                A = first,
                B = second
            };

            return swap;
        }

        #endregion
    }
}
