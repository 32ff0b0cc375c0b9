using System;
using System.Collections.Generic;
using PRIDEREN;
using PRIDEREN.Context;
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
            Lay(board);
            return board;
        }

        static void Lay(Board board)
        {
            GemType[] types = { GemType.White, GemType.Blue, GemType.Black, GemType.Red, GemType.Green };
            int[] bottom = { 3, 3, 1, 3, 2, 3, 4 };
            for (int y = 0; y < board.Height; y++)
                for (int x = 0; x < board.Width; x++)
                    board.GetGem(x, y).Type = types[y == board.Height - 1 ? bottom[x] : (x + 3 * y) % 5];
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
        // to it, 3 + 3 in one turn completes it. XGainLifeSingleFight adds up the whole fight: 3 and the later 2 complete it.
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
                var fight = new ObjectiveCondition { Id = "battle-test-fight-gain", ObjectiveType = ObjectiveType.XGainLifeSingleFight, Value = condition.Value };
                var runner = new MissionRunner();
                Assert.True(runner.HasObjective(condition.ObjectiveType));
                log.LogStartGame(human.Player, ai.Player);
                GameStats stats = log.CurrentGameStatByPlayer[human.Player];
                // A turn starts as GameController starts it: the log's next turn, then its Beginning phase.
                Action<PlayerController> startTurn = p => { log.LogNextTurn(p.Player); log.LogStartPhase(Phase.Beginning); };
                Func<int> endTurn = () =>
                {
                    runner.GetProgress(stats, log.GetTurn(log.TurnsCount - 1), human, encounter, fight);
                    return runner.GetProgress(stats, log.GetTurn(log.TurnsCount - 1), human, encounter, condition);
                };

                startTurn(human);
                human.Player.GainLife(3);
                Assert.Equal(3, endTurn());
                Assert.False(runner.IsComplete(stats, human, encounter, condition));
                startTurn(ai);
                startTurn(human);
                human.Player.GainLife(2);
                Assert.Equal(3, endTurn());
                Assert.False(runner.IsComplete(stats, human, encounter, condition));
                Assert.True(runner.IsComplete(stats, human, encounter, fight));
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

        // Destroyed and moved cards count as CombatLog logs them: XDestroyCardSingleTurn keeps the best single turn, so
        // an opposing creature destroyed in each of two turns is short of 2 until two go in one turn, while
        // XMoveCardFromGraveyardToHandOrBattlefieldSingleFight adds up the fight, so a card back from the graveyard in
        // each of two turns reaches 2.
        [Fact]
        public void MissionObjectivesCountDestroyedCardsPerTurnAndMovedCardsPerFight()
        {
            CombatLog previous = CombatLog.Instance;
            var go = new GameObject("battle-test-mission-cards");
            try
            {
                CombatLog log = CombatLog.Instance = go.AddComponent<CombatLog>();
                PlayerController human = CreatePlayer(go), ai = CreatePlayer(go);
                var encounter = (Encounter)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Encounter));
                var two = new ComparisonValue { ComparisonType = ComparisonType.GreaterEqual, Value = 2 };
                var destroy = new ObjectiveCondition { Id = "battle-test-destroy", ObjectiveType = ObjectiveType.XDestroyCardSingleTurn, Value = two };
                var move = new ObjectiveCondition { Id = "battle-test-move", ObjectiveType = ObjectiveType.XMoveCardFromGraveyardToHandOrBattlefieldSingleFight, Value = two };
                var runner = new MissionRunner();
                log.LogStartGame(human.Player, ai.Player);
                GameStats stats = log.CurrentGameStatByPlayer[human.Player];
                Action<int> destroyed = power => { Creature c = CreateCreature(power, power); c.Card.Owner = ai; log.LogCreatureDied(ai.Player, c, human.Player); };
                Func<ObjectiveCondition, int> progress = condition => runner.GetProgress(stats, log.GetTurn(log.TurnsCount - 1), human, encounter, condition);

                for (int turn = 0; turn < 2; turn++)
                {
                    log.LogNextTurn(human.Player);
                    log.LogStartPhase(Phase.Beginning);
                    destroyed(2);
                    log.LogMoveCard(CreateCreature(1, 1).Card, human.Player, LocationType.Graveyard, LocationType.Hand);
                    Assert.Equal(1, progress(destroy));
                    Assert.Equal(turn + 1, progress(move));
                }
                Assert.False(runner.IsComplete(stats, human, encounter, destroy));
                Assert.True(runner.IsComplete(stats, human, encounter, move));
                log.LogNextTurn(human.Player);
                log.LogStartPhase(Phase.Beginning);
                destroyed(3);
                destroyed(4);
                Assert.Equal(2, progress(destroy));
                Assert.True(runner.IsComplete(stats, human, encounter, destroy));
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
        // Effects by their duration: taking a creature's 1-turn prevent-damage shield off leaves its 2-turn flying its 2 turns, and
        // an effect for the ability only goes when the ability's effects are cleared.
        [Fact]
        public void EffectsKeepTheirOwnDuration()
        {
            Creature creature = CreateCreature(2, 2);
            try
            {
                var effects = creature.GetComponent<PRIDEREN.Effects.EffectController>();
                Func<DurationType, int, ActionData> action = (duration, turns) => new ActionData { DurationType = duration, NumTurnsDuration = turns };
                effects.GetOrAddEffect<PRIDEREN.Effects.PreventDamage>(null, null, action(DurationType.UntilEndOfTurn, 1), DurationType.UntilEndOfTurn, 1);
                var flying = effects.GetOrAddEffect<PRIDEREN.Effects.Flying>(null, null, action(DurationType.UntilEndOfTurn, 2), DurationType.UntilEndOfTurn, 2);
                var haste = effects.GetOrAddEffect<PRIDEREN.Effects.Haste>(null, null, action(DurationType.OnlyThisAbility, 0), DurationType.OnlyThisAbility);
                Assert.True(creature.IsPreventDamageActive);
                var targets = new PRIDEREN.Abilities.TargetGroup();
                targets.Creatures.Add(creature);
                Lorrorio.Core.CoroutineHelper.Instance.StartCoroutine(new PRIDEREN.Actions.PreventDamageAction().DoResolve(new PRIDEREN.Abilities.AbilityEventData(),
                    new ActionData { ActionType = ActionType.PreventDamage, Count = 1 }, targets, new PRIDEREN.Actions.ActionContext()));
                Lorrorio.Core.CoroutineHelper.Instance.StartCoroutine(effects.DoDestroyOnlyThisAbilityEffects(null, false));
                for (int i = 0; i < 10; i++) EngineLoop.RunFrame();

                Assert.False(creature.IsPreventDamageActive);
                Assert.Equal(2, flying.NumTurnsDuration);
                Assert.False(haste);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(creature.gameObject);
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

        // The static data of a match: a red creature card, a red planeswalker and its deck of four of them, a story encounter
        // against the same planeswalker in an environment, and the game settings the match reads (loop prevention and its
        // curve, the colour mastery tiers, the regeneration intervals, the card visual aid, the ascend requirement of a
        // cast); loaded by the remote database as the bundle's blob.
        static void LoadMatchData(RemoteDatabase remote)
        {
            var c = new Components { CardDataTable = new List<CardData>(), StatsDataTable = new List<StatsData>(), ManaDataTable = new List<ManaData>(),
                CardArtDataTable = new List<CardArtData>(), PlaneswalkerDataTable = new List<PlaneswalkerData>(), EnvironmentDataTable = new List<EnvironmentData>(),
                EncounterDataTable = new List<EncounterData>(), GameConfigurationDataTable = new List<GameConfigurationData>(), TiersDataTable = new List<TiersData>(),
                AnimationCurveDataTable = new List<AnimationCurveData>() };
            var db = new DB { Entities = new List<Entity>(), Components = c };
            Action<string, List<string>, string[]> entity = (id, tags, components) => db.Entities.Add(new Entity { Id = id, Name = id, Tags = tags, Components = new List<string>(components) });
            c.CardDataTable.Add(new CardData { Id = "bt-card.card", Title = "bt-card", Types = new List<CardType> { CardType.Creature }, Tags = new List<string>() });
            c.StatsDataTable.Add(new StatsData { Id = "bt-card.stats", Power = 1, Toughness = 1 });
            c.ManaDataTable.Add(new ManaData { Id = "bt-card.mana", Red = 5 });
            c.CardArtDataTable.Add(new CardArtData { Id = "bt-card.art", ArtId = "bt-card", TextureSizeRefType = TextureSizeType.Default });
            entity("bt-card", new List<string> { "card" }, new[] { "bt-card.card", "bt-card.stats", "bt-card.mana", "bt-card.art" });
            var cards = new List<string> { "bt-card", "bt-card", "bt-card", "bt-card" };
            c.PlaneswalkerDataTable.Add(new PlaneswalkerData { Id = "bt-pw.planeswalker", Name = "bt-pw", BaseHp = 20, CreaturesMax = 4, Playable = true,
                Mana = new ManaData { Red = 1 }, ManaModifier = new ManaData(), Art = new CardArtData { ArtId = "bt-pw" }, ArtGameScene = "bt-pw" });
            entity("bt-pw", new List<string>(), new[] { "bt-pw.planeswalker" });
            c.EnvironmentDataTable.Add(new EnvironmentData { Id = "bt-env.environment", Name = "bt-env", Background = "bt-env", Particles = "" });
            entity("bt-env", new List<string>(), new[] { "bt-env.environment" });
            c.EncounterDataTable.Add(new EncounterData { Id = "bt-enc.encounter", Name = "bt-enc", Environment = "bt-env", DoNotConsiderPlaneswalker = true,
                Planeswalker = new PlaneswalkerInfo { Id = "bt-opponent", StaticId = "bt-pw" }, Deck = new DeckInfo { Id = "bt-opponent-deck", Cards = cards },
                ObjectivesRef = new List<string>(), SpecialRulesRef = new List<string>(), TutorialEventsRef = new List<string>() });
            entity("bt-enc", new List<string>(), new[] { "bt-enc.encounter" });
            c.TiersDataTable.Add(new TiersData { Id = "bt-tiers.tiers", Tiers = new List<TierData> { new TierData { Min = 0 } } });
            entity("bt-tiers", new List<string>(), new[] { "bt-tiers.tiers" });
            c.AnimationCurveDataTable.Add(new AnimationCurveData { Id = "bt-curve.curve", Keys = new List<AnimationCurveKeyData> {
                new AnimationCurveKeyData { Time = 0, Value = 1 }, new AnimationCurveKeyData { Time = 1, Value = 1 } } });
            foreach (var setting in new Dictionary<string, string> { { "loop_prevention_start_turn_time", "20" }, { "loop_prevention_max_bonus_turn_time", "10" },
                { "loop_prevention_num_extra_swaps_for_zero_bonus", "2" }, { "loop_prevention_bonus_turn_time_progression_curve", "" }, { "Current_TiersData", "bt-tiers" },
                { "potion_regenerate_interval", "3600" }, { "config_regenerate_interval", "600" }, { "default_card_visual_aid_type", "0" }, { "battle_ascend_requirement", "10" } })
            {
                c.GameConfigurationDataTable.Add(new GameConfigurationData { Id = setting.Key + ".configuration", Name = setting.Key, Value = setting.Value });
                entity(setting.Key, new List<string>(), setting.Key.EndsWith("curve") ? new[] { setting.Key + ".configuration", "bt-curve.curve" } : new[] { setting.Key + ".configuration" });
            }
            const System.Reflection.BindingFlags field = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            object[] args = { Lorrorio.Unity.Serialization.ThriftHelper.Serialize<Thrift.Protocol.TBinaryProtocol>(db), typeof(RemoteDatabase).GetField("_dbs", field).GetValue(remote), null, null };
            typeof(RemoteDatabase).GetMethod("LoadMethod", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, args);
            typeof(RemoteDatabase).GetField("_db", field).SetValue(remote, args[2]);
        }

        // The match scene as the start's table holds it (GameContext, its hands' views, the main canvas, the VS and result
        // screens, the VFX, view, board and AI factories with their prefabs, the settings, the combat log, the icons and the
        // views' pools), beside an application context with the static data; the user plays the planeswalker with its deck
        // in the story encounter. GameContext sets the match up (SetupScene, as GameSceneState runs it) and the frames run
        // until the user's first main phase.
        static GameContext StartMatch()
        {
            var context = new ObjectSpec("BattleTestContext", "ApplicationContext", "ServiceLocator", "CardVisualAidSettings");
            context.Values["_staticDatabaseLocator"] = context.Values["_devStaticDatabaseLocator"] = "BattleTestStaticData";
            context.Children.Add(new ObjectSpec("BattleTestStaticData", "RemoteDatabase", "StaticDatabaseLocator"));
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("battle_test_context", new[] { context }));
            UnityEngine.SceneManagement.SceneManager.LoadScene("battle_test_context", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            EngineLoop.RunFrame();
            var applicationContext = GameObject.Find("BattleTestContext").GetComponent<ApplicationContext>();
            LoadMatchData(applicationContext.GetComponentInChildren<RemoteDatabase>());
            typeof(ApplicationContextProxy).GetProperty("ApplicationContext").SetValue(null, applicationContext);
            StaticDatabaseLocator locator = applicationContext.StaticDatabaseLocator;
            var planeswalker = new Planeswalker(locator.Get<IPlaneswalkerDatabase>().GetPlaneswalker("bt-pw"), new PlaneswalkerInfo { Id = "bt-user", StaticId = "bt-pw" });
            var deckEntity = new Entity(Guid.NewGuid());
            deckEntity.AddComponent<DeckData>();
            var deck = new Deck(deckEntity, new DeckInfo { Id = "bt-deck", Cards = new List<string> { "bt-card", "bt-card", "bt-card", "bt-card" } });
            // The encounter of the story's plane, with the user's planeswalker and deck, as BootSequenceState sends a player to it.
            Encounter encounter = new Plane(new PlaneData { Id = "bt-plane", Name = "bt-plane", Encounters = new List<string> { "bt-enc" } }, new PlaneInfo()).GetEncounters()[0];
            encounter.SelectedPlaneswalker = planeswalker;
            encounter.SelectedDeck = deck;
            ApplicationContextProxy.Encounter = encounter;
            // As the boot leaves them: the missing art cached (LoadDefaultSystemState) and the analytics bridge started (by the
            // first event tracked) with the player's build settings' token (none).
            PRIDEREN.ArtManager.Initialize();
            Lorrorio.Unity.BuildTools.BuildInfo.UpdateData(new Dictionary<string, object> { { "service.mixpanel.data.MixpanelToken", "" } });
            Lorrorio.Mixpanel.MixpanelBridge.Init();

            var game = new ObjectSpec("Game", "GameContext");
            foreach (var kv in new Dictionary<string, object> { { "_leftCardHandView", "LeftCardHandView" }, { "_rightCardHandView", "RightCardHandView" }, { "_mainCanvas", "MainCanvas" } })
                game.Values[kv.Key] = kv.Value;
            var prefabs = new ObjectSpec("GamePrefabs") { Active = false };
            Func<ObjectSpec, string, string, string[], ObjectSpec> prefab = (owner, f, name, components) =>
            {
                owner.Values[f] = name;
                ObjectSpec p = prefabs.Children.Find(o => o.Name == name);
                if (p == null) { prefabs.Children.Add(p = new ObjectSpec(name, "RectTransform")); p.Components.AddRange(components); }
                return p;
            };
            var views = new ObjectSpec("ViewFactory", "UGUIViewFactory");
            views.Values["canvas"] = "MainCanvas";
            ObjectSpec card = prefab(views, "prefabVisibleCard", "Card", new[] { "UGUICardView", "UIHoldAndDrag" });
            prefab(views, "prefabHiddenCard", "Card", new string[0]);
            Action<ObjectSpec, string[]> iconRoots = (view, fields) =>
            {
                foreach (string f in fields)
                {
                    view.Children.Add(new ObjectSpec(view.Name + f, "RectTransform"));
                    view.Values[f] = view.Name + f;
                }
                prefab(view, "_colorPrefab", "CardColor", new[] { "UGUIDeckColorView" });
            };
            iconRoots(card, new[] { "_colorRoot", "evergreenRoot" });
            foreach (string tween in new[] { "goToHandSizeTween", "goToPreviewSizeTween", "goToCreatureSizeTween", "goZeroSizeTween" })
            {
                var t = new ObjectSpec(tween, "TweenGroup");
                t.Values["tweenParameter"] = new List<object> { new Dictionary<string, object> { { "data", "Lorrorio.Tween.TweenData" } } };
                card.Children.Add(t);
                card.Values[tween] = tween;
            }
            prefab(views, "prefabMiniCard", "MiniCard", new[] { "CanvasGroup", "UGUIMiniCardView" });
            prefab(views, "prefabCreatureLeft", "Creature", new[] { "UGUICreatureView", "LayoutElement" });
            iconRoots(prefab(views, "prefabCreatureRight", "Creature", new string[0]), new[] { "_colorRoot" });
            prefab(views, "prefabCreatureSelection", "CreatureSelection", new[] { "UGUICreatureSelectionView" });
            prefab(views, "prefabPopupMessage", "Popup", new[] { "UGUIPopupView" });
            prefab(views, "prefabPopupDescription", "Popup", new string[0]);
            prefab(views, "prefabButtonCancel", "CancelButton", new[] { "Button" });
            prefab(views, "prefabButtonSelect", "SelectButton", new[] { "EventTrigger" });
            prefab(views, "prefabManaCount", "ManaCount", new[] { "UGUIManaCountView" });
            foreach (string text in new[] { "prefabDamage", "prefabDamageEnraged", "prefabHeal", "prefabManaTextWhite", "prefabManaTextBlue", "prefabManaTextBlack",
                "prefabManaTextGreen", "prefabManaTextRed", "prefabManaTextColorless", "prefabManaTextVoid" })
                prefab(views, text, "DamageText", new[] { "UGUIDamageText" });
            foreach (string pw in new[] { "_leftPlaneswalkerView", "_rightPlaneswalkerView" })
            {
                var v = new ObjectSpec(pw, "UGUIPlaneswalkerView");
                game.Children.Add(v);
                game.Values[pw] = pw;
                prefab(v, "_colorPrefab", "CardColor", new[] { "UGUIDeckColorView" });
            }
            var vsView = new ObjectSpec("VSScreenView", "VSScreenView");
            vsView.Values["_playerManaRoot"] = "VSPlayerMana";
            vsView.Values["_opponentManaRoot"] = "VSOpponentMana";
            vsView.Children.Add(new ObjectSpec("VSPlayerMana", "RectTransform"));
            vsView.Children.Add(new ObjectSpec("VSOpponentMana", "RectTransform"));
            prefab(vsView, "_manaPrefab", "VSMana", new[] { "Image" });
            var vs = new ObjectSpec("VSScreen", "VSScreenController");
            vs.Values["_vsView"] = "VSScreenView";
            vs.Children.Add(vsView);
            game.Values["_vsScreenController"] = "VSScreen";
            var vfx = new ObjectSpec("VFXFactory", "VFXFactory");
            foreach (System.Reflection.FieldInfo f in typeof(VFXFactory).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                if (f.FieldType == typeof(Transform) || f.FieldType == typeof(GameObject)) prefab(vfx, f.Name, "VFX", new[] { "UGUIDisableView", "ReverseVFX", "MoveWithRandomBezierCurve" });
            var result = new ObjectSpec("Result", "ResultController", "ResultView");
            result.Values["_healButton"] = "HealButton";
            result.Children.Add(new ObjectSpec("HealButton", "Button", "Text"));
            game.Values["_resultController"] = game.Values["_resultView"] = "Result";
            var board = new ObjectSpec("BoardViewFactory", "BoardViewFactory");
            prefab(board, "prefabGem", "Gem", new[] { "GemView" });
            prefab(board, "prefabBoardSlot", "BoardSlot", new[] { "BoardSlotView" });
            foreach (string color in new[] { "White", "Blue", "Black", "Green", "Red", "Colorless", "Planeswalker", "Void" })
                prefab(board, "prefabManaTrail" + color, "ManaTrail", new[] { "MoveWithRandomBezierCurve" });
            var ai = new ObjectSpec("AIFactory", "AIFactory");
            foreach (string[] r in new[] { new[] { "_prefabGemSwapResolvers", "GemSwapResolver", "GemSwapContextFactory", "SwapGemsAction", "ExtraSwapConsideration" },
                new[] { "_prefabCardSwapResolvers", "CardSwapResolver", "HandContextFactory", "SwapCardAction" },
                new[] { "_prefabPlaneswalkerAbilityResolvers", "PlaneswalkerAbilityResolver", "PlaneswalkerAbilityContextFactory", "UsePlaneswalkerAbilityAction" } })
            {
                var resolver = new ObjectSpec("Prefab_AI_" + r[1], r[1], r[2]);
                var decision = new ObjectSpec("Decision");
                for (int i = 3; i < r.Length; i++) decision.Components.Add(r[i]);
                resolver.Children.Add(decision);
                prefabs.Children.Add(resolver);
                ai.Values[r[0]] = new List<object> { resolver.Name };
            }
            var roots = new List<ObjectSpec> { game, new ObjectSpec("MainCanvas", "Canvas"), vs, result, vfx, views, board, ai, prefabs, new ObjectSpec("Settings", "SettingsController"),
                new ObjectSpec("CombatLog", "CombatLog"), new ObjectSpec("IconFactory", "IconFactory"), new ObjectSpec("LeftCardHandView", "UGUIVisibleCardHandView"),
                new ObjectSpec("RightCardHandView", "UGUIHiddenCardHandView") };
            foreach (string pool in new[] { "GameSceneView", "VFX", "BattleLog", "Icons" })
            {
                var p = new ObjectSpec(pool + "Pool", "SpawnPool");
                p.Values["poolName"] = pool;
                roots.Add(p);
            }
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("battle_test_main", roots.ToArray()));
            UnityEngine.SceneManagement.SceneManager.LoadScene("battle_test_main", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            EngineLoop.RunFrame();

            GameContext match = GameContext.Instance;
            match.StartCoroutine(match.SetupScene());
            for (int i = 0; i < 600 && (GameController.Instance == null || GameController.Instance.GetCurrentPlayerController() == null
                || GameController.Instance.GetCurrentPlayerController().Player.Phase != Phase.Main); i++)
                EngineLoop.RunFrame();
            return match;
        }

        // What a match leaves: its scenes are unloaded, every other object it made goes, and the context, encounter, combat
        // log and game controller are as before.
        static Action EndMatch()
        {
            var before = new HashSet<GameObject>(UnityEngine.Object.FindObjectsOfType<GameObject>());
            object previousContext = ApplicationContextProxy.ApplicationContext;
            CombatLog previousLog = CombatLog.Instance;
            return () =>
            {
                foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
                    if (go && go.transform.parent == null && !before.Contains(go)) UnityEngine.Object.DestroyImmediate(go);
                foreach (string scene in new[] { "battle_test_main", "battle_test_context" }) UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(scene);
                EngineLoop.RunFrame();
                GameController.Instance = null;
                CombatLog.Instance = previousLog;
                ApplicationContextProxy.Encounter = null;
                typeof(ApplicationContextProxy).GetProperty("ApplicationContext").SetValue(null, previousContext);
            };
        }

        // The AI's question whether a swap's match fills a hand card (ManaController.WillMatchResultFillAnyCard): a card of cost 5
        // red holding 2 is filled by a match of three reds, and asking gives the hand no mana.
        [Fact]
        public void MatchFillingAHandCardIsFoundWithoutPayingIt()
        {
            Action end = EndMatch();
            try
            {
                StartMatch();
                PlayerController user = GameController.Instance.GetCurrentPlayerController();
                List<Card> hand = user.Player.Hand.GetCards();
                PRIDEREN.Utilities.GameUtility.AddManaToCard(hand[0], ManaColor.Red, 2);
                Board board = GameController.Instance.BoardController.Board;
                Lay(board);
                GemSwapOutcome threeReds = board.GetGemSwapOutcomes().Find(o => o.GemSwap.A.Equals(new Point(2, 6)) && o.GemSwap.B.Equals(new Point(3, 6)));

                Assert.True(user.ManaController.WillMatchResultFillAnyCard(threeReds.MatchResults[0]));
                Assert.Equal(2, hand[0].Mana.Accumulated.Red);
                Assert.All(hand.GetRange(1, hand.Count - 1), c => Assert.Equal(0, c.Mana.Accumulated.Red));
            }
            finally
            {
                end();
            }
        }

        // A gem swap making a match of three gives that colour's mana to the player's hand: in the match GameContext set up,
        // the user's swap of (2,6) with (3,6), sent as the board view sends it (the dispatcher's OnSwapGems), makes Red Red
        // Red; GameController's match phase destroys the three and ManaController gives their 3 red mana (and that of any
        // cascade the refill makes) to the hand's cards, the first of the red cards of cost 5 first.
        [Fact]
        public void GemSwapMatchingThreeGivesItsManaToTheHand()
        {
            Action end = EndMatch();
            try
            {
                StartMatch();
                GameController game = GameController.Instance;
                PlayerController user = game.GetCurrentPlayerController();
                Assert.True(user.IsHumanPlayer());
                Assert.Equal(Phase.Main, user.Player.Phase);
                List<Card> hand = user.Player.Hand.GetCards();
                Assert.NotEmpty(hand);
                Assert.All(hand, c => Assert.Equal(0, c.Mana.ConvertedCastingCostAccumulated));
                Board board = game.BoardController.Board;
                Lay(board);
                Assert.False(board.HasMatches());
                Func<int> red = () => { int sum = 0; hand.ForEach(c => sum += c.Mana.Accumulated.Red); return sum; };

                game.Dispatcher.OnSwapGems.Invoke(new Vector2(2, 6), new Vector2(3, 6), false);
                for (int i = 0; i < 100 && red() == 0; i++) EngineLoop.RunFrame();

                Assert.True(red() >= 3);
                Assert.Equal(Math.Min(5, red()), hand[0].Mana.Accumulated.Red);
            }
            finally
            {
                end();
            }
        }

        // An ability of any source fires only for the card its filter picks, as its rules text says: the trigger's resolver,
        // found by its type as AbilityRunner finds it, lets a creature of yours that blocks, becomes blocked, reads a chapter
        // or is sacrificed fire the ability whose filter is a creature you control, and not the one whose filter is an artifact.
        [Theory]
        [InlineData(TriggerType.OnCreatureBlock, "Whenever a creature card you control blocks,")]
        [InlineData(TriggerType.OnCreatureBlocked, "Whenever a creature card you control becomes blocked,")]
        [InlineData(TriggerType.OnChapterRead, "Whenever a creature card you control reads a chapter,")]
        [InlineData(TriggerType.OnSacrificeCard, "whenever you sacrifice a creature card you control,")]
        public void AnySourceTriggerFiresOnlyForTheCardsItsFilterPicks(TriggerType type, string text)
        {
            var go = new GameObject("battle-test-trigger");
            Creature creature = CreateCreature(2, 2), source = CreateCreature(3, 3);
            try
            {
                PlayerController you = CreatePlayer(go);
                var resolvers = (Dictionary<TriggerType, PRIDEREN.Abilities.TriggerBase>)typeof(PRIDEREN.Abilities.AbilityRunner)
                    .GetField("_triggerResolvers", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
                Func<CardType, AbilityData> ability = cardType => new AbilityData { TriggerType = type, SourceType = SourceType.Any, Filter = new FilterData {
                    ControlType = ControlType.Control, Power = new ComparisonValue(), Toughness = new ComparisonValue(),
                    ManaColorFilter = new ManaColorFilterData { ManaColors = new List<ManaColor>() },
                    CardTypeFilter = new CardTypeFilterData { CardTypes = new List<CardType> { cardType } } } };
                var fired = new PRIDEREN.Abilities.AbilityEventData { TriggerController = you, TriggerCard = creature.Card, SourceController = you, SourceCard = source.Card };

                Assert.True(resolvers[type].Check(fired, ability(CardType.Creature)));
                Assert.False(resolvers[type].Check(fired, ability(CardType.Artifact)));
                Assert.Equal(text, resolvers[type].GetDescription(null, ability(CardType.Creature)));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(go);
                UnityEngine.Object.DestroyImmediate(creature.gameObject);
                UnityEngine.Object.DestroyImmediate(source.gameObject);
            }
        }
    }
}
