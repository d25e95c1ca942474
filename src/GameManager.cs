/*
 * Runs one match: it fills the level with the local player and AI opponents, counts down the match
 * clock, keeps a live ranking and ends the match. SuperStart resets state and leaves IsGameOver
 * true, so Update stays idle until InitGame and then StartGame are called in that order. InitGame
 * fills Dic_Player, List_PlayerRanking and MasterData, which StartGame, the ranking sort and the
 * water coroutine then read. The static m_Config is set by SetConfigToLoadScene before a scene
 * loads and survives the load, so the new scene's manager picks it up. GameOver stops every
 * player, raises OnGameOver and opens the result window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : PBase
{
    #region SuperStart  and  Awake
    public static GameManager Instance { get; private set; }

    public bool IsGameOver { get; private set; }
    public float GameTime { get; private set; }
    public float GameDurationTime { get; private set; }
    public float DeadTime { get; private set; }
    public int GameScore { get; private set; }
    public int KillNum { get; private set; }
    public int DeadNum { get; private set; }
    public bool IsRefeshBest { get; private set; }
    public float NowScore { get; private set; }
    public int PlayerNum { get; private set; }
    public bool IsReSpawn { get; private set; }
    public bool IsNewScene { get; private set; }
    public string Test_AILv { get; private set; }

    public List<PlayerData> List_PlayerRanking;
    private PlayerData m_PlayerRankingTemp;

    protected override void SuperAwake()
    {
        base.SuperAwake();
        Instance = this;
    }

    protected override void SuperStart()
    {
        base.SuperStart();

        GameTime = 0;
        KillNum = 0;
        DeadNum = 0;
        m_ContinueNum = 0;
        b_IsGameOverCountDown = false;
        // Starting as over keeps Update from counting down or sorting before StartGame runs.
        IsGameOver = true;
        IsReSpawn = false;
        IsNewScene = true;
        PlayerNum = 0;
        NowScore = 0;
        KillMasterData = null;
        Obj_OceanWater = Resources.LoadAll<GameObject>("OceanWater");

        // Default config until SetConfigToLoadScene assigns the static m_Config.
        if (m_Config == null)
            m_Config = LevelSetting.Instance.Ranking[0];

        SetShowSkin(SkinSetting.Instance.GetSkinData(GameData.GetSkinUse()));
    }

    #endregion


    #region 初始化数据
    /// <summary>
    /// Static, so the value written just before a scene load is still there when the loaded scene's
    /// manager starts.
    /// </summary>
    public static LevelConfig m_Config;

    [Header("Binding")]
    [SerializeField]
    private Transform[] m_SpawnStartRoot;
    [SerializeField]
    private Transform[] m_SpawnFishRoot;
    [SerializeField]
    private Transform m_SpawnOceanWaterRoot;
    [SerializeField]
    private Transform Root_ShowSkin;

    public PlayerData MasterData;
    public PlayerData KillMasterData;
    public Dictionary<PlayerData, Player> Dic_Player = new Dictionary<PlayerData, Player>();
    private GameObject[] Obj_OceanWater;

    public static int PlayTimes;

    private GameObject m_ShowSkin;

    public AIGroupConfig AIGroupConfigData;

    /// <summary>
    /// Returns the load operation only when isAsync is true; a synchronous load returns null.
    /// </summary>
    public static AsyncOperation SetConfigToLoadScene(LevelConfig config, bool isAsync = false)
    {
        AsyncOperation ao = null;
        m_Config = config;

        Debug.Log("=====Load Scene: " + m_Config.Map.SceneName);
        if (isAsync)
        {
            ao = SceneManager.LoadSceneAsync(m_Config.Map.SceneName, LoadSceneMode.Single);
        }
        else
        {
            SceneManager.LoadScene(m_Config.Map.SceneName, LoadSceneMode.Single);
        }

        return ao;
    }

    /// <summary>
    /// 重置游戏
    /// </summary>
    public static void GameRetry()
    {
        // Reloads the scene at build index 1, not the current level scene.
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// 获得出生点
    /// </summary>
    /// <returns></returns>
    private Transform[] GetStartRoot()
    {
        // Picks one spawn group at random, then draws MaxPlayerNum distinct child points from it.
        // Removing each drawn index keeps points unique, so the group needs at least MaxPlayerNum
        // children.
        List<Transform> List_Root = new List<Transform>();
        List<int> List_Index = new List<int>();
        Transform _root = null;

        // The generator is reseeded from the current millisecond before the group is chosen.
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);
        _root = m_SpawnStartRoot[UnityEngine.Random.Range(0, m_SpawnStartRoot.Length)];

        for (int i = 0; i < _root.childCount; i++)
        {
            List_Index.Add(i);
        }

        for (int i = 0; i < m_Config.MaxPlayerNum; i++)
        {
            int _id = UnityEngine.Random.Range(0, List_Index.Count);

            List_Root.Add(_root.GetChild(List_Index[_id]));
            List_Index.RemoveAt(_id);
        }

        return List_Root.ToArray();
    }

    /// <summary>
    /// 按根据数量生成随机位置的怪物
    /// </summary>
    public void InitGame()
    {
        IsNewScene = false;
        GameData.SetLastPlay((int)m_Config.GameType, LevelSetting.Instance.GetConfigIndex(m_Config));
        Root_ShowSkin.gameObject.SetActive(false);

        //初始化名子池
        NameConfig.Instance.ResetName(m_Config.MaxPlayerNum);
        SkinSetting.Instance.ResetSkin();

        //根据子物体多少,得里面额出生点,计算后随机
        Transform[] _roots = GetStartRoot();

        // AI levels come from a band around the player's level. For example, with playerLv 3 and
        // 20 level entries, min is clamp(-2,0,19)=0 and max is clamp(8,0,20)=8; Random.Range with
        // int bounds excludes the top, so AI levels fall in 0 to 7.
        int playerLv = GameData.GetPlayerLv();
        int min = Mathf.Clamp(playerLv - 5, 0, ExpConfig.Instance.LvDatas.Length - 1);
        int max = Mathf.Clamp(playerLv + 5, 0, ExpConfig.Instance.LvDatas.Length);

        switch (GameData.ABGameType)
        {
            case GameData.GameModeType.mode_AB:
                AIGroupConfigData = m_Config.LvAIConfigAsset[0].GetConfigGroup(GameData.GetPlayerLv());
                break;
            default:
                AIGroupConfigData = m_Config.LvAIConfigAsset[0].GetConfigGroup(GameData.GetPlayerLv());
                break;
        }

        int totalPlayTimes = GameData.GetTotalPlayTimes();
        // Tallies how many players drew each AI config; it only feeds the Test_AILv text.
        Dictionary<AIConfig, int> _testAICount = new Dictionary<AIConfig, int>();

        for (int i = 0; i < m_Config.MaxPlayerNum; ++i)
        {
            // Index 0 is always the local player with the saved name, level and skin. Every other
            // index is an AI with a random name, level and skin.
            PlayerData _data = new PlayerData
            {
                type = i == 0 ? PlayerType.Master : PlayerType.AI,
                name = i == 0 ? GameData.GetPlayerName() : NameConfig.Instance.GetRandomName(),
                playerLv = i == 0 ? playerLv : UnityEngine.Random.Range(min, max),
                skin = i == 0 ? SkinSetting.Instance.GetSkinData(GameData.GetSkinUse()) : SkinSetting.Instance.GetRandomSkin(),
                aiConfig = AIGroupConfigData.GetConfig()
            };

            //用于测试 AI权重分布
            if (_testAICount.ContainsKey(_data.aiConfig))
            {
                _testAICount[_data.aiConfig]++;
            }
            else
            {
                _testAICount.Add(_data.aiConfig, 1);
            }
            Test_AILv = AIGroupConfigData.name + "\n";
            foreach (var name in _testAICount)
            {
                Test_AILv += name.Key.name + "_" + name.Value + "#\n";
            }

            Player _player = SpawnPlayer(_data, _roots[i].position);
            Dic_Player[_data] = _player;
            if (i == 0) MasterData = _data;
        }

        // Ranking starts in dictionary key order and is reordered by SortPlayerRanking every
        // frame.
        List_PlayerRanking = new List<PlayerData>(Dic_Player.Keys);

        // Only the first fish spawn root is active at the start.
        CreatFish(0);

        RenveVanHelper.Track("gameStart", GameData.GetPlayerLv());
    }

    /// <summary>
    /// 热启
    /// </summary>
    public void StartGame()
    {
        // A configured time of zero or less means the match clock effectively never runs out.
        GameTime = m_Config.GameTime <= 0 ? int.MaxValue : m_Config.GameTime;
        IsGameOver = false;
        foreach (var item in Dic_Player)
        {
            item.Value.Begin();
        }

        // Holds the start timestamp until GameOver turns it into the elapsed duration.
        GameDurationTime = Time.time;
        StartCoroutine(CreatOceanWater());
    }

    /// <summary>
    /// 重生玩家
    /// </summary>
    /// <param name="data"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public IEnumerator RebirthPlayer(PlayerData data, Vector3 pos)
    {
        // One-second delay before the player reappears.
        yield return new WaitForSeconds(1);
        if (data.type == PlayerType.Master)
        {
            IsReSpawn = true;
        }

        Player _player = SpawnPlayer(data, pos);
        // Replaces the dead instance under the same data key, so the ranking entry and its score
        // carry over.
        Dic_Player[data] = _player;
        if (!List_PlayerRanking.Contains(data)) List_PlayerRanking.Add(data);

        // A player reborn after the match ended is spawned but never started.
        if (!IsGameOver) _player.Begin();
    }

    /// <summary>
    /// 生成怪物
    /// </summary>
    /// <param name="data"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    private Player SpawnPlayer(PlayerData data, Vector3 pos)
    {
        // Loads the prefab and instantiates a fresh copy for every spawn, respawns included.
        Player _player = Instantiate(Resources.Load<Player>("Player/Player"));
        _player.name = "Player_" + data.name + (data.type == PlayerType.AI ? "_AI" : string.Empty);
        _player.transform.position = pos;
        _player.Init(data);
        // Counts every spawn, including respawns, not the number of players alive.
        PlayerNum++;
        return _player;
    }

    /// <summary>
    /// 生成鱼
    /// </summary>
    /// <param name="sizeLv">最大鱼等级</param>
    private void CreatFish(int sizeLv)
    {
        // Active roots are the prefix up to sizeLv. For example, sizeLv 2 enables roots 0, 1 and 2
        // and disables the rest.
        m_LastTopLv = sizeLv;
        for (int i = 0; i < m_SpawnFishRoot.Length; i++)
        {
            m_SpawnFishRoot[i].gameObject.SetActive(i <= sizeLv);
        }
    }

    private IEnumerator CreatOceanWater()
    {
        // First water spawns ten seconds after start. After that, one spawns every twenty seconds
        // and each is destroyed after twenty, until the local player's FishLv reaches 5.
        yield return new WaitForSeconds(10);

        while (MasterData.FishLv < 5)
        {
            Transform root = m_SpawnOceanWaterRoot.GetChild(UnityEngine.Random.Range(0, m_SpawnOceanWaterRoot.childCount));
            GameObject water = Instantiate(Obj_OceanWater[UnityEngine.Random.Range(0, Obj_OceanWater.Length)]);
            water.transform.position = root.position;
            Destroy(water, 20);
            yield return new WaitForSeconds(20);
        }
    }
    #endregion

    /// <summary>
    /// 激萨排序
    /// </summary>
    private void SortPlayerRanking()
    {
        // Bubble sort that swaps a pair only in two cases: both deadTime values have the same
        // nonzero sign and the first has the lower ScoreTotal, or the first has deadTime above 0
        // and the second 0 or less. Pairs with deadTime 0 on both keep their order. For example,
        // [A: deadTime 3, score 50; B: deadTime 0] becomes [B, A].
        if (List_PlayerRanking != null)
        {
            for (int j = 0; j < List_PlayerRanking.Count - 1; j++)
            {
                for (int i = 0; i < List_PlayerRanking.Count - 1 - j; i++)
                {
                    if ((List_PlayerRanking[i].deadTime * List_PlayerRanking[i + 1].deadTime > 0 && List_PlayerRanking[i].ScoreTotal < List_PlayerRanking[i + 1].ScoreTotal) || (List_PlayerRanking[i].deadTime > 0 && List_PlayerRanking[i + 1].deadTime <= 0))//两人都死,比分数 || 当前人死了,或者下一人没死且当前人分变高
                    {
                        m_PlayerRankingTemp = List_PlayerRanking[i];
                        List_PlayerRanking[i] = List_PlayerRanking[i + 1];
                        List_PlayerRanking[i + 1] = m_PlayerRankingTemp;
                    }
                }
            }

            // Fish roots follow the leader's FishLv. The initial -1 in m_LastTopLv forces the
            // first comparison to differ from any level of 0 or more.
            if (m_LastTopLv != List_PlayerRanking[0].FishLv)
            {
                CreatFish(List_PlayerRanking[0].FishLv);
            }
        }
    }

    private int m_LastTopLv = -1;

    void Update()
    {
        if (!IsGameOver)
        {
            if (GameTime > 0)
            {
                // Ranking is re-sorted every frame while time remains.
                GameTime -= Time.deltaTime;
                SortPlayerRanking();
            }
            else
            {
                GameOver();
            }
        }
    }

    /// <summary>
    /// 加击杀信息
    /// </summary>
    /// <param name="data"></param>
    public void AddKillInfo(PlayerData data)
    {
        KillNum++;
        if (OnKillInfo != null) OnKillInfo(data);
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOver()
    {
        // Clamps the clock, which the last frame's deltaTime may have pushed below zero.
        if (GameTime < 0) GameTime = 0;
        IsGameOver = true;

        foreach (var item in Dic_Player)
        {
            if (item.Value != null)
            {
                item.Value.Stop();
            }
        }
        if (OnGameOver != null) OnGameOver();

        PlayTimes++;

        //统计游戏结算时间
        GameDurationTime = Time.time - GameDurationTime;

        // Stops coroutines running on this component, such as CreatOceanWater, before the final
        // results are read.
        StopAllCoroutines();
        // Sorted once more so that index 0 reflects the final state.
        SortPlayerRanking();
        GameScore = MasterData.ScoreTotal;
        // A tournament match is won by ranking first.
        TournamentManager.Instance.AddRound(List_PlayerRanking[0] == MasterData);

        UIManager.Instance.CloseAllWindow();
        UIManager.Instance.OpenWindow<UIGameOver>(EUIName.GameOver);
    }

    /// <summary>
    /// 设置展示的皮肤。
    /// </summary>
    public void SetShowSkin(SkinConfig config = null, bool checkNotOwn = true)
    {
        // The previous preview model is destroyed before a new one is created.
        if (m_ShowSkin != null) Destroy(m_ShowSkin);

        // Falls back to the default skin, and saves it as the used skin, when config is null or
        // when the skin is not owned and checkNotOwn is true. Ownership is not checked when
        // SkinManager.Instance is null.
        if (config == null || (SkinManager.Instance != null && !SkinManager.Instance.CheckOwnSkin(config) && checkNotOwn != false))
        {
            GameData.SetSkinUse(SkinSetting.Instance.DefaultSkin.Key);
            config = SkinSetting.Instance.DefaultSkin;
        }

        m_ShowSkin = Instantiate(config.Prefab, Root_ShowSkin, false);
        m_ShowSkin.transform.localPosition = Vector3.zero;
    }

    private const int MaxContinueCount = 1;
    private int m_ContinueNum;
    private float m_ContinueTime;
    private bool b_ShowBanner = true;
    private bool b_IsGameOverCountDown;

    public Action<float, bool> OnScoreUpdate;
    public Action OnGameOver;
    public Action<PlayerData> OnKillInfo;

    public void ShowBanner()
    {
        b_ShowBanner = true;
        // Calls OnBannerShow every second, starting after one second, in place of any earlier
        // repeat; HideBanner only clears the flag that gates it.
        CancelInvoke("OnBannerShow");
        InvokeRepeating("OnBannerShow", 1, 1);
    }

    public void HideBanner()
    {
        b_ShowBanner = false;
        WJUtils.HideAds();
    }

    protected void OnBannerShow()
    {
        // Banner calls are dropped while HideBanner has cleared the flag.
        if (!b_ShowBanner)
            return;

        base.OnBannerShow();
    }
}
