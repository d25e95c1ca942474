using System;
using TORVILOR;
using UnityEngine;

public class ApplicationScene : WJApplication
{
    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();

        gameObject.AddComponent<AdsManager>();
        gameObject.AddComponent<SkinManager>();
        gameObject.AddComponent<TournamentManager>();
        gameObject.AddComponent<FestivalManager>();

        Initialize();

        if (UIManager.Instance == null)
        {
            var prefab = Resources.Load("UI/UIRoot");
            Instantiate(prefab);
        }

        if (GameSetting.AppPlatform == PlatformVersion.ChineseAudit &&
            GameData.GetCoin() <= 0)
        {
            GameData.SetCoin(10000);
        }
    }

    private void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            GameData.AddMTBackgroundPlay();
            WJUtils.ClearAllLocalNotifications();
            Debug.Log($"ApplicationScene--------进入前台 {DateTime.Now}");
        }
        else
        {
            WJUtils.ClearAllLocalNotifications();
            WJUtils.AddCommonLocalNotifications(
                MessageTemplate.Tem("notify:nextday").Text,
                MessageTemplate.Tem("notify:thirdday").Text,
                MessageTemplate.Tem("notify:fourthday").Text);
            Debug.Log($"ApplicationScene--------进入后台 {DateTime.Now}");
            ICloudManager.SynchronizeData();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            FacebookEventHelper.TrackAppActivateEvent();
        }
    }

    private void Initialize()
    {
        SettingReader.ScriptableObject.Language =
            Application.systemLanguage == SystemLanguage.ChineseTraditional ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.Chinese
                ? SystemLanguage.Chinese
                : Application.systemLanguage;

#if UNITY_IOS

        WJUtils.Start("com.lanvirex.bigbigfish.vivo", "YOUR_APP_KEY");

#elif UNITY_ANDROID
        WJUtils.Start("com.lanvirex.bigbigfish.vivo", "YOUR_APP_KEY");
#else
         WJUtils.Start("com.lanvirex.bigbigfish.vivo", "YOUR_APP_KEY");
#endif

        Social.localUser.Authenticate(success =>
        {
            Debug.Log("*** Authenticate: success = " + success);
        });

        RenveVanHelper.Init("YOUR_APP_ID", "YOUR_APP_SECRET");
        RenveVanHelper.TriggerAppStartEvent();

        AppsFlyerEventHelper.Init("", "com.lanvirex.bigbigfish.vivo");

        if (GameSetting.AppPlatform != PlatformVersion.Official)
        {
            GameData.SetUserABTest(false);
        }
        else
        {
            if (PlayerPrefs.GetInt("_MT_INSTALL", 0) == 0) //无旧版本，是新安装
            {
                GameData.SetABInitVersion();
            }

            GameData.SetUserABTest(false);
        }

        GameData.InitABType();
        ICloudManager.Init();


        if (!GameData.GetGDPR_Analytics())
        {
            AppsFlyerEventHelper.StopTracking();
        }

        WJUtils.OnShowGDPRDialog += OnShowGDPRDialog;

        GameData.SetLogin();
    }


    private void OnShowGDPRDialog()
    {
        Debug.Log("===========GDPR Callback=====");
        GameData.SetGDPR_EUUser(1); //收到此回调接口，下一次安装游戏即为户籍为EU，显示Dialog
        GameData.SetGDPR_Verify(false); //重置为未更改过默认的广告追踪和数据分析,如果户籍为欧盟，设置为不允许，再次安装游戏如果还是欧盟户籍则不允许统计
        if (UIManager.Instance != null)
        {
            UIManager.Instance.OpenGDPR_FirstTime();
        }
    }
}
