// Replacement for Unity Test Tools' IntegrationTest (not that package): a test component reports its result to the log, in the
// messages the test runner reads ("IntegrationTest Pass", "IntegrationTest Fail").
using UnityEngine;

public static class IntegrationTest
{
    public const string passMessage = "IntegrationTest Pass";
    public const string failMessage = "IntegrationTest Fail";

    public static void Pass()
    {
        Debug.Log(passMessage);
    }

    public static void Fail(string reason)
    {
        Debug.LogError(failMessage + ": " + reason);
    }

    public static void Assert(bool condition)
    {
        Assert(condition, string.Empty);
    }

    public static void Assert(bool condition, string message)
    {
        if (!condition) Fail("Assertion failed: " + message);
    }
}
