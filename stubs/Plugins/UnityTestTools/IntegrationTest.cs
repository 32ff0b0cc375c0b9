// Replacement for Unity Test Tools' IntegrationTest: a test in a scene reports its result to the log, as
// "IntegrationTest Pass" or "IntegrationTest Fail" (with the reason); an assert that holds passes the test.
using UnityEngine;

public static class IntegrationTest
{
	public const string passMessage = "IntegrationTest Pass";
	public const string failMessage = "IntegrationTest Fail";

	public static void Pass()
	{
		Debug.Log(passMessage);
	}

	public static void Assert(bool condition)
	{
		Assert(condition, "");
	}

	public static void Assert(bool condition, string message)
	{
		if (condition)
		{
			Pass();
		}
		else
		{
			Debug.Log(failMessage);
			if (!string.IsNullOrEmpty(message))
			{
				Debug.Log(message);
			}
		}
	}
}
