/*
 * Sets up the main menu on Start: consent prompts, the player info header, the setting buttons
 * from stored values, the platform-only root and the name field. Each paired button array shows
 * element 0 for the on state and element 1 for off. The handlers rewrite both elements after
 * storing a new value. Navigation handlers close all windows before opening the next one through
 * UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenu : UIWindowBase
{
    public GameObject Root_CHSOnly;

    [Header("Binding")] public GameObject Root_Setting;
    public Button[] Btn_Vibrate;
    public Button[] Btn_Audio;
    public Button[] Btn_BGM;
    public Button Btn_GDPR;
    public Button Btn_Restore;
    public Button Btn_Tournament;

    public InputField Input_Name;

    private void Start()
    {
        Common.PlayBackground("Common:BGM_OutGame");
        UIManager.Instance.GDPRTipsCheckShow();
        // The first-time dialog opens for an EU user who has not verified. It also opens for any
        // user whose ad or analytics flag is false, whatever the EU setting.
        if ((GameData.GetGDPR_EUUser() && !GameData.GetGDPR_Verify()) || GameData.GetGDPR_ADS() == false ||
            GameData.GetGDPR_Analytics() == false)
        {
            UIManager.Instance.OpenGDPR_FirstTime();
        }

        PlayerInfoItem PlayerInfo = UIManager.CreatPlayerInfoItem(transform);
        PlayerInfo.Init(null, null);

        // A stored 0 means not muted and shows element 0, while 1 shows element 1; any other
        // stored value hides both buttons.
        Btn_Audio[0].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteSoundEffect") == 0);
        Btn_Audio[1].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteSoundEffect") == 1);

        Btn_BGM[0].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteBackground") == 0);
        Btn_BGM[1].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMuteBackground") == 1);

        // On a pad both vibrate buttons stay hidden here.
        Btn_Vibrate[0].gameObject.SetActive(!UIManager.Instance.IsPad && GameData.GetVibrate());
        Btn_Vibrate[1].gameObject.SetActive(!UIManager.Instance.IsPad && !GameData.GetVibrate());
        Btn_GDPR.gameObject.SetActive(GameData.GetGDPR_EUUser());

        // Only ChineseAudit shows Root_CHSOnly; every other platform hides it.
        switch (GameSetting.AppPlatform)
        {
            case PlatformVersion.ChineseAudit:
                Root_CHSOnly.SetActive(true);
                break;
            case PlatformVersion.ChineseAndroid:
                Root_CHSOnly.SetActive(false);
                break;
            default:
                Root_CHSOnly.SetActive(false);
                break;
        }


        Input_Name.text = GameData.GetPlayerName();
    }

    public override void Close()
    {
        base.Close();
        UIManager.CancleCrossAds();
    }

    /// <summary>
    /// Empty input is not saved, and the field is refilled with the stored name. Other input goes
    /// through SensitiveWord except on ChineseAudit, is stored, and is written back so the field
    /// shows the filtered text.
    /// </summary>
    public void OnNameChange(string text)
    {
        if (text != string.Empty)
        {
            if (GameSetting.AppPlatform != PlatformVersion.ChineseAudit)
            {
                text = SensitiveWord.CheckSensitive(text);
            }

            GameData.SetPlayerName(text);
        }
        else
        {
            text = GameData.GetPlayerName();
        }

        Input_Name.text = text;
    }

    public void ButtonEvent_Play()
    {
        UIManager.Instance.CloseAllWindow();
        UIManager.Instance.OpenWindow<UIGamePlay>(EUIName.GamePlay);
        Common.PlaySoundEffect("Common:button");
    }

    public void ButtonEvent_SkinSelect(bool next)
    {
        var skin = SkinSetting.Instance.GetSkinData(GameData.GetSkinUse());
        // Steps through the skin list by Index and wraps at both ends. With 5 skins, previous from
        // 0 gives -1 and becomes 4, and next from 4 gives 5 and becomes 0.
        var index = skin.Index + (next ? 1 : -1);

        if (index < 0)
        {
            index = SkinSetting.Instance.Skins.Length - 1;
        }
        else if (index > SkinSetting.Instance.Skins.Length - 1)
        {
            index = 0;
        }

        skin = SkinSetting.Instance.Skins[index];
        GameData.SetSkinUse(skin.Key);
        GameManager.Instance.SetShowSkin(skin);
        Common.PlaySoundEffect("Common:button");
    }

    public void ButtonEvent_Skin()
    {
        Common.PlaySoundEffect("Common:button");
        UIManager.Instance.CloseAllWindow();
        // The shop gets an OnCloseOpen callback that reopens the main menu.
        UIManager.Instance.OpenWindow<UIShop>(EUIName.Shop, (win) => { win.OnCloseOpen = () => { UIManager.Instance.OpenWindow<UIMainMenu>(EUIName.MainMenu); }; });
    }

    public void ButtonEvent_Tournament()
    {
        Common.PlaySoundEffect("Common:button");
        UIManager.Instance.CloseAllWindow();
        UIManager.Instance.OpenWindow<UITournament>(EUIName.Tournament, (win) => { win.Open(true); });
    }

    public void ButtonEvent_NoAds()
    {
        Common.PlaySoundEffect("Common:button");
    }

    public void ButtonEvent_Setting()
    {
        Root_Setting.SetActive(!Root_Setting.activeSelf);
        Common.PlaySoundEffect("Common:button");
    }


    public void ButtonEvent_Vibrate(bool on)
    {
        GameData.SetVibrate(on);
        Btn_Vibrate[0].gameObject.SetActive(on);
        Btn_Vibrate[1].gameObject.SetActive(!on);
        Common.PlaySoundEffect("Common:button");
    }

    public void ButtonEvent_Audio(bool on)
    {
        WJSound2D.MuteSoundEffect = !on;

        Btn_Audio[0].gameObject.SetActive(on);
        Btn_Audio[1].gameObject.SetActive(!on);
        Common.PlaySoundEffect("Common:button");
    }

    public void ButtonEvent_BGM(bool on)
    {
        WJSound2D.MuteBackground = !on;

        Btn_BGM[0].gameObject.SetActive(on);
        Btn_BGM[1].gameObject.SetActive(!on);

        Common.PlaySoundEffect("Common:button");
    }

    public void ButtonEvent_GDPR()
    {
        // Non-EU users get no dialog, matching Start, which shows Btn_GDPR only for EU users.
        if (!GameData.GetGDPR_EUUser())
        {
            return;
        }

        UIManager.Instance.OpenGDPRWin(2);
        Common.PlaySoundEffect("Common:button");
    }

    public void ButtonEvent_Restore()
    {
        Common.PlaySoundEffect("Common:button");
    }
}
