// Stand-in for the Unity engine's Android bridge and the device behind it: it runs what is posted to
// the UI thread and prints the text of each toast that is shown.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        readonly string className;
        readonly object[] args;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            // Runs the runnable at once on the calling thread, whereas Unity hands it to the
            // Android UI thread to run later.
            if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
            else if (methodName == "show" && className == "android.widget.Toast")
                Console.WriteLine("Toast (" + (Equals(this.args[2], 1) ? "long" : "short") + "): " + ((AndroidJavaObject)this.args[1]).args[0]);
        }

        public T Call<T>(string methodName, params object[] args) =>
            methodName == "getApplicationContext" ? (T)(object)new AndroidJavaObject("android.content.Context") : default;

        public T CallStatic<T>(string methodName, params object[] args) =>
            methodName == "makeText" ? (T)(object)new AndroidJavaObject(className, args) : default;

        public T GetStatic<T>(string fieldName) => fieldName switch
        {
            "currentActivity" => (T)(object)new AndroidJavaObject("android.app.Activity"),
            "LENGTH_SHORT" => (T)(object)0,
            "LENGTH_LONG" => (T)(object)1,
            _ => default
        };
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
