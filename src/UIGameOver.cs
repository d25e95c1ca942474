/*
 * Builds the end-of-round screen from the Start coroutine. It records the play in GameData, lists
 * one row per ranking entry, works out the master player's rank and its exp and coin reward, and
 * formats the rank label for the language. It picks the plain or killed-by layout, grants the
 * reward and sends a tracking event. The continue button appears after a short realtime wait, and
 * its handler starts one retry only.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TORVILOR;

public class UIGameOver : UIWindowBase
{
    public GameOverRankingItem Obj_Rank;
    public GameObject Root_Over;
    public GameObject Root_Dead;
    public RectTransform Root_Info;
    public RectTransform RankingRoot;
    public Image Im_TitleBG;
    public Button Btn_Continue;
    public Text Label_Add_Coin;
    public Text Label_Add_Exp;
    public Text Label_Rank;
    public Text Label_VideoDoubleCoin;
    public ScrollRect m_ScrollRect;

    [Header("Dead Content")]
    public Text Label_Killer;
    public Image Icon_KillerLv;

    private PlayerInfoItem m_PlayerInfo;
    private List<GameOverRankingItem> List_Rank = new List<GameOverRankingItem>();
    private GameOverRankingItem m_MasterItem;

    private int m_AddExp;
    private int m_AddCoin;

    private int m_VideoAddCoint;
    private int m_VideoAddExp;

    /// <summary>
    /// Set by the first Continue click, so later clicks do nothing.
    /// </summary>
    private bool b_ClickContinue;

    private int _resultPage = 1;

    IEnumerator Start()
    {
        GameData.AddTotalPlayTimes();
        GameData.AddMTBackgroundPlay(false);
        int totalTryTimes = GameData.GetTotalPlayTimes();
        // Read before AddPlayerExp below, so tracking reports the level before this round's exp.
        int oldLv = GameData.GetPlayerLv();
        Btn_Continue.gameObject.SetActive(false);

        m_PlayerInfo = UIManager.CreatPlayerInfoItem(transform);

        int masterRank = -1;

        m_PlayerInfo.gameObject.SetActive(true);
        m_PlayerInfo.Init();
        m_PlayerInfo.transform.SetSiblingIndex(1);

        // If several entries are of Master type, the last one sets m_MasterItem and masterRank.
        for (int i = 0; i < GameManager.Instance.List_PlayerRanking.Count; i++)
        {
            GameOverRankingItem item = Instantiate(Obj_Rank, m_ScrollRect.content);
            item.Init(i, GameManager.Instance.List_PlayerRanking[i]);

            if (GameManager.Instance.List_PlayerRanking[i].type == PlayerType.Master)
            {
                m_MasterItem = item;
                masterRank = i;
            }
            List_Rank.Add(item);
        }

        if (GameManager.Instance.MasterData != null)
        {
            GameData.SetScoreBest(GameManager.Instance.MasterData.ScoreTotal);
        }

        if (m_MasterItem != null)
        {
            m_AddExp = m_MasterItem.m_AddExp;
            m_AddCoin = m_MasterItem.m_AddCoin;
        }
        else
        {
            // Master not listed: a list holding only MasterData counts as first place, otherwise
            // the master ranks after every entry, so 8 entries give masterRank 8 and a label of 9.
            if (GameManager.Instance.List_PlayerRanking.Count == 1 && GameManager.Instance.List_PlayerRanking[0] == GameManager.Instance.MasterData)
            {
                masterRank = 0;
            }
            else
            {
                masterRank = GameManager.Instance.List_PlayerRanking.Count;
            }

            // A rank past the end of the Survive table gives no exp or coin.
            m_AddExp = masterRank >= ExpConfig.Instance.Survive.Length ? 0 : ExpConfig.Instance.Survive[masterRank].Exp;
            m_AddCoin = masterRank >= ExpConfig.Instance.Survive.Length ? 0 : ExpConfig.Instance.Survive[masterRank].Coin;
        }

        // The 1-based rank, from the list scan or the fallback above.
        Label_Rank.text = string.Empty + (masterRank + 1);

        Label_Add_Exp.text = "+" + m_AddExp + " " + LocalizationSetting.Instance.GetString("2011");
        Label_Add_Coin.text = "+" + m_AddCoin;

        m_VideoAddExp = m_AddExp;
        m_VideoAddCoint = 200;

        // Both Chinese variants use the Chinese ordinal form; other languages get an English
        // suffix.
        bool isNotChinese = SettingReader.ScriptableObject.Language != SystemLanguage.Chinese && SettingReader.ScriptableObject.Language != SystemLanguage.ChineseSimplified;
        // masterRank is 0-based: 1 gives "2nd", 2 gives "3rd", any other a spaced " th", so 4
        // shows "5 th"; rank 0 is replaced below.
        switch (masterRank)
        {
            case 1:
                if (isNotChinese)
                    Label_Rank.text += "nd";
                break;
            case 2:
                if (isNotChinese)
                    Label_Rank.text += "rd";
                break;
            default:
                if (isNotChinese)
                    Label_Rank.text += " th";
                break;
        }

        if (!isNotChinese)
            Label_Rank.text = "第" + Label_Rank.text + "名";

        // First place replaces the whole label with a localized string in every language.
        if (masterRank == 0)
            Label_Rank.text = LocalizationSetting.Instance.GetString("2015");

        // A recorded killer switches to the killed-by layout, showing the killer's name in its
        // skin color and the icon for its level.
        if (GameManager.Instance.KillMasterData != null)
        {
            Root_Over.SetActive(false);
            Root_Dead.SetActive(true);
            Im_TitleBG.color = Color.black;

            Label_Killer.text = GameManager.Instance.KillMasterData.name;
            Label_Killer.color = GameManager.Instance.KillMasterData.skin.SkinColor;

            Icon_KillerLv.sprite = ExpConfig.Instance.LvDatas[GameManager.Instance.KillMasterData.playerLv].Icon;
        }
        else
        {
            Root_Over.SetActive(true);
            Root_Dead.SetActive(false);
            Im_TitleBG.color = Color.white;
        }

        // CheckShowButton waits for the exp animation coroutine returned here, then two realtime
        // seconds, before showing the button again.
        StartCoroutine(CheckShowButton(m_PlayerInfo.PlayAddExp(m_AddExp)));
        GameData.AddPlayerExp(m_AddExp, Label_Add_Exp.transform.position);
        GameData.SetCoin(m_AddCoin, Label_Add_Coin.transform.position);

        RenveVanHelper.Track("gameEnd", oldLv, GameManager.Instance.GameDurationTime, masterRank + 1, GameManager.Instance.MasterData.Size, GameManager.Instance.MasterData.ScoreTotal, GameManager.Instance.KillNum, GameManager.Instance.AIGroupConfigData.Lv);

        // Realtime wait, so it runs even at a time scale of zero.
        yield return new WaitForSecondsRealtime(0.3f);

        Btn_Continue.gameObject.SetActive(true);
    }

    IEnumerator CheckShowButton(Coroutine waitCo)
    {
        yield return waitCo;
        yield return new WaitForSecondsRealtime(2);
        Btn_Continue.gameObject.SetActive(true);
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Scrolls the ranking list toward row index over 0.3 unscaled seconds; List_Rank must not be
    /// empty.
    /// </summary>
    IEnumerator MoveToSelect(int index)
    {
        // Waits for end of frame so layout has sized the content and rows.
        yield return new WaitForEndOfFrame();

        float spacing = m_ScrollRect.content.GetComponent<VerticalLayoutGroup>().spacing;
        float scollHeigh = m_ScrollRect.GetComponent<RectTransform>().rect.height - List_Rank[List_Rank.Count - 1].m_Rect.rect.height - spacing;

        // Works out to content height minus view height, the scrollable distance, since the last
        // row and spacing cancel.
        float contentHeigh = m_ScrollRect.content.rect.height - List_Rank[List_Rank.Count - 1].m_Rect.rect.height - spacing - scollHeigh;

        float preHeigh = 0;
        for (int i = 0; i < index; i++)
        {
            preHeigh += List_Rank[i].m_Rect.rect.height + spacing;
        }

        // 1 is the top: rows 100 high with spacing 10 and index 3 give preHeigh 330, so a
        // scrollable 660 gives 0.5.
        float endValue = Mathf.Clamp01(1f - preHeigh / contentHeigh);

        float startValue = m_ScrollRect.verticalNormalizedPosition;

        float duration = 0.3f;

        yield return new WaitWhile(() =>
        {
            duration -= Time.unscaledDeltaTime;
            // duration counts down, so the position moves from startValue to endValue; Lerp clamps
            // the final overshoot onto endValue.
            m_ScrollRect.verticalNormalizedPosition = Mathf.Lerp(endValue, startValue, duration / 0.3f);
            return duration > 0;
        });
    }


    void ShowColorPaperEffect()
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("Particles/ColorPaper"), transform);
        go.transform.localPosition = Vector3.zero;
    }

    public void ButtonEvent_VideoExp()
    {
        Common.PlaySoundEffect("Common:button");
    }

    /// <summary>
    /// Starts the retry, flags ads for the next scene load, and plays a video ad with no callback.
    /// </summary>
    public void ButtonEvent_Continue()
    {
        if (b_ClickContinue)
            return;

        b_ClickContinue = true;

        GameManager.GameRetry();
        Common.PlaySoundEffect("Common:button");

        AdsManager.ShowAdsOnSceneLoaded = true;
        AdsMananger.Instance.playVideoAds(null, "", AdsMananger.VIDEO_TYPE_INDEX.VIDEO_INDEX0);
    }

    public void ButtonEvent_Rate()
    {
        Common.PlaySoundEffect("Common:button");

        Application.OpenURL("market://details?id=com.example.fishgame");
    }

    public void ButtonEvent_Share()
    {
        Common.PlaySoundEffect("Common:button");
        string path = Application.persistentDataPath + "/_ShareIcon.png";
        // The bundled image is written to persistent storage on the first share only and reused
        // after that.
        if (!File.Exists(path))
        {
            Texture2D temp = Resources.Load<Texture2D>("ShareIcon");
            File.WriteAllBytes(path, temp.EncodeToPNG());
            Resources.UnloadAsset(temp);
        }

        NCUtils.ShareMore(string.Format(LocalizationSetting.Instance.GetString("1005"), GameManager.Instance.GameScore),
                          "market://details?id=com.example.fishgame",
                          path);
    }

    public void ButtonEvent_Rank()
    {
        Common.PlaySoundEffect("Common:button");
    }
}
