/*
 * Checks whether an Android package can be launched by asking the current Unity activity's
 * PackageManager for that package's launch intent through the Java bridge. The four wrappers each
 * pass one fixed package name to that check.
 */
using UnityEngine;

public static class MobileUtility
{
    public static bool IsAppInstalled(string bundleID)
    {
        // The editor has no Android activity to query, so the check returns false before touching
        // any Java class.
        if (Application.isEditor) return false;
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        // A Java exception during the lookup is swallowed and leaves launchIntent null, so a
        // failed lookup is reported as not installed.
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (System.Exception)
        {
        }

        //if it is not null then it is installed else the app is not installed or is disabled
        if (launchIntent == null)
            return false;

        return true;
    }

    public static bool GoogleStoreInstalled()
    {
        return IsAppInstalled("com.android.vending");
    }
    public static bool AmazonStoreInstalled()
    {
        return IsAppInstalled("com.amazon.mShop.android");
    }
    public static bool FacebookInstalled()
    {
        return IsAppInstalled("com.facebook.katana");
    }
    public static bool TwitterInstalled()
    {
        return IsAppInstalled("com.twitter.android");
    }
}
