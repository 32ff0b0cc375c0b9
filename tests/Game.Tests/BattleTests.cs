using System;
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.LoopPrevention;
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
    }
}
