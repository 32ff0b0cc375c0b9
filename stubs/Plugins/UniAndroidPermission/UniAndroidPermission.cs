// Stand-in for the UniAndroidPermission plugin (Android's runtime permissions, not rebuilt): as the plugin
// answers off Android, every permission is granted, and a request is allowed at once.
using System;

public enum AndroidPermission
{
	WRITE_EXTERNAL_STORAGE
}

public static class UniAndroidPermission
{
	public static bool IsPermitted(AndroidPermission permission)
	{
		return true;
	}

	public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action onDeny = null)
	{
		if (onAllow != null)
		{
			onAllow();
		}
	}
}
