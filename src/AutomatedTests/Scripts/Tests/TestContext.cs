using UnityEngine;

namespace AutomatedTests.Scripts.Tests
{
    /// <summary>
    /// The test scene's settings that the integration tests look up: which booster pack to buy, and
    /// which card the tutorial booster must grant.
    /// </summary>
    public class TestContext : MonoBehaviour
    {
        public string BoosterPackToBuy;
        public string CardToTestInTutorial;
    }
}
