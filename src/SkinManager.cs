/*
 * Tracks which skins the player owns and how far each unlock mission has progressed, and saves
 * both as JSON strings through GameData. SkinOwn keeps ownership in a dictionary keyed by skin key
 * and mirrors it into a list, because JsonUtility can serialize the list but not the dictionary.
 * AddMissionValue changes a counter, saves, and then runs CheckSkinNewUnlock, which grants each
 * newly met Mission skin through AddSkin; AddSkin makes that skin the used skin, refreshes the
 * GameManager preview when one exists and saves again. CheckLimitSkin drops time-limited and
 * game-count-limited entries that have run out and resets the used skin to the default if it was
 * one of them.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// Value depends on LimitType. For Time it is the expiry as a Unix timestamp, for GameNum it is the
/// total play count at which the skin expires, and for Own it is 0.
/// </summary>
[Serializable]
public class SkinData
{
    /// <summary>
    /// 时间限制or次数限制
    /// </summary>
    public ESkinLimitType LimitType;
    /// <summary>
    /// key
    /// </summary>
    public string Key;
    /// <summary>
    ///限制的Value
    /// </summary>
    public long Value;

    public SkinData(ESkinLimitType type, string key,long value)
    {
        LimitType = type;
        Key = key;
        Value = value;
    }
}

[Serializable]
public class SkinOwn : ISerializationCallbackReceiver
{
    [SerializeField]
    List<SkinData> ownSkins = new List<SkinData>();
    /// <summary>
    /// The working copy used at runtime; ownSkins holds the same entries only so that the data can
    /// be serialized.
    /// </summary>
    public Dictionary<string,SkinData> Dic_Skin = new Dictionary<string, SkinData>();

    public void OnBeforeSerialize()
    {
        // Rebuilds the list from the dictionary right before serialization, so Save writes the
        // current dictionary.
        ownSkins = new List<SkinData>(Dic_Skin.Values);
    }

    public void OnAfterDeserialize()
    {
        // Refills the dictionary after the JSON is read. If two entries share a key, the later one
        // wins.
        foreach (var item in ownSkins)
        {
            Dic_Skin[item.Key] = item;
        }
    }
}

public class SkinMissionData
{
    /// <summary>
    /// 广告次数
    /// </summary>
    public int AdsNum;
    /// <summary>
    /// 明日登陆
    /// </summary>
    public int LoginTomorrow;
    /// <summary>
    /// 登陆次数
    /// </summary>
    public int LoginDays;

    /// <summary>
    /// 单局最高分
    /// </summary>
    public int BestScore;
    /// <summary>
    /// 排名第一次数
    /// </summary>
    public int RankFirstTimes;
    /// <summary>
    /// 吃到的整体数量
    /// </summary>
    public int EatObjectNum;
    /// <summary>
    /// 击杀数量
    /// </summary>
    public int KillNum;
    /// <summary>
    /// 排名前5
    /// </summary>
    public int Rank5thTimes;
    /// <summary>
    /// 排名前3
    /// </summary>
    public int Rank3rdTimes;
    /// <summary>
    /// 吃人数量
    /// </summary>
    public int EatHumanNum;
    /// <summary>
    /// 汽车数量
    /// </summary>
    public int EatCarNum;
    /// <summary>
    /// 房屋数量
    /// </summary>
    public int EatBuildingNum;
    /// <summary>
    /// 万圣节南瓜
    /// </summary>
    public int Halloween_EatPumpkin;
    /// <summary>
    /// 万圣节眼球
    /// </summary>
    public int Halloween_EatEyeball;
    /// <summary>
    /// 万圣节怪物
    /// </summary>
    public int Halloween_EatFrankenstein;
    /// <summary>
    /// 蝙蝠
    /// </summary>
    public int Halloween_EatBat;
    /// <summary>
    /// 圣诞树
    /// </summary>
    public int Christmas_EatTree;
    /// <summary>
    /// 驯鹿
    /// </summary>
    public int Christmas_EatDeer;
    /// <summary>
    /// 圣诞老人
    /// </summary>
    public int Christmas_EatSanta;
    /// <summary>
    /// 雪人
    /// </summary>
    public int Christmas_EatSnowman;
} 

public class SkinManager : MonoBehaviour
{
    private SkinOwn m_SkinOwn;
    private SkinMissionData m_SkinMission;

    public string SkinNewUnlock = string.Empty;

    public static SkinManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        // Loading in Awake makes the data ready before other components call into Instance from
        // their Start.
        Load();
    }

    private void Start()
    {
       
    }

    /// <summary>
    /// 获取存储的数据
    /// </summary>
    public void Load()
    {
        // A missing or empty saved string yields fresh objects with every counter at zero and no
        // skins owned.
        string json = GameData.GetSkinMission();
        if(string.IsNullOrEmpty(json))
        {
            m_SkinMission = new SkinMissionData();
        }
        else
        {
            m_SkinMission = JsonUtility.FromJson<SkinMissionData>(json);
        }

        json = GameData.GetSkinOwn();
        if (string.IsNullOrEmpty(json))
        {
            m_SkinOwn = new SkinOwn();
        }
        else
        {
            m_SkinOwn = JsonUtility.FromJson<SkinOwn>(json);
        }
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    public void Save()
    {
        string json = JsonUtility.ToJson(m_SkinOwn);
        GameData.SetSkinOwn(json);

        json = JsonUtility.ToJson(m_SkinMission);
        GameData.SetSkinMission(json);
    }

    /// <summary>
    /// 判断活动是否结束，结束节日皮肤任务
    /// </summary>
    public void CheckFestivalMission()
    {
        // Clears only the Halloween counters when that festival is closed. Nothing is saved here;
        // the reset is written by the next Save.
        if(!FestivalManager.Instance.CheckFestivalOpen(EFestival.Halloween))
        {
            m_SkinMission.Halloween_EatBat = 0;
            m_SkinMission.Halloween_EatEyeball = 0;
            m_SkinMission.Halloween_EatFrankenstein = 0;
            m_SkinMission.Halloween_EatPumpkin = 0;
        }
    }

    /// <summary>
    /// 切换为默认皮肤
    /// </summary>
    public void SetToDefaultSkinUse()
    {
        // Does nothing when the default skin is already the used skin.
        if(GameData.GetSkinUse() != SkinSetting.Instance.DefaultSkin.Key)
        {
            GameData.SetSkinUse(SkinSetting.Instance.DefaultSkin.Key);

            if(GameManager.Instance != null)
            {
                GameManager.Instance.SetShowSkin(SkinSetting.Instance.DefaultSkin);
            }
        }
    }

    /// <summary>
    /// 是否拥有某个皮肤
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public bool CheckOwnSkin(SkinConfig data)
    {
        // Free skins count as owned for everyone and VIP skins count as owned while
        // VIPManager.IsVIP is true. Any other skin needs a stored entry, whether Own, Time or
        // GameNum; limited entries stay until CheckLimitSkin removes them.
        return data.ShopType == ESkinShopType.Free ||  //免费自带
            (data.ShopType == ESkinShopType.VIP && VIPManager.IsVIP) ||   //所有VIP
            m_SkinOwn.Dic_Skin.ContainsKey(data.Key); //拥有(视频、节日)
    }

    /// <summary>
    /// 获得的免费皮肤数量
    /// </summary>
    /// <returns></returns>
    public int GetSkinFreeNum()
    {
        int num = 0;
        foreach (var item in m_SkinOwn.Dic_Skin)
        {
            // Counts permanent (Own) entries only; time-limited and game-count-limited entries are
            // excluded.
            if(item.Value.LimitType == ESkinLimitType.Own)
            {
                num += 1;
            }
        }

        return num;
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public SkinData GetSkinData(string key)
    {
        return m_SkinOwn.Dic_Skin.ContainsKey(key) ? m_SkinOwn.Dic_Skin[key] : null;
    }
 
    /// <summary>
    /// 增加皮肤，时间，次数，可用
    /// </summary>
    /// <param name="key"></param>
    /// <param name="addValue"></param>
    public void AddSkin(ESkinLimitType type, string key, int addValue, ESkinUnlockTypeMT unlock)
    {
        // Only one game-count-limited skin is kept at a time, so every existing GameNum entry is
        // removed first. The expiry is stored as an absolute play count. For example, with 10
        // total plays and addValue 3, Value becomes 13 and CheckLimitSkin removes the skin once
        // plays reach 13.
        if (type == ESkinLimitType.GameNum)
        {
            var keyList = new List<string>(m_SkinOwn.Dic_Skin.Keys);
            foreach (var item in keyList)
            {
                if (m_SkinOwn.Dic_Skin[item].LimitType == ESkinLimitType.GameNum)
                {
                    m_SkinOwn.Dic_Skin.Remove(item);
                }
            }
            m_SkinOwn.Dic_Skin.Add(key, new SkinData(type, key, GameData.GetTotalPlayTimes() + addValue));
        }
        else
        {
            // Free and VIP skins count as owned without an entry; only a stored entry is updated.
            if (m_SkinOwn.Dic_Skin.ContainsKey(key))
            {
                var data = m_SkinOwn.Dic_Skin[key];
                switch (type)
                {
                    case ESkinLimitType.Time:
                        // Time added to an entry that is not a Time entry is ignored, so a
                        // permanent skin is never turned into a time-limited one.
                        if (data.LimitType == ESkinLimitType.Time)
                        {
                            data.Value += addValue;
                        }
                        break;
                    case ESkinLimitType.Own:
                        // Upgrading to Own makes the entry permanent, whatever limit it had
                        // before.
                        data.LimitType = ESkinLimitType.Own;
                        data.Value = 0;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (type)
                {
                    case ESkinLimitType.Time:
                        // A new timed entry expires addValue seconds from now, stored as a Unix
                        // timestamp.
                        m_SkinOwn.Dic_Skin.Add(key,new SkinData(type, key, MagicTavernHelper.ConvertToUnixTimestamp(DateTime.Now.AddSeconds(addValue))));
                        break;
                    case ESkinLimitType.Own:
                        m_SkinOwn.Dic_Skin.Add(key, new SkinData(type, key, 0));
                        break;
                    default:
                        break;
                }
            }
        }

        //默认直接使用该皮肤
        GameData.SetSkinUse(key);
        if(GameManager.Instance != null)
        {
            GameManager.Instance.SetShowSkin(SkinSetting.Instance.GetSkinData(key));
        }

        Save();
    }

    /// <summary>
    /// 检测是否需要清理时间相关的task任务
    /// </summary>
    public void CheckLimitSkin()
    {
        // The keys are copied first so that entries can be removed while looping.
        var keyList = new List<string>(m_SkinOwn.Dic_Skin.Keys);

        foreach (var item in keyList)
        {
            switch (m_SkinOwn.Dic_Skin[item].LimitType)
            {
                case ESkinLimitType.Time:
                    var now = MagicTavernHelper.ConvertToUnixTimestamp(DateTime.Now);
                    //取消节日皮肤的试用权限
                    if (m_SkinOwn.Dic_Skin[item].Value - now <= 0)
                    {
                        if (GameData.GetSkinUse() == m_SkinOwn.Dic_Skin[item].Key)
                        {
                            // An expiring skin that is in use is replaced by the default before
                            // its entry is removed.
                            SetToDefaultSkinUse();
                        }
                        m_SkinOwn.Dic_Skin.Remove(item);
                    }
                    break;
                case ESkinLimitType.GameNum:
                    // For example, Value 13 with 13 total plays gives 0, so the entry is removed.
                    if (m_SkinOwn.Dic_Skin[item].Value - GameData.GetTotalPlayTimes() <= 0)
                    {
                        if (GameData.GetSkinUse() == m_SkinOwn.Dic_Skin[item].Key)
                        {
                            SetToDefaultSkinUse();
                        }
                        m_SkinOwn.Dic_Skin.Remove(item);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 获得皮肤任务的相关进展数据
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetMissionValue(ESkinUnlockType type)
    {
        switch (type)
        {
            case ESkinUnlockType.Mission_Video_WatchNum:
                return m_SkinMission.AdsNum;
            case ESkinUnlockType.Mission_LoginTomorrow:
                return m_SkinMission.LoginTomorrow;
            case ESkinUnlockType.Mission_LoginDays:
                return m_SkinMission.LoginDays;
            case ESkinUnlockType.Mission_BestScore:
                return m_SkinMission.BestScore;
            case ESkinUnlockType.Mission_RankFirstTimes:
                return m_SkinMission.RankFirstTimes;
            case ESkinUnlockType.Mission_PlayGamesNum:
                return GameData.GetTotalPlayTimes();
            case ESkinUnlockType.Mission_EatObjectNum:
                return m_SkinMission.EatObjectNum;
            case ESkinUnlockType.Mission_KillNum:
                return m_SkinMission.KillNum;
            case ESkinUnlockType.Mission_PlayerLevel:
                // Reports the stored level plus one, so a stored level of 0 counts as level 1
                // against the target.
                return GameData.GetPlayerLv() + 1;
            case ESkinUnlockType.Mission_Rank5thTimes:
                return m_SkinMission.Rank5thTimes;
            case ESkinUnlockType.Mission_Rank3rdTimes:
                return m_SkinMission.Rank3rdTimes;
            case ESkinUnlockType.Mission_EatHumanNum:
                return m_SkinMission.EatHumanNum;
            case ESkinUnlockType.Mission_EatCarNum:
                return m_SkinMission.EatCarNum;
            case ESkinUnlockType.Mission_EatBuildingNum:
                return m_SkinMission.EatBuildingNum;
            case ESkinUnlockType.Mission_Halloween_EatPumpkin:
                return m_SkinMission.Halloween_EatPumpkin;
            case ESkinUnlockType.Mission_Halloween_EatEyeball:
                return m_SkinMission.Halloween_EatEyeball;
            case ESkinUnlockType.Mission_Halloween_EatFrankenstein:
                return m_SkinMission.Halloween_EatFrankenstein;
            case ESkinUnlockType.Mission_Halloween_EatBat:
                return m_SkinMission.Halloween_EatBat;
            case ESkinUnlockType.Mission_Christmas_EatDeer:
                return m_SkinMission.Christmas_EatDeer;
            case ESkinUnlockType.Mission_Christmas_EatSanta:
                return m_SkinMission.Christmas_EatSanta;
            case ESkinUnlockType.Mission_Christmas_EatSnowman:
                return m_SkinMission.Christmas_EatSnowman;
            case ESkinUnlockType.Mission_Christmas_EatTree:
                return m_SkinMission.Christmas_EatTree;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 增加任务进展数据
    /// </summary>
    /// <param name="type"></param>
    /// <param name="num"></param>
    public void AddMissionValue(ESkinUnlockType type, int num)
    {
        switch (type)
        {
            // The Video, PlayGamesNum and PlayerLevel branches change nothing here, but the save
            // and unlock check below still run.
            case ESkinUnlockType.Mission_Video_WatchNum:
                break;
            case ESkinUnlockType.Mission_LoginTomorrow:
                // Stored as a flag: it is set to 1 whatever num is.
                m_SkinMission.LoginTomorrow = 1;
                break;
            case ESkinUnlockType.Mission_LoginDays:
                m_SkinMission.LoginDays += 1;
                break;
            case ESkinUnlockType.Mission_BestScore:
                // Keeps the higher of the stored best and num.
                m_SkinMission.BestScore = num <= m_SkinMission.BestScore ? m_SkinMission.BestScore : num;
                break;
            case ESkinUnlockType.Mission_RankFirstTimes:
                // Rank counters go up by one per call, whatever num is.
                m_SkinMission.RankFirstTimes += 1;
                break;
            case ESkinUnlockType.Mission_PlayGamesNum:
                break;
            case ESkinUnlockType.Mission_EatObjectNum:
                m_SkinMission.EatObjectNum += num;
                break;
            case ESkinUnlockType.Mission_KillNum:
                m_SkinMission.KillNum += num;
                break;
            case ESkinUnlockType.Mission_PlayerLevel:
                break;
            case ESkinUnlockType.Mission_Rank5thTimes:
                m_SkinMission.Rank5thTimes += 1;
                break;
            case ESkinUnlockType.Mission_Rank3rdTimes:
                m_SkinMission.Rank3rdTimes += 1;
                break;
            case ESkinUnlockType.Mission_EatHumanNum:
                m_SkinMission.EatHumanNum += num;
                break;
            case ESkinUnlockType.Mission_EatCarNum:
                m_SkinMission.EatCarNum += num;
                break;
            case ESkinUnlockType.Mission_EatBuildingNum:
                m_SkinMission.EatBuildingNum += num;
                break;
            case ESkinUnlockType.Mission_Halloween_EatPumpkin:
                m_SkinMission.Halloween_EatPumpkin += num;
                break;
            case ESkinUnlockType.Mission_Halloween_EatEyeball:
                m_SkinMission.Halloween_EatEyeball += num;
                break;
            case ESkinUnlockType.Mission_Halloween_EatFrankenstein:
                m_SkinMission.Halloween_EatFrankenstein += num;
                break;
            case ESkinUnlockType.Mission_Halloween_EatBat:
                m_SkinMission.Halloween_EatBat += num;
                break;
            case ESkinUnlockType.Mission_Christmas_EatDeer:
                m_SkinMission.Christmas_EatDeer += num;
                break;
            case ESkinUnlockType.Mission_Christmas_EatSanta:
                m_SkinMission.Christmas_EatSanta += num;
                break;
            case ESkinUnlockType.Mission_Christmas_EatSnowman:
                m_SkinMission.Christmas_EatSnowman += num;
                break;
            case ESkinUnlockType.Mission_Christmas_EatTree:
                m_SkinMission.Christmas_EatTree += num;
                break;
            default:
                break;
        }

        // Every progress change is saved and re-checks unlocks immediately.
        Save();
        CheckSkinNewUnlock();
    }
    
    /// <summary>
    /// 判断是否达到
    /// </summary>
    /// <param name="type"></param>
    /// <param name="targetValue"></param>
    /// <returns></returns>
    public bool CheckFinishMission(ESkinUnlockType type, int targetValue)
    {
        // A mission counts as finished once its value reaches targetValue; equality is enough.
        return GetMissionValue(type) >= targetValue;
    }

    /// <summary>
    /// 检验解锁皮肤(视频、成就)：可在局内结算判定，可在单独的操作中(看完视频)直接解锁
    /// </summary>
    public void CheckSkinNewUnlock()
    {
        foreach (var item in SkinSetting.Instance.Skins)
        {
            // Considers only unlock types whose enum name contains "Mission" and skins with no
            // stored entry. Each qualifying skin is granted through AddSkin, so several can unlock
            // in one pass; SkinNewUnlock keeps the key of the last one granted, and the last one
            // granted also ends up as the used skin.
            if (item.UnlockType.ToString().Contains("Mission") &&
                !m_SkinOwn.Dic_Skin.ContainsKey(item.Key) &&
                CheckFinishMission(item.UnlockType, item.UnlockValue))
            {
                SkinNewUnlock = item.Key;
                AddSkin(ESkinLimitType.Own, item.Key, 0, item.ShopType == ESkinShopType.Video ? ESkinUnlockTypeMT.Video : ESkinUnlockTypeMT.Clear);
            }
        }
    }

    /// <summary>
    /// 是否获得了所有皮肤
    /// </summary>
    /// <returns></returns>
    public static bool CheckOwnFullSkin()
    {
        // Target is the number of skins that are neither VIP nor Free, compared against the count
        // of Own entries. For example, 10 skins with 2 Free and 1 VIP give a target of 7.
        var num = SkinSetting.Instance.Skins.Length;
        for (int idx = 0; idx < SkinSetting.Instance.Skins.Length; idx++)
        {
            if(SkinSetting.Instance.Skins[idx].ShopType == ESkinShopType.VIP || SkinSetting.Instance.Skins[idx].ShopType == ESkinShopType.Free)
            {
                num--;
            }
        }

        return Instance.GetSkinFreeNum() >= num;
    }
}
