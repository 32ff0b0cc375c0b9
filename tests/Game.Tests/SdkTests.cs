using System.Collections;
using System.Collections.Generic;
using System.IO;
using Helpshift;
using Lorrorio.Core;
using Lorrorio.GST;
using Lorrorio.IAP;
using Lorrorio.Tween;
using Lorrorio.Unity.BuildTools;
using Lorrorio.Unity.Serialization;
using PathologicalGames;
using PRIDEREN.Data;
using PRIDEREN.Guilds;
using PRIDEREN.Service;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SdkTests
    {
        // ServiceResponseRetrieveProfile (generated against the old Thrift library) through TBaseExtension: written
        // with the binary protocol to a stream transport and read back from a memory transport, it is equal: the
        // nested profile, the list of items, and which fields were set.
        [Fact]
        public void ThriftStructRoundTripsThroughBinaryProtocol()
        {
            var response = new ServiceResponseRetrieveProfile
            {
                Profile = new ServerProfile { Account_id = -3, Display_name = "Zo\u00eb", Level = 7 },
                Inventory = new List<ServerItem>
                {
                    new ServerItem { Id = "a", Type = "card" },
                    new ServerItem { Id = "b", Static_id = "s1", Properties = "{\"n\":2}" },
                },
            };
            byte[] bytes = response.ToByteArray();
            var back = new ServiceResponseRetrieveProfile().FromByteArray(bytes);
            Assert.Equal(response.Profile.ToString(), back.Profile.ToString());
            Assert.Equal(2, back.Inventory.Count);
            Assert.Equal(response.Inventory[0].ToString(), back.Inventory[0].ToString());
            Assert.Equal(response.Inventory[1].ToString(), back.Inventory[1].ToString());
            Assert.False(back.Profile.__isset.xp_points);
            Assert.Equal(bytes, back.ToByteArray());
        }

        // ThriftHelper's JSON path (saved profile collections, guild icons): a nested struct saved as Thrift JSON
        // to a file and read back is equal, escapes included.
        [Fact]
        public void ThriftStructRoundTripsThroughJsonFile()
        {
            var entry = new GuildMemberLeaderboard
            {
                Member = new GuildMember { Id = 7, Name = "Zo\u00eb \"q\"\n\\", Score = int.MinValue },
                Rank = 2,
            };
            string path = Path.Combine(Path.GetTempPath(), "sdktests-" + System.Guid.NewGuid() + ".json");
            try
            {
                ThriftHelper.SaveAsJSONTo(path, entry);
                var back = ThriftHelper.DeserializeFromJSONFile<GuildMemberLeaderboard>(path);
                Assert.Equal(entry.ToString(), back.ToString());
                Assert.Equal("Zo\u00eb \"q\"\n\\", back.Member.Name);
                Assert.False(back.__isset.score);
            }
            finally
            {
                File.Delete(path);
            }
        }
    
        // ScaleOnDespawned (first commit) on a pooled instance: despawning through the pool resets its scale and
        // hides it, and the next spawn of the same prefab reuses that instance.
        [Fact]
        public void PoolDespawnsAndReusesInstances()
        {
            var pool = new GameObject("SdkTestsPool").AddComponent<SpawnPool>();
            var prefab = new GameObject("Icon");
            prefab.AddComponent<ScaleOnDespawned>();
            Transform first = PoolManager.Pools["SdkTests"].Spawn(prefab);
            Assert.NotSame(prefab.transform, first);
            first.localScale = new Vector3(2f, 2f, 2f);
            PoolManager.Pools["SdkTests"].Despawn(first);
            Assert.Equal(Vector3.one, first.localScale);
            Assert.False(first.gameObject.activeSelf);
            Assert.False(pool.IsSpawned(first));
            Assert.Same(first, pool.Spawn("Icon"));
            Assert.True(first.gameObject.activeSelf);
            Object.DestroyImmediate(pool.gameObject);
            Assert.False(PoolManager.Pools.ContainsKey("SdkTests"));
        }

        // Helpshift's JSON utility (first commit) reads through the MiniJSON reader: numbers come as whole numbers,
        // a JSON null as an empty string.
        [Fact]
        public void HelpshiftJsonUtilityReadsThroughMiniJson()
        {
            Assert.Equal(HelpshiftAuthFailureReason.AUTH_TOKEN_NOT_PROVIDED, HelpshiftJSONUtility.getAuthFailureReason("{\"authFailureReason\": 0}"));
            HelpshiftUser user = HelpshiftJSONUtility.getHelpshiftUser("{\"identifier\":\"u1\",\"email\":\"a@b.c\",\"authToken\":null,\"name\":\"N\"}");
            Assert.Equal("u1", user.identifier);
            Assert.Equal("", user.authToken);
            Assert.Equal("N", user.name);
        }

        // Lorrorio.Core.Task (first commit) over TaskManager: the coroutine advances a step a frame, pauses, and
        // tells Finished(false) at its end; a stopped task tells Finished(true).
        [Fact]
        public void TaskRunsItsCoroutineOverFrames()
        {
            int steps = 0;
            bool? manual = null;
            var task = new Task(Count(() => steps++, 3));
            task.Finished += m => manual = m;
            Assert.Equal(0, steps);
            EngineLoop.RunFrame();
            Assert.Equal(1, steps);
            task.Pause();
            EngineLoop.RunFrame();
            Assert.Equal(1, steps);
            task.Unpause();
            for (int i = 0; i < 5; i++) EngineLoop.RunFrame();
            Assert.Equal(3, steps);
            Assert.False(task.Running);
            Assert.Equal(false, manual);

            var stopped = new Task(Count(() => steps++, 100));
            stopped.Finished += m => manual = m;
            EngineLoop.RunFrame();
            stopped.Stop();
            EngineLoop.RunFrame();
            Assert.Equal(true, manual);
        }

        private static IEnumerator Count(System.Action step, int times)
        {
            for (int i = 0; i < times; i++)
            {
                step();
                yield return null;
            }
        }

        // LeanTweenWrapper (first commit) over LeanTween: the value moves from its start to its end over the
        // tween's duration, a frame at a time; a cancelled tween stops where it is.
        [Fact]
        public void TweenMovesValueOverFrames()
        {
            Transform target = new GameObject("Tweened").transform;
            var data = ScriptableObject.CreateInstance<TweenData>();
            data.duration = 0.5f;
            data.ease = EaseType.linear;
            float value = -1f;
            LeanTweenWrapper.TweenValue<float>(target, v => value = v, 0f, 10f, data);
            EngineLoop.RunFrame();
            Assert.InRange(value, 0.6f, 0.7f);
            for (int i = 0; i < 6; i++) EngineLoop.RunFrame();
            Assert.InRange(value, 4.6f, 4.7f);
            for (int i = 0; i < 10; i++) EngineLoop.RunFrame();
            Assert.Equal(10f, value);

            LeanTweenWrapper.TweenValue<float>(target, v => value = v, 0f, 10f, data);
            EngineLoop.RunFrame();
            LeanTweenWrapper.Cancel(target);
            float stopped = value;
            EngineLoop.RunFrame();
            Assert.Equal(stopped, value);
        }

        // ApplePurchaseService (first commit) over the StoreKit stand-in: a purchase answers cancelled, unpaid, and
        // its handlers are taken off again; there are no products to list.
        [Fact]
        public void ApplePurchaseAnswersUnpaid()
        {
            var service = new ApplePurchaseService();
            ResultStatus? status = null;
            PurchaseInfo purchase = new PurchaseInfo();
            service.Purchase("gems_100", (s, p) => { status = s; purchase = p; });
            Assert.Equal(ResultStatus.UserCancelled, status);
            Assert.Null(purchase);
            Assert.Null(Prime31.StoreKitManager.purchaseCancelledEvent);
            service.QueryInventory(new[] { "gems_100" }, (s, products, purchases) => status = s);
            Assert.Equal(ResultStatus.Failure, status);
        }

        // Fields a reader does not know, or knows with another type, are skipped whole (a nested struct with its
        // strings included) and the reader goes on to the end of the struct.
        [Fact]
        public void ThriftReaderSkipsFieldsItDoesNotKnow()
        {
            var entry = new GuildMemberLeaderboard { Member = new GuildMember { Id = 1, Name = "a b" }, Rank = 2, Score = 3 };
            string path = Path.Combine(Path.GetTempPath(), "sdktests-" + System.Guid.NewGuid() + ".json");
            try
            {
                ThriftHelper.SaveAsJSONTo(path, entry);
                byte[] bytes = File.ReadAllBytes(path);
                var other = ThriftHelper.DeserializeFromByteArray<TutorialInfo, Thrift.Protocol.TJSONProtocol>(bytes);
                Assert.False(other.__isset.tutorialFailureCount);
                Assert.False(other.__isset.alreadyStartedTutorials);
                Assert.False(other.__isset.completedNissaTrials);
                var binary = new TutorialInfo().FromByteArray(entry.ToByteArray());
                Assert.False(binary.__isset.tutorialFailureCount);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // BuildInfo (first commit) reads its configuration through LitJson's JsonMapper: a list comes back as a
        // list its readers enumerate, a whole number as an int.
        [Fact]
        public void BuildInfoReadsListsThroughJsonMapper()
        {
            var parse = typeof(BuildInfo).GetMethod("CreateFromJson", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .MakeGenericMethod(typeof(Dictionary<string, object>));
            var data = (Dictionary<string, object>)parse.Invoke(null, new object[] { "{\"service.lorrorio-game-gateway.app.CacheRouteList\": [\"profile\", \"cards\"], \"sdk.count\": 3}" });
            BuildInfo.UpdateData(data);
            Assert.Equal(new[] { "profile", "cards" }, BuildInfo.CacheRouteList);
            Assert.Equal(3, data["sdk.count"]);
        }
    }
}
