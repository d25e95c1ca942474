/*
 * Runs the tournament window. Open attaches a player info bar, chooses where a manual close leads,
 * then calls CheckAward and Init. CheckAward may open the award window and lays out the crown
 * rewards from AwardSetting, while Init sets the buttons and round markers from TournamentManager.
 * Update keeps the countdown text current, and the buttons start a match or, after a rewarded
 * video, retry it and rerun Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 锦标赛窗口
/// </summary>
public class UITournament : UIWindowBase
{
    [Tooltip("玩家信息顶部根结点")]
    public RectTransform Root_Top;
    [Tooltip("皇冠图标")]
    public RectTransform Rect_Crown;


    public TournamentItem[] m_Item;
    [Tooltip("剩余时间")]
    public Text Label_TimeCount;
    [Tooltip("下场时间")]
    public Text Label_TimeNext;
    [Tooltip("视频的下场时间")]
    public Text Label_VideoTimeNext;
    [Tooltip("皇冠金币")]
    public Text[] Label_CrownCoin;
    [Tooltip("皇冠图片")]
    public Image[] Im_CrownIcon;
    [Tooltip("皇冠勾")]
    public GameObject[] Go_Tick;
    [Tooltip("四个皇冠")]
    public CanvasGroup[] Group_Crown;

    [Tooltip("开始按钮")]
    public Button Btn_Start;
    [Tooltip("看视频继续比赛")]
    public Button Btn_Video;

    private string str_TimeNext;

    /// <param name="fromMain">是否从主页进入</param>
    public void Open(bool fromMain)
    {
        PlayerInfoItem info = UIManager.CreatPlayerInfoItem(Root_Top.transform);
        //手动关闭后返回的界面
        System.Action onBack = () => { UIManager.Instance.OpenWindow<UIMainMenu>(EUIName.MainMenu); };
        // When the window was not opened from the main menu, closing reopens this window with
        // fromMain false and a close action that calls GameManager.GameRetry.
        if (!fromMain)
            onBack = () => { UIManager.Instance.OpenWindow<UITournament>(EUIName.Tournament, (win) => { win.OnCloseOpen = () => { GameManager.GameRetry(); }; win.Open(false); }); };
        OnCloseOpen = onBack;
        info.Init();
        str_TimeNext = LocalizationSetting.Instance.GetString("2108");
        CheckAward();
        Init();
    }

	public void CheckAward()
	{
        AwardConfig[] awards = AwardSetting.Instance.Tournament;
        // Needs AwardIndex to be within the award list; the award window opens while the current
        // award is unclaimed and Round has reached its Weight.
        if(TournamentManager.Instance.IsGetAward == false && TournamentManager.Instance.Round >= awards[TournamentManager.Instance.AwardIndex].Weight)
        {
            UIManager.Instance.OpenWindow<UITournamentAward>(EUIName.TournamentAward);
        }
        int index = 0;
        // Crown slots are filled in reverse: slot i shows award Length - 1 - i. With four slots
        // and three awards, slot 3 gets index -1 and is hidden, while slots 2, 1 and 0 show awards
        // 0, 1 and 2.
        for (int i= Label_CrownCoin.Length-1; i >= 0 ; i--)
        {
            index = awards.Length - 1 - i;
            if(index < awards.Length && index>=0)
            {
                Label_CrownCoin[i].transform.parent.gameObject.SetActive(true);
                Label_CrownCoin[i].text = "+" + awards[index].Value;
                Im_CrownIcon[i].sprite = awards[index].Icon;
                Im_CrownIcon[i].SetNativeSize();
                // Awards below AwardIndex count as claimed, so they are ticked and dimmed to 0.75
                // alpha.
                Go_Tick[i].SetActive(TournamentManager.Instance.AwardIndex > index);
                Group_Crown[i].alpha = Go_Tick[i].activeSelf ? 0.75f : 1f;
            }
            else
            {
                Label_CrownCoin[i].transform.parent.gameObject.SetActive(false);
                Go_Tick[i].SetActive(false);
                Group_Crown[i].alpha = 1;
            }
        }
    }

    void Init()
    {
        if (TournamentManager.Instance.IsOver)
        {
            Label_TimeCount.text = LocalizationSetting.Instance.GetString("2101");
            // After a round ends, the video retry button appears only while rounds and retries
            // remain; the next-time panel shows when the button does not.
            Btn_Video.gameObject.SetActive(TournamentManager.Instance.Round < TournamentManager.MAX_ROUND && TournamentManager.Instance.RetryTimes < TournamentManager.MAX_RETRY);
            Btn_Start.gameObject.SetActive(false);
            Label_TimeNext.transform.parent.gameObject.SetActive(!Btn_Video.gameObject.activeSelf);
        }
        else
        {
            Btn_Video.gameObject.SetActive(false);
            Btn_Start.gameObject.SetActive(true);
            Label_TimeNext.transform.parent.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_Item.Length; i++)
        {
            m_Item[i].Index = i + 1;
            m_Item[i].m_AnimationFlag.gameObject.SetActive(false);
            m_Item[i].m_AnimationFlag.transform.localPosition = Vector3.zero;
            // Index is one-based, so with Round 3, items 1 to 3 are marked passed.
            m_Item[i].IsPass = (m_Item[i].Index <= TournamentManager.Instance.Round);
        }
        // The check keeps Round - 1 from going below zero; Round 0 and Round 1 both mark item 0,
        // and Round 3 marks item 2.
        uint round = (uint)(TournamentManager.Instance.Round != 0 ? TournamentManager.Instance.Round - 1 : 0);
        m_Item[round].m_AnimationFlag.gameObject.SetActive(true);
        // The flag animation plays after a 0.5 s delay, and only when 0 < Round < MAX_ROUND.
        if (TournamentManager.Instance.Round > 0 && TournamentManager.Instance.Round < TournamentManager.MAX_ROUND)
        {
            StartCoroutine(ShowFlag(TournamentManager.Instance.Round - 1));
        }
    }
    private IEnumerator ShowFlag(uint index)
    {
        yield return new WaitForSeconds(0.5f);
        m_Item[index].m_AnimationFlag.Play();
    }

    void Update()
    {
        if (TournamentManager.Instance == null)
            return;
        if (!TournamentManager.Instance.IsOver)
        {
            // RemainSeconds is truncated to whole seconds for display.
            Label_TimeCount.text = TUtility.GetTimeLED_Hour((int)TournamentManager.Instance.RemainSeconds);
        }
        else
        {
            // Only the next-time label whose panel is active is refreshed, using the format string
            // read in Open.
            if (Label_TimeNext.transform.parent.gameObject.activeSelf)
            {
                Label_TimeNext.text = string.Format(str_TimeNext, TUtility.GetTimeLED_Hour((int)TournamentManager.Instance.RemainSeconds));
            }
            else if (Label_VideoTimeNext.transform.parent.gameObject.activeSelf)
            {
                Label_VideoTimeNext.text = string.Format(str_TimeNext, TUtility.GetTimeLED_Hour((int)TournamentManager.Instance.RemainSeconds));
            }
        }
    }

    public override void Close()
    {
        base.Close();
    }

    public void ButtonEvent_Close()
    {
        Common.PlaySoundEffect("Common:button");
        Close();
    }

    /// <summary>
    /// 开始比赛
    /// </summary>
    public void ButtonEvent_Start()
    {
        Common.PlaySoundEffect("Common:button");
        // Clears the close action set in Open before closing every window, then opens the gameplay
        // window.
        OnCloseOpen = null;
        TournamentManager.Instance.StartMatch();
        UIManager.Instance.CloseAllWindow();
        UIManager.Instance.OpenWindow<UIGamePlay>(EUIName.GamePlay);
    }

    /// <summary>
    /// 看视频继续比赛
    /// </summary>
    public void ButtonEvent_Video()
    {
        Common.PlaySoundEffect("Common:button");
        AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.TournamentRetry_New, (success) =>
        {
            if (success)
            {
                // Runs only after a successful reward; Init then reruns to refresh the buttons and
                // round markers.
                TournamentManager.Instance.RetryMatch();
                Init();
            }
        });
    }

}
