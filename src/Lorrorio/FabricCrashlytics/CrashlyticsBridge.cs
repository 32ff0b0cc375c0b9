/*
 * Thin static wrapper that forwards logs, user identity, custom keys, custom exceptions and forced
 * crashes to the Fabric Crashlytics SDK. Initialize logs a start message, switches the SDK into
 * debug mode and then sets the Initialized flag. No method here reads that flag, so calls made
 * before Initialize still go straight to the SDK. OnDestroy does nothing.
 */
using System.Collections.Generic;

namespace Lorrorio.FabricCrashlytics 
{
	public class CrashlyticsBridge 
	{
		private static bool m_bInitialized = false;

		public static bool Initialized 
		{ 
			get { return m_bInitialized; } 
		}

		public static void Initialize ()
		{
			Log ("CrashlyticsBridge started");
			Fabric.Crashlytics.Crashlytics.SetDebugMode (true);
			m_bInitialized = true;
		}	

		public static void OnDestroy()
		{
		}

		public static void Log (string sLog)
		{
			Fabric.Crashlytics.Crashlytics.Log (sLog);
		}

		public static void SetupPlayerIdentifier (string sUderIdentifier)
		{
			Fabric.Crashlytics.Crashlytics.SetUserIdentifier (sUderIdentifier);
		}

		public static void SetupPlayerName (string sUserName)
		{
			Fabric.Crashlytics.Crashlytics.SetUserName (sUserName);
		}

		public static void SetupPlayer (string sUderIdentifier, string sUserName, string sUserEmail = null)
		{
			// The email is forwarded only when it is given, while the identifier and name are
			// always forwarded, even when null.
			if (sUserEmail != null) { Fabric.Crashlytics.Crashlytics.SetUserEmail (sUserEmail); }
			Fabric.Crashlytics.Crashlytics.SetUserIdentifier (sUderIdentifier);
			Fabric.Crashlytics.Crashlytics.SetUserName (sUserName);
		}

		public static void SetKeyValues (Dictionary <string, string> mKeyPairValues)
		{
			// Each pair becomes its own SetKeyValue call, in the dictionary's enumeration order; a
			// null dictionary throws when foreach starts.
			foreach (var oKeyPair in mKeyPairValues) {
				SetKeyValue (oKeyPair.Key, oKeyPair.Value);
			}
		}

		public static void SetKeyValue (string sKey, string sValue)
		{
			Fabric.Crashlytics.Crashlytics.SetKeyValue (sKey, sValue);
		}

		public static void RecordCustomException (string sName, string sReason, string sStackTraceString)
		{
			Fabric.Crashlytics.Crashlytics.RecordCustomException (sName, sReason, sStackTraceString);
		}
	
		public static void Crash ()
		{
			Fabric.Crashlytics.Crashlytics.Crash ();
		}
	}
}
