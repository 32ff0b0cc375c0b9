/*
 * Test screen for crash reporting. Start initializes the Crashlytics bridge and logs a counter
 * every second. OnGUI draws a column of 300-pixel buttons, each of which logs, sets user data and
 * keys, or triggers one of the CrashUtility failures. Each crash button's follow-up custom
 * exception record and debug log run only if the crash call returns without throwing.
 */
using UnityEngine;

public class crasher : MonoBehaviour 
{
    /// <summary>
    /// Counter for LogTick; the post-increment makes the first message read Log number 0.
    /// </summary>
    private int m_iTick;
    /// <summary>
    /// Counter for the log button, cycling from 0 to 10.
    /// </summary>
    private int i;

    void Start()
    {
		Lorrorio.FabricCrashlytics.CrashlyticsBridge.Initialize ();
        Debug.Log("start debug mode");
        // Invoked by method name, first after one second and then every second.
        InvokeRepeating("LogTick", 1f, 1f);
    }

    public void LogTick()
    {
        Lorrorio.FabricCrashlytics.CrashlyticsBridge.Log("Log number " + m_iTick++);
    }


    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 300, 300), "crash me"))
        {
            Debug.Log("Crash me! in 321");
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.Log ("Will crash in 3..");
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.Log ("Will crash in 2..");
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.Log ("Will crash in 1..");
			CrashUtility.Crash_ByCrashlytics();
			// Reached only if the forced crash call returns.
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.Log ("crash here?");
        }

        if (GUI.Button(new Rect(0, 300, 300, 300), "crash me (External) 1"))
        {
            CrashUtility.Crash_ByExternalCall();
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.RecordCustomException ("alex's custom", "no reason 1", "no stack trace");
            Debug.Log("Crash me! (not too hard) 1");
        }
        if (GUI.Button(new Rect(0, 600, 300, 300), "crash me (marshal) 2"))
        {
            CrashUtility.Crash_ByMarshalCalling();
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.RecordCustomException ("alex's custom", "no reason 2", "no stack trace");
            Debug.Log("Crash me! (not too hard) 2");
        }
        if (GUI.Button(new Rect(0, 900, 300, 300), "crash me (Null) 3"))
        {
            CrashUtility.Crash_ByNullPointer();
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.RecordCustomException ("alex's custom", "no reason 3", "no stack trace");
            Debug.Log("Crash me! (not too hard) 3");
        }


        if (GUI.Button(new Rect(0, 1200, 300, 300), "sets"))
        {
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.SetupPlayer ("1234", "alexm", "alex@studio.example");
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.SetKeyValue ("tag", "tester, cheater");
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.SetKeyValue ("os", "android");
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.SetKeyValue ("type", "guest");
            Debug.Log("set datas");
        }

        if (GUI.Button(new Rect(0, 1500, 300, 300), "log"))
        {
			Lorrorio.FabricCrashlytics.CrashlyticsBridge.Log ("log> "+i);
			Debug.Log ("log> "+i);
			// i++ yields the old value and then raises i, and the false branch stores the raised
			// value. With i at 9 the test sees 9 and i becomes 10. With i at 10 the test sees 10
			// and i resets to 0, so the log shows 0 through 10 and repeats.
			i = i++ >= 10 ? 0 : i;
        }
    
	}

	public class Nothing
	{
		public System.Object Test;
		public void Tests()
		{
		}
	}
}
