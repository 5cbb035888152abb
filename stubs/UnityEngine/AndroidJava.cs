// Plain stand-in of the engine's Java bridge (AndroidJavaObject, AndroidJavaClass) for the two Java
// classes that AdManager names: UnityPlayer, whose currentActivity is a plain object, and the ad
// SDK's class, a plain ad stand-in that shows nothing: Init records the call, CreateActivity loads
// an ad, AdIsReady says whether one is loaded, ShowAd prints a line and uses the ad up. Its state
// is kept across instances, as a Java class's static state would be.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private const string AdClass = "com.xiaomi.ad.demo.AdApplication";
        private const string PlayerClass = "com.unity3d.player.UnityPlayer";

        private static bool adInitialized;
        private static bool adLoaded;

        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            if (className != AdClass && className != PlayerClass && className != "android.app.Activity")
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object result = null;
            switch (className == AdClass ? methodName : string.Empty)
            {
                case "Init":
                    adInitialized = true;
                    break;
                case "CreateActivity":
                    adLoaded = adInitialized;
                    break;
                case "AdIsReady":
                    result = adLoaded;
                    break;
                case "ShowAd":
                    if (adLoaded)
                    {
                        Console.WriteLine("[ad] a full-screen ad was shown");
                        adLoaded = false;
                    }
                    break;
                default:
                    throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
            }
            return (T)result;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject("android.app.Activity");
        }
    }
}
