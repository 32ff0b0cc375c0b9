// Replacement for Unity Test Tools' IntegrationTest: a test in a scene reports its result, "IntegrationTest Pass" or
// "IntegrationTest Fail" with the reason of a failed assert, to the log and to Results, where the runner reads it; an
// assert that holds reports nothing.
using System.Collections.Generic;
using UnityEngine;

public static class IntegrationTest
{
	public const string passMessage = "IntegrationTest Pass";
	public const string failMessage = "IntegrationTest Fail";

	/// <summary>
	/// The results reported, in turn.
	/// </summary>
	public static readonly List<string> Results = new List<string>();

	public static void Pass()
	{
		Report(passMessage);
	}

	public static void Assert(bool condition)
	{
		Assert(condition, "");
	}

	public static void Assert(bool condition, string message)
	{
		if (!condition)
		{
			Report(string.IsNullOrEmpty(message) ? failMessage : failMessage + ": " + message);
		}
	}

	static void Report(string result)
	{
		Debug.Log(result);
		Results.Add(result);
	}
}
