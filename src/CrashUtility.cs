/*
 * Static helpers that each deliberately end or break the running program in a different way,
 * mostly logging their own name first. They are used to exercise crash reporting.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public static class CrashUtility 
{
	/// <summary>
	/// Binds to the Windows kernel32 RaiseException, so the call needs kernel32.dll to load and
	/// throws instead where it cannot.
	/// </summary>
	[DllImport("kernel32.dll")]
	static extern void RaiseException(uint dwExceptionCode, uint dwExceptionFlags, uint nNumberOfArguments, IntPtr lpArguments);

	public static void Crash_ByExternalCall ()
	{
		Debug.Log ("CrashUtility.Crash_ByExternalCall");
		RaiseException (13, 0, 0, (IntPtr)1);
	}

	public static void Crash_ByMarshalCalling ()
    {
        Debug.Log ("CrashUtility.Crash_ByMarshalCalling");
		object pStructureObject = 0;
		IntPtr pAllocatedMemory = (IntPtr)0x123456789L;
		// Writes a boxed int to an address that was never allocated, so the native write faults.
		Marshal.StructureToPtr (pStructureObject, pAllocatedMemory, false);
	}

	public static void Crash_ByNullPointer ()
	{
		Debug.Log ("CrashUtility.Crash_ByNullPointer");
		MonoBehaviour pBehaviour = null;
		// Reading gameObject through the null local throws NullReferenceException before SetParent
		// is reached.
		pBehaviour.gameObject.transform.SetParent ( null );
	}
	
	/// <summary>
	/// The editor crash on inifinite loop (window not responding) (tips: call MonoBehaviour + Getter + 1)
	/// </summary>
	public static bool Crash_ByLoop()
	{
		// Calls itself with no exit condition, so it never returns and ends in stack overflow.
		return Crash_ByLoop ();
	}

	public static void Crash_ByLoops()
	{
		Debug.Log ("CrashUtility.Crash_ByLoops");
		throw new Exception("CrashUtility.Crash_ByLoops");
	}

	public static void Crash_ByCrashlytics()
	{
		Debug.Log ("CrashUtility.Crash_ByCrashlytics");
		Fabric.Crashlytics.Crashlytics.Crash ();
	}
}
