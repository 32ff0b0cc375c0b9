using System;
using System.Collections.Generic;
using PRIDEREN;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Mission;
using PRIDEREN.LoopPrevention;
using PRIDEREN.Model;
using PRIDEREN.Service;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        // The game configuration as the database answers it: values by key, the bonus time curve as an entity.
        sealed class Configuration : IGameConfigurationDatabase
        {
            readonly Dictionary<string, string> _values = new Dictionary<string, string>
            {
                { "loop_prevention_start_turn_time", "1" }, { "loop_prevention_max_bonus_turn_time", "1" },
                { "loop_prevention_num_extra_swaps_for_zero_bonus", "2" },
            };
            public bool Initialized { get { return true; } }
            public IEnumerator<IServiceRequestStatus> Initialize() { yield break; }
            public void Reset() { }
            public string GetConfigurationValue(string key) { return _values[key]; }
            public T GetConfigurationValue<T>(string key) { return (T)Convert.ChangeType(_values[key], typeof(T)); }
            public string[] GetConfigurationKeys() { return new List<string>(_values.Keys).ToArray(); }
            public Entity GetConfiguration(string key)
            {
                var curve = new AnimationCurveData { Id = "battle-test-curve", Keys = new List<AnimationCurveKeyData> {
                    new AnimationCurveKeyData { Time = 0, Value = 1 }, new AnimationCurveKeyData { Time = 1, Value = 1 } } };
                var entity = new Entity(Guid.NewGuid());
                entity.AddComponent(curve, true);
                return entity;
            }
        }

        static int FramesUntilOver(LoopPreventionSystem system)
        {
            int frames = 0;
            while (!system.IsCountdownOver() && frames < 200) { EngineLoop.RunFrame(); frames++; }
            return frames;
        }

        // Loop prevention: the turn's clock (1 s) runs only while nothing holds it, an extra swap buys the curve's bonus
        // time (1 s), and once it is out the turn is over, however many side actions are left.
        [Fact]
        public void LoopPreventionEndsTheTurnWhenItsClockRunsOut()
        {
            var system = new LoopPreventionSystem(new Configuration());
            system.StartCountdown("LoopPreventionLock", true);
            system.StopCountdown("Animation");
            for (int i = 0; i < 60; i++) EngineLoop.RunFrame();
            Assert.False(system.IsCountdownOver());
            system.StartCountdown("Animation");
            system.AddExtraSwaps(1);
            // 2 s at 1/30 s a frame: 60 frames (one more where the float sum falls just short).
            Assert.InRange(FramesUntilOver(system), 60, 61);
        }
            // Board.Create as the match deals it, for an encounter without special rules; then the gems are laid as
        // (x + 3y) % 5 of five colours (no run anywhere), and the bottom row as Red Red Blue Red Black Red Green.
        static Board CreateBoard()
        {
            var encounter = (Encounter)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Encounter));
            typeof(Encounter).GetField("_specialRules", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(encounter, new List<EncounterSpecialRule>());
            ApplicationContextProxy.Encounter = encounter;
            Board board = Board.Create();
            ApplicationContextProxy.Encounter = null;
            GemType[] types = { GemType.White, GemType.Blue, GemType.Black, GemType.Red, GemType.Green };
            int[] bottom = { 3, 3, 1, 3, 2, 3, 4 };
            for (int y = 0; y < board.Height; y++)
                for (int x = 0; x < board.Width; x++)
                    board.GetGem(x, y).Type = types[y == board.Height - 1 ? bottom[x] : (x + 3 * y) % 5];
            return board;
        }

        // The match phase on the board (GameController.DoMatchPhase via BoardController): swapping (2,6) with (3,6)
        // makes Red Red Red in the bottom row; those three are destroyed, their columns fall one row and three new
        // gems come in at the top, and the board is full again.
        [Fact]
        public void GemSwapMatchingThreeDestroysCollapsesAndRefills()
        {
            Board board = CreateBoard();
            Assert.False(board.HasMatches());
            Gem above = board.GetGem(1, 5);
            board.SwapGems(new GemSwap(new Point(2, 6), new Point(3, 6)));
            MatchResult result = board.ProcessMatches(null);
            Assert.Single(result.Matches);
            Assert.Equal(GemType.Red, result.Matches[0].Type);
            Assert.Equal(3, result.Matches[0].Gems.Count);
            Assert.All(result.Matches[0].Gems, p => Assert.True(p.Y == 6 && p.X <= 2));
            Assert.Null(board.GetGem(1, 6));
            Assert.Equal(GemType.Blue, board.GetGem(3, 6).Type);

            CollapseResult collapse = board.Collapse();
            Assert.Equal(18, collapse.Moves.Count);
            Assert.Same(above, board.GetGem(1, 6));
            RandomEngine.Seed(1);
            RefillResult refill = board.Refill(false);
            Assert.Equal(3, refill.Spawns.Count);
            Assert.All(refill.Spawns, m => Assert.True(m.To.Y == 0 && m.To.X <= 2));
            Assert.True(board.Gems.TrueForAll(g => g != null && g.Type != GemType.None));
        }

        // A swap that makes no match is refused: it is not among the board's legal swaps, processing it destroys
        // nothing, and the match phase swaps it back, leaving the board as it was.
        [Fact]
        public void GemSwapWithoutMatchIsRefused()
        {
            Board board = CreateBoard();
            var swap = new GemSwap(new Point(4, 6), new Point(5, 6));
            List<GemSwapOutcome> legal = board.GetGemSwapOutcomes();
            Assert.Contains(legal, o => o.GemSwap.A.Equals(new Point(2, 6)) && o.GemSwap.B.Equals(new Point(3, 6)));
            Assert.DoesNotContain(legal, o => o.GemSwap.A.Equals(swap.A) && o.GemSwap.B.Equals(swap.B));
            var before = new List<Gem>(board.Gems);
            board.SwapGems(swap);
            Assert.Empty(board.ProcessMatches(null).Matches);
            board.SwapGems(swap);
            Assert.Equal(before, board.Gems);
        }

        // A match player whose planeswalker has max hp 20 and has taken 15 damage. Player.Init and the Planeswalker
        // constructors need the whole ApplicationContext (encounter, profile, static databases), so the planeswalker's
        // state and the player's planeswalker are set by reflection.
        static PlayerController CreatePlayer(GameObject go)
        {
            const System.Reflection.BindingFlags field = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            var planeswalker = (Planeswalker)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Planeswalker));
            typeof(Planeswalker).GetField("_maxHp", field).SetValue(planeswalker, 20);
            typeof(Planeswalker).GetField("_info", field).SetValue(planeswalker, new PlaneswalkerInfo { DamageTaken = 15 });
            Player player = go.AddComponent<Player>();
            typeof(Player).GetField("_planeswalker", field).SetValue(player, planeswalker);
            PlayerController controller = go.AddComponent<PlayerController>();
            controller.Player = player;
            return controller;
        }

        // A mission objective counts an event to completion: Player.GainLife logs the gain in the CombatLog, and the
        // MissionRunner, asked as GameController.UpdateMissions asks it after a turn, resolves XGainLifeSingleTurn by
        // its MissionResolver attribute and keeps the best single turn: 3 is short of 5, 2 in a later turn does not add
        // to it, 3 + 3 in one turn completes it.
        [Fact]
        public void MissionObjectiveCountsLifeGainedToCompletion()
        {
            CombatLog previous = CombatLog.Instance;
            var go = new GameObject("battle-test-mission");
            try
            {
                CombatLog log = CombatLog.Instance = go.AddComponent<CombatLog>();
                PlayerController human = CreatePlayer(go), ai = CreatePlayer(go);
                var encounter = (Encounter)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Encounter));
                var condition = new ObjectiveCondition { Id = "battle-test-gain", ObjectiveType = ObjectiveType.XGainLifeSingleTurn,
                    Value = new ComparisonValue { ComparisonType = ComparisonType.GreaterEqual, Value = 5 } };
                var runner = new MissionRunner();
                Assert.True(runner.HasObjective(condition.ObjectiveType));
                log.LogStartGame(human.Player, ai.Player);
                GameStats stats = log.CurrentGameStatByPlayer[human.Player];
                // A turn starts as GameController starts it: the log's next turn, then its Beginning phase.
                Action<PlayerController> startTurn = p => { log.LogNextTurn(p.Player); log.LogStartPhase(Phase.Beginning); };
                Func<int> endTurn = () => runner.GetProgress(stats, log.GetTurn(log.TurnsCount - 1), human, encounter, condition);

                startTurn(human);
                human.Player.GainLife(3);
                Assert.Equal(3, endTurn());
                Assert.False(runner.IsComplete(stats, human, encounter, condition));
                startTurn(ai);
                startTurn(human);
                human.Player.GainLife(2);
                Assert.Equal(3, endTurn());
                Assert.False(runner.IsComplete(stats, human, encounter, condition));
                startTurn(ai);
                startTurn(human);
                human.Player.GainLife(3);
                human.Player.GainLife(3);
                Assert.Equal(6, endTurn());
                Assert.True(runner.IsComplete(stats, human, encounter, condition));
                Assert.Equal(16, human.Player.Health);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(go);
                CombatLog.Instance = previous;
            }
        }

        // A creature card as CardFactory makes it from its static entity: CardData of type Creature and its StatsData.
        static Creature CreateCreature(int power, int toughness)
        {
            var entity = new Entity(Guid.NewGuid());
            entity.AddComponent(new CardData { Id = "battle-test-card-" + power, Types = new List<CardType> { CardType.Creature } }, true);
            entity.AddComponent(new StatsData { Id = "battle-test-stats-" + power, Power = power, Toughness = toughness }, true);
            return CardFactory.CreateCard(entity).GetComponent<Creature>();
        }

        // A creature's attack lands its damage as BattlefieldController lands it: the battlefield's ProcessAttack gives
        // an unblocked 5-power attacker's damage to the defending player, who takes its pooled instance's final amount,
        // and their planeswalker's health (5 of 20) reaches zero; a blocker takes the whole attack instead.
        [Fact]
        public void CreatureAttackLandsItsDamage()
        {
            var go = new GameObject("battle-test-attack");
            Creature attacker = CreateCreature(5, 5), blocker = CreateCreature(2, 2);
            Battlefield battlefield = Battlefield.Create();
            try
            {
                Player attacking = CreatePlayer(go).Player, defending = CreatePlayer(go).Player;
                Assert.Equal(5, defending.Health);
                AttackResult attack = battlefield.ProcessAttack(attacker, null, attacking, defending);
                DamageResult hit = Assert.Single(attack.Damage);
                Assert.Null(hit.TargetCreature);
                DamageInstance damage = DamageInstance.CreateFromPool(hit.Damage);
                defending.TakeDamage(damage.FinalAmount);
                damage.Release();
                Assert.Equal(0, defending.Health);

                DamageResult blocked = Assert.Single(battlefield.ProcessAttack(attacker, blocker, attacking, defending).Damage);
                Assert.Same(blocker, blocked.TargetCreature);
                Assert.Equal(5, blocked.Damage);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(go);
                UnityEngine.Object.DestroyImmediate(attacker.gameObject);
                UnityEngine.Object.DestroyImmediate(blocker.gameObject);
                UnityEngine.Object.DestroyImmediate(battlefield.gameObject);
            }
        }
            // A spell is cast only with its mana paid (Castable.IsCastable, GameController.OnCastCard's check): with 1 of
        // its 2 mana from matches (GameUtility.AddManaToCard, as ManaController adds it) the cast is refused, with 2
        // it is allowed, and its GainSwap action resolves on its caster in the Main phase: one more swap.
        [Fact]
        public void SpellWithItsManaPaidIsCastAndGivesASwap()
        {
            var go = new GameObject("battle-test-cast");
            try
            {
                PlayerController caster = CreatePlayer(go);
                go.AddComponent<CardController>();
                go.AddComponent<BattlefieldController>();
                caster.Player.Phase = Phase.Main;
                var entity = new Entity(Guid.NewGuid());
                entity.AddComponent(new CardData { Id = "battle-test-spell", Types = new List<CardType> { CardType.Sorcery } }, true);
                entity.AddComponent(new ManaData { Id = "battle-test-spell-mana", Red = 2 }, true);
                Card spell = CardFactory.CreateCard(entity);
                spell.transform.SetParent(go.transform, false);
                PRIDEREN.Utilities.GameUtility.AddManaToCard(spell, ManaColor.Red, 1);
                Assert.False(spell.Castable.IsCastable);
                PRIDEREN.Utilities.GameUtility.AddManaToCard(spell, ManaColor.Red, 1);
                Assert.True(spell.Castable.IsCastable);

                int swaps = caster.Player.SwapsRemaining;
                var targets = new PRIDEREN.Abilities.TargetGroup();
                targets.Players.Add(caster);
                var cast = new PRIDEREN.Abilities.AbilityEventData { SourceController = caster, SourceCard = spell };
                var gainSwap = new ActionData { ActionType = ActionType.GainSwap, Count = 1 };
                Lorrorio.Core.CoroutineHelper.Instance.StartCoroutine(new PRIDEREN.Actions.GainSwapAction().DoResolve(cast, gainSwap, targets, new PRIDEREN.Actions.ActionContext()));
                EngineLoop.RunFrame();
                Assert.Equal(swaps + 1, caster.Player.SwapsRemaining);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(go);
            }
        }
            // The AI player takes a legal move: its GemSwapResolver (a DecisionTicker) scores each of the board's legal swaps
        // (GemSwapContextFactory over Board.GetGemSwapOutcomes) by ExtraSwapConsideration, and its SwapGemsAction sends
        // the best through the AI's input dispatcher. With (2,5) Red over Red Red Blue Red Red Green Blue, swapping it down
        // makes five Reds, the only swap earning an extra swap (a bonus); a plain three, (2,6)-(3,6), is also legal but scores lower.
        [Fact]
        public void AIPlayerSwapsTheBestLegalGems()
        {
            var go = new GameObject("battle-test-ai");
            var resolverObject = new GameObject("battle-test-gem-swap-resolver");
            try
            {
                Board board = CreateBoard();
                board.GetGem(2, 5).Type = GemType.Red;
                board.GetGem(4, 6).Type = GemType.Red;
                board.GetGem(5, 6).Type = GemType.Green;
                board.GetGem(6, 6).Type = GemType.Blue;
                Assert.False(board.HasMatches());
                List<GemSwapOutcome> legal = board.GetGemSwapOutcomes();
                Assert.Contains(legal, o => o.GemSwap.A.Equals(new Point(2, 6)) && o.GemSwap.B.Equals(new Point(3, 6)));

                PlayerController ai = CreatePlayer(new GameObject("battle-test-ai-player", typeof(CardController), typeof(BattlefieldController)));
                PlayerController human = CreatePlayer(new GameObject("battle-test-human", typeof(CardController), typeof(BattlefieldController)));
                ai.transform.SetParent(go.transform, false);
                human.transform.SetParent(go.transform, false);
                ai.Player.Id = "ai";
                human.Player.Id = "human";
                // The match's GameController, players and board as GameController sets them; its Awake stops (logged) at the
                // ApplicationContext this test lacks, after it has set Instance.
                GameController game = go.AddComponent<GameController>();
                game.Game = PRIDEREN.Model.Game.Create();
                game.SetPlayerControllers(new[] { ai, human });
                go.AddComponent<BoardController>().Board = board;
                var dispatcher = new GlobalEventDispatcher();
                ai.gameObject.AddComponent<AIInputController>().Dispatcher = dispatcher;
                var swaps = new List<GemSwap>();
                dispatcher.OnSwapGems.AddListener((a, b, isAi) => swaps.Add(new GemSwap(new Point((int)a.x, (int)a.y), new Point((int)b.x, (int)b.y))));

                resolverObject.AddComponent<PRIDEREN.DecisionFlex.GemSwapContextFactory>();
                var resolver = resolverObject.AddComponent<PRIDEREN.DecisionFlex.GemSwapResolver>();
                var swapAction = new GameObject("SwapGems");
                swapAction.transform.SetParent(resolverObject.transform, false);
                swapAction.AddComponent<PRIDEREN.DecisionFlex.SwapGemsAction>();
                swapAction.AddComponent<PRIDEREN.DecisionFlex.ExtraSwapConsideration>();

                Assert.True(resolver.Execute());
                GemSwap chosen = Assert.Single(swaps);
                Assert.Equal(new Point(2, 5), chosen.A);
                Assert.Equal(new Point(2, 6), chosen.B);
                Assert.Contains(legal, o => o.GemSwap.A.Equals(chosen.A) && o.GemSwap.B.Equals(chosen.B) && o.GetBonusCount() == 1);
            }
            finally
            {
                GameController.Instance = null;
                UnityEngine.Object.DestroyImmediate(resolverObject);
                UnityEngine.Object.DestroyImmediate(go);
            }
        }
        // The match ends with a winner when a planeswalker's health reaches zero: the players are set up as GameContext sets
        // them up (Player.Init with a deck of no cards, in a story encounter that ignores the planeswalker, the opponent's
        // damage reset: 20 of 20), the opponent takes damage as PlayerController.DoTakeDamage takes it and
        // GameController.DoCheckAlive checks it: 12 leaves the match running, 8 more bring it to 0 and the game over logs
        // the user (index 0) as the winner, the result controller completes the encounter and records the user's victory.
        // The application context is the prefab's (its profile); the result screen and the server's end of the encounter
        // that follow are the application's.
        [Fact]
        public void MatchEndsWithAWinnerWhenAPlaneswalkerReachesZero()
        {
            const System.Reflection.BindingFlags field = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            CombatLog previous = CombatLog.Instance;
            var go = new GameObject("battle-test-game-over");
            ContentTable.Prefabs["BattleTestContext"] = new ObjectSpec("BattleTestContext", "ApplicationContext");
            var context = typeof(ApplicationContextProxy).GetProperty("ApplicationContext");
            try
            {
                context.SetValue(null, Resources.Load<ApplicationContext>("BattleTestContext"));
                var encounter = (Encounter)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Encounter));
                foreach (var f in new Dictionary<string, object> { { "_data", new EncounterData { DoNotConsiderPlaneswalker = true } },
                    { "_info", new EncounterInfo() }, { "_objectives", new List<EncounterObjective>() }, { "_specialRules", new List<EncounterSpecialRule>() } })
                    typeof(Encounter).GetField(f.Key, field).SetValue(encounter, f.Value);
                ApplicationContextProxy.Encounter = encounter;
                ApplicationContextProxy.IsVictorious = false;
                CombatLog log = CombatLog.Instance = go.AddComponent<CombatLog>();
                var players = new PlayerController[2];
                for (int i = 0; i < 2; i++)
                {
                    players[i] = CreatePlayer(new GameObject("battle-test-player-" + i, typeof(CardController), typeof(BattlefieldController)));
                    players[i].transform.SetParent(go.transform, false);
                    Planeswalker planeswalker = players[i].Player.Planeswalker;
                    typeof(Planeswalker).GetField("_data", field).SetValue(planeswalker, new PlaneswalkerData { Mana = new ManaData() });
                    var deck = (Deck)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Deck));
                    players[i].Player.Init(new PlayerDefinition { Planeswalker = planeswalker, Name = "battle-test-" + i, Deck = deck }, players[i], i == 0);
                    players[i].PlaneswalkerView = players[i].gameObject.AddComponent<PRIDEREN.View.UGUIPlaneswalkerView>();
                    players[i].Animated = false;
                }
                PlayerController user = players[0], opponent = players[1];
                GameController game = go.AddComponent<GameController>();
                game.Game = PRIDEREN.Model.Game.Create();
                game.LoopPreventionSystem = new LoopPreventionSystem(new Configuration());
                game.SetPlayerControllers(players);
                ResultController result = go.AddComponent<ResultController>();
                log.LogStartGame(user.Player, opponent.Player);
                log.LogNextTurn(user.Player);
                log.LogStartPhase(Phase.Combat);
                Assert.Equal(20, opponent.Player.Health);

                opponent.StartCoroutine(opponent.DoTakeDamage(DamageInstance.CreateFromPool(12)));
                for (int i = 0; i < 10; i++) EngineLoop.RunFrame();
                Assert.Equal(8, opponent.Player.Health);
                Assert.False(result.EncounterCompleted);
                opponent.StartCoroutine(opponent.DoTakeDamage(DamageInstance.CreateFromPool(8)));
                for (int i = 0; i < 10; i++) EngineLoop.RunFrame();
                Assert.Equal(0, opponent.Player.Health);
                Assert.True(result.EncounterCompleted);
                Assert.Equal(BattleLogEntryType.WinGame, log.LastEntry.EntryType);
                Assert.Same(user.Player, log.LastEntry.TargetPlayer);
                Assert.True(ApplicationContextProxy.IsVictorious);
            }
            finally
            {
                GameController.Instance = null;
                UnityEngine.Object.DestroyImmediate(go);
                CombatLog.Instance = previous;
                ApplicationContextProxy.Encounter = null;
                context.SetValue(null, null);
            }
        }
    }
}
