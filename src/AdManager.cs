/*
 * Drives an Android ad plugin through Unity's Java bridge. Init hands the current activity, a
 * debug flag and the app credentials to a Java object created by class name. LoadAd asks that
 * object to prepare an ad, and ShowAd gates display with a call counter. Each method builds a
 * fresh Java object and re-reads the current activity before calling it.
 */
using System;
using UnityEngine;

public class AdManager : SingleInstance<AdManager>
{

    private static bool debugOpen = false;

    private static string APP_ID = "your_app_id";
    private static string APP_KEY = "fake_app_key";
    private static string APP_TOKEN = "fake_app_token";
    private static string AD_ID = "your_ad_id";

    /// <summary>
    /// Counts ShowAd calls since the last shown ad; it returns to 0 only when an ad is actually
    /// shown.
    /// </summary>
    public int waittingCount;
    public AndroidJavaObject mainActivity;
    public AndroidJavaObject javaAdManager;
    private const string AAR = "com.xiaomi.ad.demo.AdApplication";

    /// <summary>
    /// Number of ShowAd calls needed before an ad may appear: with 4, calls one to three only
    /// count, and the fourth checks readiness.
    /// </summary>
    public int adInterval = 4;

    public void Init()
    {
        try
        {
            this.javaAdManager = new AndroidJavaObject(AAR);
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            this.mainActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (this.javaAdManager != null && mainActivity != null)
            {
                // Passes the activity first, then the debug flag and the four credential strings;
                // any failure in this block is logged, not rethrown.
                this.javaAdManager.Call("Init", this.mainActivity, AdManager.debugOpen, APP_ID, APP_KEY, APP_TOKEN, AD_ID);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("广告初始化失败" + e.ToString());
        }
    }

    public void LoadAd()
    {
        this.javaAdManager = new AndroidJavaObject(AAR);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        this.mainActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (this.javaAdManager == null || mainActivity == null)
        {
            this.Init();
        }
        else
        {
            this.javaAdManager.Call("CreateActivity", mainActivity);
        }
    }

    public void ShowAd()
    {
        if (this.waittingCount == 0)
        {
            this.LoadAd();
        }

        this.waittingCount++;

        if (this.waittingCount < this.adInterval)
        {
            return;
        }

        // When the ad is not ready the counter is kept, so the next call retries: if call 4 fails,
        // call five sees 5 >= 4 and checks again.
        if (!this.AdIsReady())
        {
            this.LoadAd();

            return;
        }

        this.waittingCount = 0;

        this.javaAdManager = new AndroidJavaObject(AAR);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        this.mainActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        this.javaAdManager.Call("ShowAd");
    }

    public bool AdIsReady()
    {
        this.javaAdManager = new AndroidJavaObject(AAR);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        this.mainActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        return this.javaAdManager.Call<bool>("AdIsReady");
    }

}
