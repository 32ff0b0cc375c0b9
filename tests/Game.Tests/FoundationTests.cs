using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class FoundationTests
    {
        // DestroyTimer on a scene object, its _time set as the inspector would: Update counts frames of
        // game time and destroys the object once _time has passed, not before.
        [Fact]
        public void DestroyTimerDestroysItsObjectAfterItsTime()
        {
            var timer = new ObjectSpec("Timer", "DestroyTimer");
            timer.Values["_time"] = 0.5f;
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("foundation_timer", new[] { timer }));
            SceneManager.LoadScene("foundation_timer", LoadSceneMode.Additive);
            EngineLoop.RunFrame();
            GameObject go = GameObject.Find("Timer");
            Assert.True(go != null);
            int frames = 1;
            while (go != null && frames < 100) { EngineLoop.RunFrame(); frames++; }
            // 0.5 s at 1/30 s a frame: 15 frames (one more where the float sum falls just short).
            Assert.InRange(frames, 15, 16);
        }
    }
}
