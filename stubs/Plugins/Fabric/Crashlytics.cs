// Stand-in for Fabric's Crashlytics SDK (a crash-report service, not rebuilt): logs what it is sent.
using System;

namespace Fabric.Crashlytics
{
	public static class Crashlytics
	{
		private static void Note(string what)
		{
			Console.WriteLine("[Crashlytics] " + what);
		}

		public static void SetDebugMode(bool debugMode) { Note("SetDebugMode " + debugMode); }
		public static void Log(string message) { Note(message); }
		public static void SetUserIdentifier(string identifier) { Note("SetUserIdentifier " + identifier); }
		public static void SetUserName(string name) { Note("SetUserName " + name); }
		public static void SetUserEmail(string email) { Note("SetUserEmail " + email); }
		public static void SetKeyValue(string key, string value) { Note("SetKeyValue " + key + "=" + value); }

		public static void RecordCustomException(string name, string reason, string stackTraceString)
		{
			Note("RecordCustomException " + name + ": " + reason + "\n" + stackTraceString);
		}

		// The SDK's forced crash for testing the reporter.
		public static void Crash()
		{
			throw new InvalidOperationException("Crashlytics.Crash");
		}
	}
}
