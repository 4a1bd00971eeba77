/*
 * Bridges to Android through Unity's JNI wrappers. Each method looks up a Java class or the
 * current activity and makes one call or a chain of calls. It copies any result into a managed
 * string and disposes the wrappers it created. The methods share no state and need no call order,
 * but all of them rely on Android classes.
 */
using UnityEngine;

public static class NativeHelper
{

    public static void StartAppStoreOrGooglePlay()
    {
        // Only the package name is kept, and it is a managed string, so it stays valid after the
        // wrappers are disposed below.
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        string packageName = activity.Call<string>("getPackageName");

        player.Dispose();
        activity.Dispose();

        Application.OpenURL("market://details?id=" + packageName);
    }

    public static void StartRalbenorLogin()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        string packageName = activity.Call<string>("getPackageName");

        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        // The intent names a class inside this app's own package, so it targets exactly that
        // activity.
        intent.Call<AndroidJavaObject>("setClassName", packageName, "com.bribetor.eva.RalbenorLoginActivity");
        activity.Call("startActivity", intent);

        player.Dispose();
        activity.Dispose();
        intent.Dispose();
    }

    public static string GetRalbenorAccessToken()
    {
        var helper = new AndroidJavaClass("com.bribetor.ralbenor.sdk.android.impl.util.BsmoHelpers");
        var pref = helper.CallStatic<AndroidJavaObject>("getSharedPreferencesPrivate");
        // When no access_token entry exists, the empty string passed as the default is returned.
        string token = pref.Call<string>("getString", "access_token", string.Empty);

        helper.Dispose();
        pref.Dispose();

        return token;
    }

    public static string GetRalbenorUserId()
    {
        var ralbenor = new AndroidJavaClass("com.bribetor.ralbenor.sdk.android.api.Ralbenor");
        var bush = ralbenor.CallStatic<AndroidJavaObject>("getSharedInstance");
        var user = bush.Call<AndroidJavaObject>("getCurrentUser");
        string userId = user.Call<string>("getUserId");

        ralbenor.Dispose();
        bush.Dispose();
        user.Dispose();

        return userId;
    }

    /// <summary>
    /// Always reports false.
    /// </summary>
    public static bool IsShowingModalViewController()
    {
        return false;
    }
}
