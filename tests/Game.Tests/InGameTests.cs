using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    // The game's own automated tests (src/AutomatedTests) run as Unity Test Tools' runner runs them: the game started from the
    // player's table against the game server's stand-in and a guest logged in through the game's login, the test scene loaded
    // beside the game, then each test object of the scene started in turn until it reports its result or its time is out.
    [TestCaseOrderer("Game.Tests.InGameTests+InTurn", "Game.Tests")]
    public class InGameTests : IClassFixture<InGameTests.Game>
    {
        // The test scene's tests in its order, each leaving the guest as the next needs it: the planeswalker bought with all the
        // guest's gems, the booster is out of currency until the gems are added.
        static readonly string[] Order = { "TestClaimTutorialBooster", "TestClaimDailyReward", "TestBlacklistedUsername", "TestAbandonSecondEncounter",
            "TestBuyAllPlaneswalkers", "TestBuyBoosterOutOfCurrency", "TestAddCurrency", "TestBuyBoosterSuccess" };
        public static IEnumerable<object[]> Tests { get { return Order.Select(t => new object[] { t }); } }

        public class InTurn : Xunit.Sdk.ITestCaseOrderer
        {
            public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
            {
                return testCases.OrderBy(c => System.Array.IndexOf(Order, c.TestMethodArguments[0]));
            }
        }

        // The test scene: its TestContext (a booster of the data set to buy, the card the tutorial booster grants) and the tests,
        // inactive until the runner starts them.
        static ObjectSpec[] Scene()
        {
            var context = new ObjectSpec("TestContext", "AutomatedTests.Scripts.Tests.TestContext");
            context.Values["BoosterPackToBuy"] = "BOOSTER_ALL";
            context.Values["CardToTestInTutorial"] = "U05";
            var roots = new List<ObjectSpec> { context };
            foreach (string test in Order) roots.Add(new ObjectSpec(test, "AutomatedTests.Scripts.Tests." + test) { Active = false });
            roots.Last(r => r.Name == "TestAddCurrency").Values["_amount"] = 10;
            roots.Last(r => r.Name == "TestAddCurrency").Values["_currencyType"] = "Hard";
            return roots.ToArray();
        }

        public sealed class Game : System.IDisposable
        {
            readonly System.Net.HttpListener _server = ScreensTests.StartServer(world => { });
            readonly string _persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ingame-" + System.Guid.NewGuid());

            public Game()
            {
                ScreensTests.BootNewGuest("http://127.0.0.1:" + ScreensTests.Port(_server) + "/", _persistent, new System.Text.StringBuilder());
                ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>("IntegrationTests", Scene()));
                SceneManager.LoadScene("IntegrationTests", LoadSceneMode.Additive);
                EngineLoop.RunFrame();
            }

            public void Dispose()
            {
                ContentTable.Scenes.RemoveAll(s => s.Key == "IntegrationTests");
                ScreensTests.Finish(_server, _persistent);
            }
        }

        // Starts the test's object and runs frames until it reports, or its 5 s of game time (the runner's default timeout) are out.
        [Theory]
        [MemberData(nameof(Tests))]
        public void Passes(string test)
        {
            GameObject go = SceneManager.GetSceneByName("IntegrationTests").GetRootGameObjects().First(g => g.name == test);
            int reported = IntegrationTest.Results.Count;
            float end = Time.time + 5f;
            go.SetActive(true);
            while (IntegrationTest.Results.Count == reported && Time.time < end) EngineLoop.RunFrame();
            go.SetActive(false);
            Assert.Equal(IntegrationTest.passMessage, IntegrationTest.Results.Skip(reported).FirstOrDefault() ?? "timed out");
        }
    }
}
