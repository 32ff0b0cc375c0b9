/*
 * Reaches the current Android activity and its package manager through Unity's JNI wrappers,
 * disposing each one. Any exception is logged, and the method returns 0 on every path.
 */
using UnityEngine;

public static class IntegrityController {
    public static int GetSignatureHash() {
        try {
            using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity")) {
                    using (AndroidJavaObject packagemanager = currentActivity.Call<AndroidJavaObject>("getPackageManager")) {
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return 0;
		}

        return 0;
	}
}
