// Stand-in for the UniAndroidPermission plugin (not that plugin): Android's runtime permissions on a device that has none to ask
// for; storage is writable, so every permission is held and a request is granted at once.
using System;

public static class UniAndroidPermission
{
    public static bool IsPermitted(AndroidPermission permission)
    {
        return true;
    }

    public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action onDeny = null)
    {
        if (onAllow != null) onAllow();
    }
}
