/*
 * Gets the current Unity Android activity through JNI, passes it to the static Java method
 * retrieveCSIReferrer of the plugin class and returns that method's string unchanged.
 */
using UnityEngine;

public class InstallRefferer {
    private const string PackageName = "net.talmerix.unilocalnotification.FenvoTroInstallReceiver";

    public static string  getInstallRefferer()
    {
        using (AndroidJavaClass unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject unityActivity = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaClass pluginClass = new AndroidJavaClass(PackageName))
        {
            return pluginClass.CallStatic<string>("retrieveCSIReferrer", unityActivity);
        }
    }
}
