/*
 * Shows the player's coin count and level progress bar and animates both. Init reads the stored
 * level, experience and coins and subscribes to GameData.OnCoinUpdate, which OnDestroy removes;
 * each coin update restarts a counting animation with flying coin effects. PlayAddExp animates
 * experience from the level and experience held in m_oldLv and m_oldExp, rolling over levels and
 * opening the level-up window at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家信息预设体
/// </summary>
public class PlayerInfoItem : MonoBehaviour
{
    [Tooltip("获得金币动画预设体")]
    public CoinAnimation Obj_CoinAnime;

    [Space]
    [Tooltip("点击金币的按钮")]
    public Button Btn_Coin;
    [Tooltip("当前金币数")]
    public Text Label_Exp;
    public Text Label_Coin;
    [Tooltip("玩家等级")]
    public Image Im_LvIcon;
    public Image Im_Add;
    public Image Im_Coin;
    [Tooltip("经验值滑动条")]
    public Slider Slider_Exp;
    [Tooltip("金币动画根结点")]
    public Transform Root_CoinAnime;


    /// <summary>
    /// 经验增长动画时长
    /// </summary>
    public float Duration_AddExp = 2f;
    /// <summary>
    /// 增加金币的间隔间隔生成一个获得的金币动画
    /// </summary>
    public float Interval_CreatCoin = 0.1f;
    /// <summary>
    /// 金币增长速度
    /// </summary>
    public float Duratoin_AddCoin = 1f;

    private Action OnCloseShopOpen;
    private Action OnClickCoin;

    /// <summary>
    /// 记录玩家当前等级和经验
    /// </summary>
    private int m_oldLv;
    /// <summary>
    /// These hold the displayed values. _ShowAddExp advances them, and only InitInfo reloads them
    /// from GameData.
    /// </summary>
    private int m_oldExp;

    private Coroutine Co_AddCoin;


    /// <param name="clickCoin">点击金币后的操作</param>
    /// <param name="closeShopOpen">关闭金币商城后的操作</param>
    public void Init(Action clickCoin = null, Action closeShopOpen = null)
    {
        OnClickCoin = clickCoin;
        OnCloseShopOpen = closeShopOpen;
        InitInfo();
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    private void InitInfo()
    {
        m_oldLv = GameData.GetPlayerLv();
        m_oldExp = GameData.GetPlayerExp();
        UpdateExpSlider(m_oldLv, m_oldExp);
        Label_Coin.text = string.Empty + GameData.GetCoin();
        // Paired with the removal in OnDestroy, so a destroyed item is not left on the event.
        GameData.OnCoinUpdate += UpdateCoin;
    }

    private void OnDestroy()
    {
        GameData.OnCoinUpdate -= UpdateCoin;
    }

    /// <summary>
    /// 看视频获得金币
    /// </summary>
    public void ButtonEvent_CoinAdd()
    {
        Common.PlaySoundEffect("Common:button");
        // The "GetPlayerCoin" string matches the name of the private method at the end of this
        // class.
        AdsMananger.Instance.playVideoAds(gameObject, "GetPlayerCoin", AdsMananger.VIDEO_TYPE_INDEX.VIDEO_INDEX1);
    }

    /// <summary>
    /// 设置玩家金币
    /// </summary>
    private void UpdateCoin(int num, Vector3? startPos)
    {
        // Stops a running count first so only one animation writes the label; the new count starts
        // from whatever value the label shows at that moment.
        if (Co_AddCoin != null)
            StopCoroutine(Co_AddCoin);
        Co_AddCoin = StartCoroutine(_ShowAddCoin(num, startPos));
    }

    private IEnumerator _ShowAddCoin(int newNum, Vector3? startPos)
    {
        Common.PlaySoundEffect("Common:coins");
        // Reads the start value back from the label, so Label_Coin must hold a plain integer, as
        // every assignment in this class writes.
        float nowNum = int.Parse(Label_Coin.text);
        float duration = Duratoin_AddCoin;
        float creatCoinInterval = 0;
        yield return new WaitWhile(() =>
        {
            // Progress is 1 - remaining/total, so counting from 100 to 300 over 1 s shows 200 when
            // 0.5 s remain; the cast truncates.
            Label_Coin.text = string.Empty + (int)Mathf.Lerp(nowNum, newNum, 1 - duration / Duratoin_AddCoin);
            // Coin effects spawn only for a known start point and a rising count, every
            // Interval_CreatCoin seconds, and only while the remaining time exceeds the effect's
            // own Duration. The interval starts at 0, so the first effect spawns on the first
            // frame.
            if (startPos != null && newNum > nowNum && creatCoinInterval <= 0 && duration > Obj_CoinAnime.Duration)
            {
                var anime = Instantiate(Obj_CoinAnime, Root_CoinAnime);
                // Both ends are converted into Root_CoinAnime's local space.
                anime.Play(Root_CoinAnime.InverseTransformPoint(startPos.Value), Root_CoinAnime.InverseTransformPoint(Im_Coin.transform.position), null);
                creatCoinInterval = Interval_CreatCoin;
            }
            // Counts down by the frame's unscaled time, as it runs once per frame.
            duration -= Time.unscaledDeltaTime;
            creatCoinInterval -= Time.unscaledDeltaTime;
            return duration > 0;
        });
        // Sets the exact target, since the truncated lerp may stop short of it.
        Label_Coin.text = string.Empty + newNum;
    }

    /// <summary>
    /// 播放玩家经验增加动画
    /// </summary>
    public Coroutine PlayAddExp(int addExp)
    {
        // Returns the Coroutine so callers can yield until the animation ends.
        return StartCoroutine(_ShowAddExp(addExp));
    }
    private IEnumerator _ShowAddExp(int addExp)
    {
        bool _isLevelUp = false;
        // Levels past the configured table get an int.MaxValue cap, so they never roll over.
        int oldMaxExp = m_oldLv >= ExpConfig.Instance.LvDatas.Length ? int.MaxValue : ExpConfig.Instance.LvDatas[m_oldLv].LvMaxExp;
        float duration = 0;
        float lvUpExp = 0;
        yield return new WaitWhile(() =>
        {
            duration += Time.deltaTime;
            // nowAddExp grows from 0 to addExp over Duration_AddExp; lvUpExp is the part already
            // spent reaching a cap.
            float nowAddExp = Mathf.Lerp(0, addExp, duration / Duration_AddExp);
            float nowExp = m_oldExp + nowAddExp - lvUpExp;
            // For example, with m_oldExp 80, cap 100 and addExp 50: when nowAddExp reaches 25,
            // nowExp is 105, lvUpExp becomes 20 and the new level shows 5; the final value is 0 +
            // 50 - 20 = 30.
            if (nowExp >= oldMaxExp)
            {
                // Keeps the overflow past the cap for the new level.
                lvUpExp = nowAddExp - nowExp + oldMaxExp;
                m_oldExp = 0;
                m_oldLv += 1;
                oldMaxExp = (m_oldLv >= ExpConfig.Instance.LvDatas.Length ? int.MaxValue : ExpConfig.Instance.LvDatas[m_oldLv].LvMaxExp);
                nowExp = m_oldExp + nowAddExp - lvUpExp;
                _isLevelUp = true;
            }
            UpdateExpSlider(m_oldLv, nowExp);
            // The last pass runs with duration past the end, where Lerp clamps to addExp, so the
            // bar ends on the full amount.
            return duration <= Duration_AddExp;
        });
        // Stores the remaining experience on the final level for the next PlayAddExp call.
        m_oldExp = Mathf.RoundToInt(m_oldExp + addExp - lvUpExp);
        if (_isLevelUp)
        {
            // Opened once after the animation, however many levels were gained.
            UIManager.Instance.OpenWindow<UILevelUp>(EUIName.LevelUp);
        }
    }

    private void UpdateExpSlider(int lv, float exp)
    {
        // Inside the table, 30 of 120 shows "30/120" at value 0.25; past the table it shows
        // "--/--", a full bar and the last level's icon.
        if (lv < ExpConfig.Instance.LvDatas.Length)
        {
            int maxExp = ExpConfig.Instance.LvDatas[lv].LvMaxExp;
            Label_Exp.text = (int)exp + "/" + maxExp;
            Slider_Exp.value = exp * 1.0f / maxExp;
            Im_LvIcon.sprite = ExpConfig.Instance.LvDatas[lv].Icon;
        }
        else
        {
            Label_Exp.text = "--/--";
            Slider_Exp.value = 1;
            Im_LvIcon.sprite = ExpConfig.Instance.LvDatas[ExpConfig.Instance.LvDatas.Length - 1].Icon;
        }
    }

    private void GetPlayerCoin()
    {
        int value = GameData.GetCoin() + 200;
        PlayerPrefs.SetInt("Coin", value);
    }
}
