/*
 * Checks the main menu and its panels: the name field, skin selection, settings, the shop, skin
 * limits and missions, login streaks, consent pages, localized texts, notifications and the
 * message box. Each test boots the game, acts through Do commands or direct calls on SkinManager,
 * GameData and UIManager, then checks the windows and the saved values. Some tests boot a second
 * time to prove a value was saved, and tests that change shared state through reflection put it
 * back in a finally block.
 */
using System.Linq;
using System.Reflection;
using UI.Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu, the shop, skins, consent, texts, background and the message box.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void ATypedNameIsSavedWithSensitiveWordsMaskedAndAnEmptyOneRestoresIt()
    {
        Boot();
        // The offending word is masked with one asterisk per letter. Typing an empty name
        // afterwards puts the last saved name back into the field rather than saving an empty one.
        Do("type Input_Name what the FUCK");
        Assert.Equal("what the ****", GameData.GetPlayerName());
        Do("type Input_Name ");
        Assert.Equal("what the ****", Window<UIMainMenu>(EUIName.MainMenu).Input_Name.text);

        // The private platform field on the shared GameSetting instance is switched by reflection;
        // under ChineseAudit the same kind of word is saved unmasked.
        var platform = typeof(GameSetting).GetField("m_PlatformVersion", BindingFlags.Instance | BindingFlags.NonPublic);
        platform.SetValue(GameSetting.Instance, PlatformVersion.ChineseAudit);
        try
        {
            Do("type Input_Name shit happens");
            Assert.Equal("shit happens", GameData.GetPlayerName());
        }
        finally
        {
            // The finally block restores International even if an assertion fails, because
            // GameSetting.Instance outlives this test.
            platform.SetValue(GameSetting.Instance, PlatformVersion.International);
        }
    }

    [Fact]
    public void SkinSelectWrapsAtBothEndsAndKeepsOnlyOwnedSkins()
    {
        Boot();
        // From the default "shark", Prev wraps round to "mako". Next then comes back to "shark",
        // and a second Next stays on "shark".
        Do("tap Btn_SkinPrev");
        Assert.Equal("mako", GameData.GetSkinUse());
        Assert.Contains("skin on show: Mako(Clone)", Do("scene"));
        Do("tap Btn_SkinNext");
        Assert.Equal("shark", GameData.GetSkinUse());
        Do("tap Btn_SkinNext");
        Assert.Equal("shark", GameData.GetSkinUse());
        Assert.Contains("skin on show: Shark(Clone)", Do("scene"));
    }

    [Fact]
    public void SettingsSwitchesAreSavedAndShownOnTheNextStart()
    {
        Boot();
        var menu = Window<UIMainMenu>(EUIName.MainMenu);
        Do("tap Btn_Setting");
        Assert.True(menu.Root_Setting.activeSelf);
        // Each "On" button switches its option off, and tapping Btn_Setting a second time closes
        // the panel.
        Do("tap Btn_VibrateOn", "tap Btn_AudioOn", "tap Btn_BGMOn", "tap Btn_Setting");
        Assert.False(menu.Root_Setting.activeSelf);
        Assert.False(GameData.GetVibrate());
        Assert.True(WJSound2D.MuteSoundEffect);
        Assert.True(WJSound2D.MuteBackground);

        Boot();
        // After the reboot the panel shows the Off buttons, which proves the three switches were
        // saved.
        var show = Do("tap Btn_Setting", "show");
        Assert.Contains("[Btn_VibrateOff]", show);
        Assert.Contains("[Btn_AudioOff]", show);
        Assert.Contains("[Btn_BGMOff]", show);
        Assert.DoesNotContain("[Btn_VibrateOn]", show);
        Do("tap Btn_AudioOff");
        Assert.False(WJSound2D.MuteSoundEffect);
    }

    [Fact]
    public void TheShopSellsLockedSkinsOnlyForEnoughCoinsAndShowsMissions()
    {
        Boot();
        Do("tap Btn_Skin");
        var shop = Window<UIShop>(EUIName.Shop);
        var items = shop.m_Scroll.content.GetComponentsInChildren<ShopSkinItem>();
        Assert.Equal(SkinSetting.Instance.Skins.Length, items.Length);
        Assert.Equal(LocalizationSetting.Instance.GetString("2062"), items[0].Label_State.text);

        // The number after the item name picks among items with that name counting from 1, so "2"
        // is items[1], the "tiger" skin.
        Do("tap ShopSkinItem(Clone) 2");
        Assert.Equal("500", shop.Label_Price.text);
        // With 0 coins the 500 price is drawn in red, and buying leaves the skin locked, the coins
        // at 0 and "shark" in use.
        Assert.Equal(Color.red, shop.Label_Price.color);
        Assert.Equal("tiger", items[1].m_Config.Key);
        Do("tap Btn_BuySkin");
        Assert.True(items[1].IsLock);
        Assert.Equal(0, GameData.GetCoin());
        Assert.Equal("shark", GameData.GetSkinUse());

        Do("tap ShopSkinItem(Clone) 3");
        // The third item is a mission skin: instead of a buy button it shows the mission text,
        // formatted with 3.
        Assert.Equal(string.Format(LocalizationSetting.Instance.GetString("3003"), 3), shop.Label_MissionInfo.text);
        Assert.False(shop.Btn_BuySkin.gameObject.activeSelf);

        GameData.SetCoin(600);
        Do("tap ShopSkinItem(Clone) 2", "tap Btn_BuySkin");
        Assert.False(items[1].IsLock);
        // Buying with 600 coins costs 500, leaving 100, and puts the new skin in use at once.
        Assert.Equal(100, GameData.GetCoin());
        Assert.Equal("tiger", GameData.GetSkinUse());
        Do("tap ShopSkinItem(Clone) 5");
        Assert.Equal("mako", GameData.GetSkinUse());
        // Picking tiger again before closing makes it the skin shown on the menu, and the next
        // boot still owns it and uses it.
        Do("tap ShopSkinItem(Clone) 2", "tap Btn_Close");
        Assert.NotNull(Window<UIMainMenu>(EUIName.MainMenu));
        Assert.Contains("skin on show: Tiger(Clone)", Do("scene"));

        Boot();
        Assert.True(SkinManager.Instance.CheckOwnSkin(SkinSetting.Instance.GetSkinData("tiger")));
        Assert.Equal("tiger", GameData.GetSkinUse());
    }

    [Fact]
    public void TimedAndPlayCountSkinsExpireToTheDefaultAndMissionSkinsUnlockAtTheirGoal()
    {
        Boot();
        var skins = SkinManager.Instance;
        // A timed skin given -1 seconds is already expired. It goes into use at once, and the next
        // CheckLimitSkin removes it and falls back to "shark".
        skins.AddSkin(ESkinLimitType.Time, "tiger", -1, ESkinUnlockTypeMT.Video);
        Assert.Equal("tiger", GameData.GetSkinUse());
        skins.CheckLimitSkin();
        Assert.Null(skins.GetSkinData("tiger"));
        Assert.Equal("shark", GameData.GetSkinUse());

        skins.AddSkin(ESkinLimitType.Time, "tiger", 3600, ESkinUnlockTypeMT.Video);
        // Adding an owned copy over a timed one turns it into LimitType Own, so the limit check no
        // longer removes it.
        skins.AddSkin(ESkinLimitType.Own, "tiger", 0, ESkinUnlockTypeMT.CoinBuy);
        skins.CheckLimitSkin();
        Assert.Equal(ESkinLimitType.Own, skins.GetSkinData("tiger").LimitType);
        skins.AddSkin(ESkinLimitType.Own, "mako", 0, ESkinUnlockTypeMT.CoinBuy);
        Assert.Equal("mako", GameData.GetSkinUse());

        // A skin limited to one game survives a limit check until one play is counted, and is then
        // removed.
        skins.AddSkin(ESkinLimitType.GameNum, "greatwhite", 1, ESkinUnlockTypeMT.Video);
        Assert.Equal("greatwhite", GameData.GetSkinUse());
        skins.CheckLimitSkin();
        Assert.NotNull(skins.GetSkinData("greatwhite"));
        GameData.AddTotalPlayTimes();
        skins.CheckLimitSkin();
        Assert.Null(skins.GetSkinData("greatwhite"));
        Assert.Equal("shark", GameData.GetSkinUse());

        skins.AddMissionValue(ESkinUnlockType.Mission_BestScore, 50);
        // The best-score mission keeps the highest value given, so 50 followed by 20 stays 50.
        skins.AddMissionValue(ESkinUnlockType.Mission_BestScore, 20);
        Assert.Equal(50, skins.GetMissionValue(ESkinUnlockType.Mission_BestScore));
        // The player-level mission value is expected to be the current level plus one.
        Assert.Equal(GameData.GetPlayerLv() + 1, skins.GetMissionValue(ESkinUnlockType.Mission_PlayerLevel));
    }

    [Fact]
    public void ThreeLoginDaysInARowOverThreeStartsUnlockTheHammerheadAndShowIt()
    {
        for (int day = 1; day <= 3; day++)
        {
            Boot();
            Assert.Equal(day, SkinManager.Instance.GetMissionValue(ESkinUnlockType.Mission_LoginDays));
            Assert.Equal(day == 3, SkinManager.Instance.CheckOwnSkin(SkinSetting.Instance.GetSkinData("hammerhead")));
            var yesterday = System.DateTime.Now.AddDays(-1);
            // Saving yesterday as year-month-day without zero padding makes each boot count the
            // next consecutive login day; on day 3 the hammerhead is owned.
            PlayerPrefs.SetString("LoginDate", yesterday.Year + "-" + yesterday.Month + "-" + yesterday.Day);
            PlayerPrefs.Save();
        }
        Assert.Equal("hammerhead", SkinManager.Instance.SkinNewUnlock);
        Assert.Contains("skin on show: Hammerhead(Clone)", Do("scene"));
    }

    [Fact]
    public void AnEUUserGetsTheConsentPagesAndMissingConsentShowsTheTipsAndTheWarning()
    {
        Boot();
        Do("eu");
        var gdpr = Window<UIGDPR>(EUIName.GDPR);
        Assert.True(gdpr.Root_Page[0].activeSelf);
        // While the consent dialog is open, time is paused (timeScale 0) and ads are hidden.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(WJUtils.IsAdsVisible());
        Do("tap Btn_Next0", "tap Btn_Next1");
        Assert.True(gdpr.Root_Page[2].activeSelf);
        // The ads toggle starts on; turning it off reveals Btn_Switch_Ads[0], and accepting moves
        // on to page 3.
        Assert.True(gdpr.Toggle_Ads.isOn);
        Do("tap Toggle_Ads");
        Assert.True(gdpr.Btn_Switch_Ads[0].activeSelf);
        Do("tap Btn_Accept2");
        Assert.True(gdpr.Root_Page[3].activeSelf);
        Do("tap Btn_Next3", "wait 1");
        Assert.Null(Window<UIGDPR>(EUIName.GDPR));
        Assert.Equal(1f, Time.timeScale);
        // Consent is saved with ads refused, analytics accepted and the EU flag set, while ads
        // become visible again.
        Assert.False(GameData.GetGDPR_ADS());
        Assert.True(GameData.GetGDPR_Analytics());
        Assert.True(GameData.GetGDPR_EUUser());
        Assert.True(WJUtils.IsAdsVisible());
        var tips = Window<UIGDPRTips>(EUIName.GDPRTips);
        Assert.NotNull(tips);
        Assert.Equal(0f, tips.Root.anchoredPosition3D.y);
        // The loop steps up to 300 frames, waiting for the tips window to close by itself.
        for (int i = 0; i < 300 && Window<UIGDPRTips>(EUIName.GDPRTips) != null; i++) Engine.Frame();
        Assert.Null(Window<UIGDPRTips>(EUIName.GDPRTips));
        // Closed once, it slides out.
        Do("wait 0.4");
        Assert.InRange(tips.Root.anchoredPosition3D.y, 140f, 200f);
        // Because the ads consent is still missing, the warning button stays on screen after the
        // tips have gone.
        Assert.True(UIManager.Instance.Btn_GDPRWarning.gameObject.activeSelf);

        Do("tap Btn_GDPRWarning");
        gdpr = Window<UIGDPR>(EUIName.GDPR);
        Assert.True(gdpr.Root_Page[2].activeSelf);
        // The warning reopens the dialog on page 2 with the ads toggle off; turning it on and
        // accepting closes the dialog and hides both the warning and the tips.
        Assert.False(gdpr.Toggle_Ads.isOn);
        Do("tap Toggle_Ads", "tap Btn_Accept2");
        Assert.Null(Window<UIGDPR>(EUIName.GDPR));
        Assert.True(GameData.GetGDPR_ADS());
        Assert.False(UIManager.Instance.Btn_GDPRWarning.gameObject.activeSelf);
        Assert.Null(Window<UIGDPRTips>(EUIName.GDPRTips));
    }

    [Fact]
    public void ConsentStillMissingReopensTheDialogOnTheNextStartButNotTheWarningInAMatch()
    {
        Boot();
        // Everything is accepted on page 0 first; analytics consent is then withdrawn directly, so
        // the next boot finds consent missing.
        Do("eu", "tap Btn_Accept0");
        GameData.SetGDPR_Analytics(false);
        Boot();
        Assert.NotNull(Window<UIGDPR>(EUIName.GDPR));
        Assert.True(Window<UIMainMenu>(EUIName.MainMenu).Btn_GDPR.gameObject.activeSelf);
        Do("tap Btn_Next0", "tap Btn_Next1", "tap Btn_Accept2", "tap Btn_Next3", "wait 1");
        Assert.NotNull(Window<UIGDPRTips>(EUIName.GDPRTips));
        // Starting a match closes the tips and keeps the warning button hidden.
        Do("tap Btn_Play", "wait 1");
        Assert.Null(Window<UIGDPRTips>(EUIName.GDPRTips));
        Assert.False(UIManager.Instance.Btn_GDPRWarning.gameObject.activeSelf);
    }

    [Fact]
    public void TextsComeInTheSystemLanguageAndAMissingKeyShowsTheKey()
    {
        Boot(SystemLanguage.ChineseTraditional);
        var config = LocalizationSetting.Instance.GetConfig("GO!");
        // Traditional Chinese reads the same Chinese column that key 2004's "GO!" entry holds, and
        // an unknown key comes back as itself.
        Assert.Equal(config.Chinese, LocalizationSetting.Instance.GetString("2004"));
        Assert.Equal("no-such-key", LocalizationSetting.Instance.GetString("no-such-key"));
        Assert.Equal("玩家", GameData.GetPlayerName());
        string Title() => Window<UIMainMenu>(EUIName.MainMenu).GetComponentInChildren<LocalizationSprite>().GetComponent<Image>().sprite.name;
        Assert.Equal("title_chinese", Title());
        Do("tap Btn_Skin");
        Assert.Equal("金币不足", Window<UIShop>(EUIName.Shop).Label_TopTips.text);

        Boot();
        // Rebooting with no language argument switches the texts and the title sprite back to
        // English.
        Assert.Equal("GO!", LocalizationSetting.Instance.GetString("2004"));
        Assert.Equal("title_english", Title());
    }

    [Fact]
    public void LeavingSchedulesTheNotificationsAndReturningClearsThemAndCountsIt()
    {
        Boot();
        var printed = Do("background");
        // Going to the background schedules three notifications and prints the first one's text;
        // coming back clears them all and counts one background play.
        Assert.Equal(3, WJUtils.Notifications.Count);
        Assert.Contains("[notifications] scheduled: " + (string)MessageTemplate.Tem("notify:nextday").Text, printed);
        Assert.Contains((string)MessageTemplate.Tem("notify:fourthday").Text, WJUtils.Notifications);
        Do("foreground");
        Assert.Empty(WJUtils.Notifications);
        Assert.Equal(1, GameData.GetMTBackgroundPlay());
    }

    [Fact]
    public void TheMessageBoxToastFadesAndClosesAndTheModalBoxClosesOnOK()
    {
        Boot();
        // The floating toast has no OK button. It is partly faded at 1.25 s and closed by 1.75 s.
        UIMessageBox.CreatFloat("Saved");
        var box = Window<UIMessageBox>(EUIName.MessageBox);
        Assert.Equal("Saved", box.Text_Info.text);
        Assert.False(box.Btn_Sure.gameObject.activeSelf);
        Do("wait 1.25");
        Assert.InRange(box.GetComponent<CanvasGroup>().alpha, 0.1f, 0.9f);
        Do("wait 0.5");
        Assert.Null(Window<UIMessageBox>(EUIName.MessageBox));

        int menuDepth = Window<UIMainMenu>(EUIName.MainMenu).Depth;
        UIManager.Instance.OpenWindow<UIMessageBox>(EUIName.MessageBox, w => w.Open("Hello"));
        box = Window<UIMessageBox>(EUIName.MessageBox);
        // A modal box opens 10 depth levels above the main menu and closes when OK is tapped.
        Assert.Equal(menuDepth + 10, box.Depth);
        Assert.Equal("Hello", box.Text_Info.text);
        Assert.Equal(LocalizationSetting.Instance.GetString("1016"), box.Text_Btn.text);
        Do("tap Btn_Sure");
        Assert.Null(Window<UIMessageBox>(EUIName.MessageBox));
    }
}
