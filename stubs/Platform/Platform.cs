// Stand-ins for the platform SDK wrappers the game calls (not rebuilt: no ad network, store,
// analytics service, share sheet, notification service or haptics here). Ads answer unpaid, so
// no reward callback runs; the share sheet, notifications, analytics and haptics print what they
// are given to standard output; the host reports an EU user through WJUtils.ReportEUUser.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The platform bridge: banner state, consent, local notifications, device facts.</summary>
public static class WJUtils
{
    static bool s_BannerVisible;
    static readonly List<string> s_Notifications = new List<string>();

    public static event Action OnShowGDPRDialog;

    /// <summary>The local notifications now scheduled.</summary>
    public static IList<string> Notifications { get { return s_Notifications; } }

    public static void Start(string appId, string appKey) { Debug.Log("[platform] start " + appId); }

    public static void CallAction_Void(int action, string arg) { Console.WriteLine("[platform] action " + action + " " + arg); }

    public static bool IsAdsVisible() { return s_BannerVisible; }

    public static void HideAds() { s_BannerVisible = false; }

    internal static void ShowBanner() { s_BannerVisible = true; }

    public static void setGDPRAdsConsent(bool consent) { Console.WriteLine("[platform] ads consent " + consent); }

    public static void ClearAllLocalNotifications()
    {
        s_Notifications.Clear();
        Console.WriteLine("[notifications] cleared");
    }

    public static void AddCommonLocalNotifications(string nextDay, string thirdDay, string fourthDay)
    {
        s_Notifications.AddRange(new[] { nextDay, thirdDay, fourthDay });
        foreach (var text in new[] { nextDay, thirdDay, fourthDay }) Console.WriteLine("[notifications] scheduled: " + text);
    }

    public static string GetDeviceType() { return "AndroidPhone"; }

    public static void PlayUIImpactFeedback(int style) { Console.WriteLine("[haptics] impact " + style); }

    /// <summary>The host's `eu`: the SDK reports that the user is in the EU.</summary>
    public static void ReportEUUser() { OnShowGDPRDialog?.Invoke(); }

    static WJUtils()
    {
        Engine.OnReset += () =>
        {
            s_BannerVisible = false;
            s_Notifications.Clear();
            OnShowGDPRDialog = null;
        };
    }
}

/// <summary>2D sound: nothing is heard; the mute switches are kept in PlayerPrefs and muted sounds are skipped.</summary>
public static class WJSound2D
{
    public static bool MuteSoundEffect
    {
        get { return PlayerPrefs.GetInt("isSound2DMuteSoundEffect") == 1; }
        set { PlayerPrefs.SetInt("isSound2DMuteSoundEffect", value ? 1 : 0); PlayerPrefs.Save(); }
    }

    public static bool MuteBackground
    {
        get { return PlayerPrefs.GetInt("isSound2DMuteBackground") == 1; }
        set { PlayerPrefs.SetInt("isSound2DMuteBackground", value ? 1 : 0); PlayerPrefs.Save(); }
    }

    public static void PlayEffect(string name)
    {
        if (!MuteSoundEffect) Debug.Log("[sound] " + name);
    }

    public static void PlayBackground(string name)
    {
        if (!MuteBackground) Debug.Log("[music] " + name);
    }

    public static void StopAllEffect() { }
}

/// <summary>The application object of the first scene: it lives across scene loads.</summary>
public class WJApplication : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        SuperOnAwake();
    }

    protected virtual void SuperOnAwake() { }
}

/// <summary>The ad network: banners show, videos answer unpaid and never call back.</summary>
public class AdsMananger
{
    public enum BANNER_TYPE_INDEX { BANNER_INDEX0 }
    public enum VIDEO_TYPE_INDEX { VIDEO_INDEX0, VIDEO_INDEX1 }

    public static AdsMananger Instance { get; } = new AdsMananger();

    public void playBannerAds(BANNER_TYPE_INDEX index) { WJUtils.ShowBanner(); }

    public void playVideoAds(GameObject target, string callback, VIDEO_TYPE_INDEX index)
    {
        Console.WriteLine("[ads] video " + index + ": not available, no reward");
    }
}

public static class RenveVanHelper
{
    public static void Init(string appId, string appSecret) { Console.WriteLine("[analytics] init"); }
    public static void TriggerAppStartEvent() { Console.WriteLine("[analytics] app start"); }
    public static void Track(string eventName, params object[] args) { Console.WriteLine("[analytics] " + eventName + " " + string.Join(" ", args)); }
}

public static class AppsFlyerEventHelper
{
    public static void Init(string devKey, string appId) { Console.WriteLine("[analytics] attribution init " + appId); }
    public static void StopTracking() { Console.WriteLine("[analytics] attribution stopped"); }
}

public static class FacebookEventHelper
{
    public static void TrackAppActivateEvent() { Console.WriteLine("[analytics] app activate"); }
}

public static class EventTrackingHelper
{
    public static void TrackEvent(string eventName) { Console.WriteLine("[analytics] " + eventName); }
}

/// <summary>The cross-promotion view: no promotion network here, so there is no instance.</summary>
public class CrossPromoView : MonoBehaviour
{
    public static CrossPromoView _instance;

    public bool IsReady() { return false; }
    public void Show(float x, float y, float width, float height, float angle) { }
    public void Hide() { }
}

public static class NCUtils
{
    /// <summary>The share sheet: prints what would be shared.</summary>
    public static void ShareMore(string text, string url, string imagePath)
    {
        Console.WriteLine("[share] " + text + " | " + url + " | " + imagePath);
    }
}
