/*
 * Shows a short Android toast with a message; on any other platform showMessage returns without
 * doing anything.
 */
using UnityEngine;

public class Toast {
    static AndroidJavaObject currentActivity;

    static string toastString;
    public static void showMessage(string message) {
        if (Application.platform != RuntimePlatform.Android)
            return;
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // The activity and message go into static fields because the runnable showToast takes no
        // arguments. It runs on Android's UI thread, where the Toast is created and shown with
        // LENGTH_SHORT.
        toastString = message;
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(showToast));
    }

    static void showToast()
    {
        Debug.Log("Running on UI thread");
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString);
        AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT"));
        toast.Call("show");
    }
}
