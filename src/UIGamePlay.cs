/*
 * Runs the in-round HUD. Start subscribes to GameManager's score, game-over and kill events,
 * initializes the game and schedules a 3-2-1 countdown whose "1" step adds indicators for the
 * other players and starts the game. Update refreshes the top-three ranking, the master player's
 * own row, the round timer and the kill count until the game is over. Game over closes the window,
 * and OnDestroy removes the event handlers and the object loaded from Resources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlay : UIWindowBase
{
    public GamePlayIndicator Obj_Indicator;
    public RectTransform Obj_AddScore;

    public Transform Root;
    public Transform Root_ScoreAdd;
    public Animation m_Animation;
    public Animation m_AnimationReadyStart;
    public Animation m_AnimationKillInfo;

    public Text Text_Time;
    public Text Text_CountDown;
    public Text Text_KillNum;
    public Text Label_KillInfo;

    public Text Label_Test_ShowAILv;

    public GameObject Root_CountDown;
    public GameObject Root_ReadyStart;
    public GameObject Root_ReadyTop;
    public GameObject Root_CHSOnly;
    public GameObject Root_Ranking;
    public GameObject ReadyText;

    public RectTransform Root_Indicator;

    public GamePlayRankingItem[] m_Ranking;

    private bool ShowTimeTips_30;
    private bool ShowTimeTips_10;
    private bool ShowTimeTips_5;
    private List<Coroutine> List_Co = new List<Coroutine>();

    private Coroutine Co_temp;

    /// <summary>
    /// Created without a parent in Start and destroyed in OnDestroy.
    /// </summary>
    private Object Go_FishLvProgress;

    private void Start()
    {
        Common.PlayBackground("Common:BGM_InGame");

        // Shown on every platform except International.
        Root_CHSOnly.SetActive(GameSetting.AppPlatform != PlatformVersion.International);

        Go_FishLvProgress = Instantiate(Resources.Load("UI/Unit/FishLvProgress"));

        // GDPR prompts are hidden during play; Close asks the UI manager to check the warning
        // again.
        UIManager.Instance.CloseWindow<UIGDPRTips>(EUIName.GDPRTips);
        UIManager.Instance.Btn_GDPRWarning.gameObject.SetActive(false);

        // Each handler is removed in OnDestroy.
        GameManager.Instance.OnScoreUpdate += ScoreUpdate;
        GameManager.Instance.OnGameOver += GameOver;
        GameManager.Instance.OnKillInfo += OnKillInfo;

        Root_CountDown.SetActive(false);
        GameManager.Instance.InitGame();

        // The master's indicator exists from the start; the others are added when the "1" step
        // ends.
        GamePlayIndicator indicator = Instantiate(Obj_Indicator, Root_Indicator);
        indicator.transform.localScale = Vector3.one;
        indicator.Init(GameManager.Instance.MasterData);

        if(GameSetting.Instance.Test_ShowAILv)
        {
            Label_Test_ShowAILv.gameObject.SetActive(true);
            Label_Test_ShowAILv.text = "AI: " + GameManager.Instance.Test_AILv;
            Label_Test_ShowAILv.color = Color.red;
        }

        Root_ReadyStart.SetActive(true);
        Text_Time.transform.parent.gameObject.SetActive(true);
        ReadyText.SetActive(true);


        // Countdowns are staggered by delay: "3" runs from 0 to 1 s, "2" from 1 to 2 s, "1" from 2
        // to 3 s and then starts the game, and the start text runs from 3 to 4 s.
        StartCoroutine(CountDown("3", 1, 0, null));

        StartCoroutine(CountDown("2", 1, 1, null));

        //遊戲開始倒數

        StartCoroutine(CountDown("1", 1, 2, () =>
        {
            foreach (var item in GameManager.Instance.Dic_Player)
            {
                // The master is skipped because its indicator was made before the countdown.
                if (item.Key.type==PlayerType.Master)
                    continue;

                GamePlayIndicator indicator1 = Instantiate(Obj_Indicator, Root_Indicator);
                indicator1.transform.localScale = Vector3.one;
                indicator1.Init(item.Key);
            }

            m_Animation.Play();
            GameManager.Instance.StartGame();
            m_AnimationReadyStart.Play();
        }));

        StartCoroutine(CountDown(LocalizationSetting.Instance.GetString("2004"), 1, 3, null));
    }

    public override void Close()
    {
        base.Close();
        UIManager.Instance.CheckShowGDPRWarning();
    }

    // Update is called once per frame
    void Update()
    {
        // Ranking and timer stay frozen after game over.
        if (GameManager.Instance.IsGameOver)
            return;

        // -1 when no master is listed, which hides slot 3 below.
        int rankIndex = GameManager.Instance.List_PlayerRanking.FindIndex(x => x.type == PlayerType.Master);
        int counter = 0;
        int i = 0;
        // Slots 0 to 2 show entries 0 to 2 whose deadTime is at most zero; counter is the index
        // passed to each shown slot, so if entry 1 is skipped, slot 2 gets entry 2 with index 1.
        for (; i < 3; i++)
        {
            if (i < GameManager.Instance.List_PlayerRanking.Count && GameManager.Instance.List_PlayerRanking[i].deadTime <= 0)
            {
                m_Ranking[i].Init(counter, GameManager.Instance.List_PlayerRanking[i]);
                counter++;
            }
            else
            {
                m_Ranking[i].gameObject.SetActive(false);
            }
        }

        // A master ranked fourth or lower gets slot 3 with its true index.
        if (rankIndex + 1 > 3)
        {
            m_Ranking[3].Init(rankIndex, GameManager.Instance.List_PlayerRanking[rankIndex]);
        }
        else
        {
            m_Ranking[3].gameObject.SetActive(false);
        }

        // Only the ranking mode drives the timer and time tips.
        switch (GameManager.m_Config.GameType)
        {
            case EGameType.EGT_Ranking:
                UpdateTimeCount_Ranking();
                break;
            case EGameType.EGT_Eat_10_Second:
                break;
            default:
                break;
        }

        Text_KillNum.text = string.Empty + GameManager.Instance.KillNum;

    }

    void UpdateTimeCount_Ranking()
    {
        // Rounded up to whole seconds, so 12.2 shows as 13.
        Text_Time.text = TUtility.GetTimeLED_Min((Mathf.CeilToInt(GameManager.Instance.GameTime)));

        // Each flag makes its tip fire once; the 30-second tip fades over 3 seconds.
        if (!ShowTimeTips_30 && GameManager.Instance.GameTime <= 30)
        {
            ShowTimeTips_30 = true;
            StartCoroutine(CountDown(LocalizationSetting.Instance.GetString("2005"), 3, 0, null));
        }

        // Five one-second numbers, staggered a second apart, count down the last five seconds.
        if (!ShowTimeTips_5 && GameManager.Instance.GameTime <= 5)
        {
            ShowTimeTips_5 = true;
            StartCoroutine(CountDown("5", 1, 0, null));
            StartCoroutine(CountDown("4", 1, 1, null));
            StartCoroutine(CountDown("3", 1, 2, null));
            StartCoroutine(CountDown("2", 1, 3, null));
            StartCoroutine(CountDown("1", 1, 4, null));
        }
    }

    void OnDestroy()
    {
        GameManager.Instance.OnScoreUpdate -= ScoreUpdate;
        GameManager.Instance.OnGameOver -= GameOver;
        GameManager.Instance.OnKillInfo -= OnKillInfo;

        if (Go_FishLvProgress != null)
            Destroy(Go_FishLvProgress);
    }

    /// <summary>
    /// Shows text after delay seconds and fades its alpha from 1 to 0 over time seconds. Both use
    /// scaled time, so a time scale of zero holds them. All countdowns share one label and root,
    /// and each hides the root when it finishes, unless a later countdown has taken the label.
    /// </summary>
    IEnumerator CountDown(string text, float time, float delay, System.Action action)
    {
        yield return new WaitForSeconds(delay);

        Root_CountDown.SetActive(true);
        // Only alpha changes; the other channels keep the label's color from this point.
        Color color = Text_CountDown.color;

        Text_CountDown.text = text;
        float duration = time;

        yield return new WaitWhile(() =>
        {
            // Alpha is the remaining share of time, e.g. 1.5 of 3 seconds left gives 0.5.
            color.a = (duration / time);
            Text_CountDown.color = color;

            duration -= Time.deltaTime;

            return duration > 0;
        });

        if (action != null)
            action();

        if (Text_CountDown.text == text)
            Root_CountDown.SetActive(false);
    }

    /// <summary>
    /// A positive score and a level-up each spawn their own popup, so one call can show both.
    /// </summary>
    void ScoreUpdate(float score, bool levelUp)
    {
        if (score > 0)
        {
            RectTransform parent = Instantiate(Obj_AddScore);
            parent.SetParent(Root_ScoreAdd);
            parent.localScale = Vector3.one;
            parent.anchoredPosition3D = new Vector3(0, 300, 0);
            Text text = parent.GetComponentInChildren<Text>();
            text.text = "+" + (int)score + LocalizationSetting.Instance.GetString("2010");
            text.color = Color.white;
            // Removed after about two-thirds of a second.
            Destroy(parent.gameObject, 0.666666666f);
        }

        if (levelUp)
        {
            RectTransform parent = Instantiate(Obj_AddScore);
            Animation animation = parent.GetComponent<Animation>();
            // The level-up popup plays its clip at half speed, larger and in yellow, and lasts 1.5
            // seconds.
            animation[animation.clip.name].speed = 0.5f;
            parent.SetParent(Root_ScoreAdd);
            parent.localScale = Vector3.one * 1.5f;
            parent.anchoredPosition3D = new Vector3(0, 0, 0);
            Text text = parent.GetComponentInChildren<Text>();
            text.text = LocalizationSetting.Instance.GetString("2009");
            text.color = Color.yellow;
            Destroy(parent.gameObject, 1.5f);
        }
    }

    void OnKillInfo(PlayerData data)
    {
        Label_KillInfo.text = data.name;
        Label_KillInfo.color = data.skin.SkinColor;
        // Stop then Play restarts the kill animation from its start even if it is still playing.
        m_AnimationKillInfo.Stop();
        m_AnimationKillInfo.Play();
    }

    /// <summary>
    /// Close also makes the UI manager recheck the GDPR warning.
    /// </summary>
    void GameOver()
    {
        Close();
    }
}
