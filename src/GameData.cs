/*
 * A static wrapper over PlayerPrefs that stores player progress, settings and consent. Every
 * setter saves right after writing, and every getter supplies its own default. Coin and exp
 * changes fire static callbacks after they are saved. Skin ownership and skin mission writes also
 * bump a shared data-version counter. Other methods count login days and drive skin missions,
 * report best scores to the platform leaderboard, apply stored GDPR consent, and work out the A/B
 * test mode and version string.
 */
using System;
using TORVILOR;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameData
{
    #region Const

    private const string KEY_DATA_VERSION = "DataVersion";
    private const string KEY_FIRST_LOGIN_DATE = "FirstLoginDate";
    private const string KEY_SCORE = "Score";
    private const string KEY_VIBRATE = "Vibrate";
    private const string KEY_LOGIN_DAYS = "LoginDays";
    private const string KEY_LOGIN_DATE = "LoginDate";
    private const string KEY_PLAYER_NAME = "PlayerName";
    private const string KEY_PLAYER_LV = "PlayerLv";
    private const string KEY_PLAYER_EXP = "PlayerExp";
    private const string KEY_COIN = "Coin";
    private const string KEY_NO_ADS = "NoAds";
    private const string KEY_TOTAL_PLAY_TIMES = "TotalPlayTimes";
    private const string KEY_TOURNAMENT = "Tournament";
    private const string KEY_TOTAL_TOURNAMENT = "TotalTournament";

    private const string KEY_SKIN_USE = "SkinUse";
    private const string KEY_SKIN_OWN = "SkinOwn";
    private const string KEY_SKIN_MISSION = "SkinMission";

    private const string KEY_LAST_CONFIG = "LastConfig";
    private const string KEY_LAST_GAME_TYPE = "LastGameType";
    private const string KEY_MT_BACKGROUND_PLAY = "MT_BackgroundPlay";

    #endregion

    #region Public Callback

    /// <summary>
    /// OnCoinUpdate receives the new coin total, not the amount added; OnExpUpdate receives the exp
    /// added.
    /// </summary>
    public static System.Action<int, Vector3?> OnCoinUpdate;
    public static System.Action<int, Vector3> OnExpUpdate;

    #endregion

    #region GDPR

    private const string KEY_GDPR_EU_USER = "GDPR_EUUser";
    private const string KEY_GDPR_VERIFY = "GDPR_Verify";
    private const string KEY_GDPR_ANALYTICS = "GDPR_ANALYTICS";
    private const string KEY_GDPR_ADS = "GDPR_ADS";

    /// <summary>
    /// 设置欧盟用户状态
    /// </summary>
    public static void SetGDPR_EUUser(int type)
    {
        PlayerPrefs.SetInt(KEY_GDPR_EU_USER, type);
        PlayerPrefs.Save();
    }

    public static bool GetGDPR_EUUser()
    {
        // Only a stored 1 counts as an EU user; 0, the default, or any other number reads false.
        return PlayerPrefs.GetInt(KEY_GDPR_EU_USER, 0) == 1;
    }

    public static void SetGDPR_Verify(bool verify)
    {
        PlayerPrefs.SetInt(KEY_GDPR_VERIFY, verify == false ? 0 : 1);
        PlayerPrefs.Save();
    }

    public static bool GetGDPR_Verify()
    {
        return PlayerPrefs.GetInt(KEY_GDPR_VERIFY, 0) == 1;
    }

    /// <summary>
    /// 检查是否使用appsflyer
    /// </summary>
    public static void SetGDPR_Analytics(bool allow)
    {
        PlayerPrefs.SetInt(KEY_GDPR_ANALYTICS, allow == false ? 0 : 1);
        PlayerPrefs.Save();
    }

    public static bool GetGDPR_Analytics()
    {
        // Defaults to 1, so analytics count as allowed until set to false; ads consent below works
        // the same way.
        return PlayerPrefs.GetInt(KEY_GDPR_ANALYTICS, 1) == 1;
    }

    /// <summary>
    /// 广告
    /// </summary>
    public static void SetGDPR_ADS(bool allow)
    {
        PlayerPrefs.SetInt(KEY_GDPR_ADS, allow == false ? 0 : 1);
        PlayerPrefs.Save();
    }

    public static bool GetGDPR_ADS()
    {
        return PlayerPrefs.GetInt(KEY_GDPR_ADS, 1) == 1;
    }

    /// <summary>
    /// 设置GDPR状态
    /// </summary>
    public static void InitGDPRState()
    {
        // Non-EU users return here, so their stored consent flags are never applied.
        if (!GetGDPR_EUUser())
        {
            return;
        }
        if (GetGDPR_Analytics() == false)
        {
            AppsFlyerEventHelper.StopTracking();
        }
        // For EU users the ad consent flag is passed on each time, whether it allows or denies.
        WJUtils.setGDPRAdsConsent(GetGDPR_ADS());
    }

    #endregion

    #region Player Name

    public static void SetPlayerName(string name)
    {
        PlayerPrefs.SetString(KEY_PLAYER_NAME, name);
        PlayerPrefs.Save();
    }

    public static string GetPlayerName()
    {
        // Used only when no name is stored: the default is "玩家" for Chinese or ChineseSimplified,
        // and "Player" for any other configured language.
        return PlayerPrefs.GetString(KEY_PLAYER_NAME, SettingReader.ScriptableObject.Language != SystemLanguage.Chinese && SettingReader.ScriptableObject.Language != SystemLanguage.ChineseSimplified ? "Player" : "玩家");
    }

    #endregion

    #region CloudSaveData

    #region DataVersion

    public static void SetDataVersion(int? version = null)
    {
        // With no argument the current version goes up by one (stored 4 becomes 5); a given value
        // replaces it.
        PlayerPrefs.SetInt(KEY_DATA_VERSION, version == null ? GetDataVersion() + 1 : version.Value);
        PlayerPrefs.Save();
    }

    public static int GetDataVersion() { return PlayerPrefs.GetInt(KEY_DATA_VERSION, 0); }

    #endregion

    #region Lv

    public static void SetPlayerLv(int lv)
    {
        PlayerPrefs.SetInt(KEY_PLAYER_LV, lv);
        PlayerPrefs.Save();
    }

    public static int GetPlayerLv()
    {
        return PlayerPrefs.GetInt(KEY_PLAYER_LV, 0);
    }

    #endregion

    #region Exp

    public static void SetPlayerExp(int exp)
    {
        PlayerPrefs.SetInt(KEY_PLAYER_EXP, exp);
        PlayerPrefs.Save();
    }

    public static int GetPlayerExp()
    {
        return PlayerPrefs.GetInt(KEY_PLAYER_EXP, 0);
    }

    public static void AddPlayerExp(int addExp, Vector3 startPos)
    {
        int lv = GetPlayerLv();
        int exp = GetPlayerExp() + addExp;
        // Leftover exp carries over levels. Example: level 0 with exp 80, adding 50 gives 130.
        // With LvMaxExp 100 then 200, that becomes level 1 with exp 30. At the last level the loop
        // stops and exp keeps adding up.
        while (lv < ExpConfig.Instance.LvDatas.Length && exp >= ExpConfig.Instance.LvDatas[lv].LvMaxExp)
        {
            exp -= ExpConfig.Instance.LvDatas[lv].LvMaxExp;
            lv++;
        }
        // Both values are saved before the callback, so listeners read the updated level and exp.
        SetPlayerLv(lv);
        SetPlayerExp(exp);

        if (OnExpUpdate != null)
        {
            OnExpUpdate(addExp, startPos);
        }
    }

    #endregion

    #region Coin

    public static void SetCoin(int num, Vector3? startPos = null, bool isAdd = true)
    {
        // With isAdd, num is added to the stored total (a negative num subtracts); without it, num
        // replaces the total.
        int val = isAdd ? GetCoin() + num : num;
        PlayerPrefs.SetInt(KEY_COIN, val);
        PlayerPrefs.Save();

        if (OnCoinUpdate != null)
        {
            OnCoinUpdate(val, startPos);
        }
    }

    public static int GetCoin() { return PlayerPrefs.GetInt(KEY_COIN, 0); }

    #endregion

    #region Remove Ads

    public static void SetNoAds(bool remove)
    {
        PlayerPrefs.SetInt(KEY_NO_ADS, remove == false ? 0 : 1);
        PlayerPrefs.Save();
    }

    public static bool GetNoAds() { return PlayerPrefs.GetInt(KEY_NO_ADS, 0) == 1; }

    #endregion

    #region Score

    public static bool SetScoreBest(int score)
    {
        int old = GetScoreBest();
        // Only a strictly higher score is saved; a tie returns false.
        if (score > old)
        {
            // GetScoreBest is read before the write, so this log shows the old best.
            Debug.Log("=========set best score : " + score + "==old score=" + GetScoreBest());
            PlayerPrefs.SetInt(KEY_SCORE, score);
            PlayerPrefs.Save();
            // The score is reported to the leaderboard only when the local user is signed in; the
            // result callback is null.
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(score, "BigBigBaller_leaderboard", null);
            }
            return true;
        }
        return false;
    }

    public static int GetScoreBest() { return PlayerPrefs.GetInt(KEY_SCORE, 0); }

    #endregion

    #region Vibrate

    public static bool GetVibrate() { return PlayerPrefs.GetInt(KEY_VIBRATE, 1) == 1; }

    public static void SetVibrate(bool open)
    {
        PlayerPrefs.SetInt(KEY_VIBRATE, open == false ? 0 : 1);
        PlayerPrefs.Save();
    }

    #endregion

    #region Login

    public static void SetLogin()
    {
        //login days
        string today = "{0}-{1}-{2}";
        // Dates are built as year-month-day with no zero padding, matching how they are split and
        // parsed below.
        today = string.Format(today, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        string[] lastLogin = PlayerPrefs.GetString(KEY_LOGIN_DATE, "1970-1-1").Split('-');
        DateTime lastLoginDay = new DateTime(int.Parse(lastLogin[0]), int.Parse(lastLogin[1]), int.Parse(lastLogin[2]));
        // The first login date is written only once, when the key is missing.
        if (!PlayerPrefs.HasKey(KEY_FIRST_LOGIN_DATE))
        {
            PlayerPrefs.SetString(KEY_FIRST_LOGIN_DATE, today);
            PlayerPrefs.Save();
        }
        // Year, month and day are each compared with the stored parts on their own. On the first
        // call the default stored date is always earlier, so that call counts as a new day.
        if (DateTime.Now.Year > int.Parse(lastLogin[0])
            || DateTime.Now.Month > int.Parse(lastLogin[1])
            || DateTime.Now.Day > int.Parse(lastLogin[2]))
        {
            // The stored date becomes today, so later calls the same day don't add another login
            // day.
            PlayerPrefs.SetInt(KEY_LOGIN_DAYS, GetLoginDays() + 1);
            PlayerPrefs.SetString(KEY_LOGIN_DATE, today);
            PlayerPrefs.Save();

            //Collect
            SkinManager.Instance.AddMissionValue(ESkinUnlockType.Mission_LoginDays, 1);
        }

        // The last login day is parsed at midnight, so a gap of exactly one whole day means any
        // time on the next calendar day. Because the stored date was just set to today, a second
        // call that day sees a gap of 0.
        if ((DateTime.Now - lastLoginDay).Days == 1)
        {
            SkinManager.Instance.AddMissionValue(ESkinUnlockType.Mission_LoginTomorrow, 1);
        }
    }

    public static int GetLoginDays() { return PlayerPrefs.GetInt(KEY_LOGIN_DAYS, 0); }

    #endregion

    #region PlayTimes

    public static void AddTotalPlayTimes()
    {
        PlayerPrefs.SetInt(KEY_TOTAL_PLAY_TIMES, GetTotalPlayTimes() + 1);
        PlayerPrefs.Save();
    }

    public static int GetTotalPlayTimes() { return PlayerPrefs.GetInt(KEY_TOTAL_PLAY_TIMES, 0); }

    public static void AddMTBackgroundPlay(bool reset = false)
    {
        // Reset sets the count to 0; otherwise it goes up by one.
        PlayerPrefs.SetInt(KEY_MT_BACKGROUND_PLAY, reset == false ? GetMTBackgroundPlay() + 1 : 0);
        PlayerPrefs.Save();
    }

    public static int GetMTBackgroundPlay() { return PlayerPrefs.GetInt(KEY_MT_BACKGROUND_PLAY, 0); }

    #endregion

    #region Skin

    public static void SetSkinUse(string key)
    {
        PlayerPrefs.SetString(KEY_SKIN_USE, key);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Falls back to the default skin's key when none is stored.
    /// </summary>
    public static string GetSkinUse() { return PlayerPrefs.GetString(KEY_SKIN_USE, SkinSetting.Instance.DefaultSkin.Key); }

    public static void SetSkinOwn(string json)
    {
        PlayerPrefs.SetString(KEY_SKIN_OWN, json);
        PlayerPrefs.Save();
        // Skin ownership and skin mission JSON (below) bump the data version after saving; other
        // setters leave it alone.
        SetDataVersion();
    }

    public static string GetSkinOwn() { return PlayerPrefs.GetString(KEY_SKIN_OWN, string.Empty); }

    public static void SetSkinMission(string json)
    {
        PlayerPrefs.SetString(KEY_SKIN_MISSION, json);
        PlayerPrefs.Save();
        SetDataVersion();
    }

    public static string GetSkinMission() { return PlayerPrefs.GetString(KEY_SKIN_MISSION, string.Empty); }

    #endregion

    #region LastPlay

    /// <summary>
    /// Game type and config index are saved together in one Save call.
    /// </summary>
    public static void SetLastPlay(int gameType, int configIndex)
    {
        PlayerPrefs.SetInt(KEY_LAST_GAME_TYPE, gameType);
        PlayerPrefs.SetInt(KEY_LAST_CONFIG, configIndex);
        PlayerPrefs.Save();
    }

    public static int GetLastConfigIndex() { return PlayerPrefs.GetInt(KEY_LAST_CONFIG, 0); }

    public static int GetLastGameType() { return PlayerPrefs.GetInt(KEY_LAST_GAME_TYPE, 0); }

    #endregion

    #region Tournament

    public static void SetTournament(string json)
    {
        PlayerPrefs.SetString(KEY_TOURNAMENT, json);
        PlayerPrefs.Save();
    }

    public static string GetTournament()
    {
        return PlayerPrefs.GetString(KEY_TOURNAMENT, string.Empty);
    }

    public static void AddTotalTournament()
    {
        PlayerPrefs.SetInt(KEY_TOTAL_TOURNAMENT, GetTotalTournament() + 1);
        PlayerPrefs.Save();
    }

    public static int GetTotalTournament()
    {
        return PlayerPrefs.GetInt(KEY_TOTAL_TOURNAMENT, 0);
    }

    #endregion

    #endregion

    #region AB TEST
    public enum GameModeType
    {
        Mode_Default,
        A,
        B,
        mode_AB,
        /// <summary>
        /// Mode_OldUser is set to 4 explicitly; the mode's number is added to the numeric version
        /// to form Version_ABTest.
        /// </summary>
        Mode_OldUser = 4
    }
    public static GameModeType ABGameType { get; private set; }
    public static string Version_ABTest { get; private set; }
    const string KEY_AB_TEST = "ABTest";
    const string KEY_AB_INIT_VERSION = "ABInitVersion";
    static int DEFAULT_AB_VERSION;
    public static void InitABType()
    {
        // Dots are removed and the result is right-padded with zeros to four digits: "1.2.3"
        // becomes "123", then 1230. Versions of four or more digits get no padding.
        string temp = Application.version.Replace(".", string.Empty);
        for (int i = 0, imax = 4 - temp.Length; i < imax; i++)
            temp += "0";
        DEFAULT_AB_VERSION = int.Parse(temp);

        // Only users with A/B testing on, whose stored init version matches the running app
        // version, get Mode_Default; everyone else gets Mode_OldUser.
        if (GetUserABTest() == true)
        {
            if (GetABInitVersion() != Application.version)
                ABGameType = GameModeType.Mode_OldUser;
            else
                ABGameType = GameModeType.Mode_Default;
        }
        else
            ABGameType = GameModeType.Mode_OldUser;
        // From the 1230 example: Mode_Default gives "1230" and Mode_OldUser gives "1234".
        Version_ABTest = (DEFAULT_AB_VERSION + (int)ABGameType).ToString();

        Debug.Log("##########AB Test version ========IsOpen: " + GetUserABTest() + "===Version: " + Version_ABTest);
    }
    /// <summary>
    /// debug测试用
    /// </summary>
    public static void SetTestModeABType(GameModeType type)
    {
        // This relies on InitABType having set DEFAULT_AB_VERSION; before that it is 0 and the
        // string is just the mode number.
        ABGameType = type;
        Version_ABTest = (DEFAULT_AB_VERSION + (int)ABGameType).ToString();
    }

    /// <summary>
    /// 设置是否启用
    /// </summary>
    public static void SetUserABTest(bool doTest)
    {
        PlayerPrefs.SetInt(KEY_AB_TEST, doTest == false ? 0 : 1);
        PlayerPrefs.Save();
    }
    public static bool GetUserABTest() { return PlayerPrefs.GetInt(KEY_AB_TEST, 0) == 1; }

    /// <summary>
    /// 设置AB初始化版本号
    /// </summary>
    public static void SetABInitVersion()
    {
        // A fixed string is stored, not Application.version. The getter's default is the same
        // string, so reading before this runs gives the same value.
        PlayerPrefs.SetString(KEY_AB_INIT_VERSION, "1.0.2");
        PlayerPrefs.Save();
    }
    public static string GetABInitVersion() { return PlayerPrefs.GetString(KEY_AB_INIT_VERSION, "1.0.2"); }
    #endregion
}
