/*
 * Supplies unique player names from per-language name lists in a Resources asset chosen by
 * platform. ResetName must run before GetRandomName. It fills a pool with about 30% of the names
 * from the current language and the rest from all other languages. GetRandomName then removes and
 * returns one random entry per call. The map from language to names is built once from the
 * serialized list and reused.
 */
using TORVILOR;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 统一的名字配置
/// </summary>
[CreateAssetMenu(menuName = "Game Config/Name Config")]
public class NameConfig : ScriptableObject
{

    private static NameConfig _Instance;

    [HideInInspector, SerializeField]
    public CountryName[] m_CountryNames;//国家语言列表

    private List<string> List_Names; //当前可用名字
    private Dictionary<SystemLanguage, string[]> Dic_Names;

    //获取实例
    public static NameConfig Instance
    {
        get
        {
            if (_Instance == null)
            {
                if (GameSetting.AppPlatform != PlatformVersion.International)
                {
                    _Instance = Resources.Load<NameConfig>("Name Config_CHS");
                }
                else
                {
                    _Instance = Resources.Load<NameConfig>("Name Config");
                }
            }
            return _Instance;
        }
    }
    /// <summary>
    /// 获取当前设置语言模式的名字库；重置名字
    /// </summary>
    /// <param name="playerNum"></param>
    public void ResetName(int playerNum)
    {
        if (Dic_Names == null)
        {
            Dic_Names = new Dictionary<SystemLanguage, string[]>();
            foreach (var item in m_CountryNames)
            {
                Dic_Names[item.Language] = item.Name;
            }
        }

        SystemLanguage systemLanguage;
        // Non-International platforms always use Chinese Simplified; otherwise the configured
        // language is used when it has a name list, and English when it does not. Dic_Names must
        // contain the chosen key, or the lookup below throws.
        if(GameSetting.AppPlatform != PlatformVersion.International)
        {
            systemLanguage = SystemLanguage.ChineseSimplified;
        }
        else
        {
            systemLanguage = SystemLanguage.English;
            //组建名字库
            if (Dic_Names.ContainsKey(SettingReader.ScriptableObject.Language))
            {
                systemLanguage = SettingReader.ScriptableObject.Language;
            }
        }

        List_Names = new List<string>();
        List<string> tmp_Name = new List<string>(Dic_Names[systemLanguage]);
        //相同语言玩家
        int playNum = (int)(playerNum * 0.3f);
        {
            string tmp_Name2;
            // The source list loses one name each pass and the loop stops once it is empty, so
            // fewer names than requested can be produced.
            for (int i = 0; i < playNum && tmp_Name.Count > 0; i++)
            {
                tmp_Name2 = tmp_Name[UnityEngine.Random.Range(0, tmp_Name.Count)];
                tmp_Name.Remove(tmp_Name2);
                if (!List_Names.Contains(tmp_Name2))
                {
                    List_Names.Add(tmp_Name2);
                }
                else
                {
                    // A duplicate is retried by repeating the iteration; each pick leaves the pool,
                    // so the loop ends once the pool is used up.
                    i--;
                }
            }
        }
        //不同语言玩家
        playNum = playerNum - playNum;
        {
            string tmp_Name2;
            tmp_Name.Clear();
            foreach (var item in Dic_Names)
            {
                if (item.Key == systemLanguage)
                {
                    continue;
                }
                tmp_Name.AddRange(item.Value);
            }
            // When no other language has names, the current language's list is used again, and
            // names already taken are skipped by the Contains check.
            if (tmp_Name.Count <= 0)
            {
                tmp_Name.AddRange(Dic_Names[systemLanguage]);
            }
            for (int i = 0; i < playNum && tmp_Name.Count > 0; i++)
            {
                tmp_Name2 = tmp_Name[UnityEngine.Random.Range(0, tmp_Name.Count)];
                tmp_Name.Remove(tmp_Name2);
                if (!List_Names.Contains(tmp_Name2))
                {
                    List_Names.Add(tmp_Name2);
                }
                else
                {
                    i--;
                }
            }
        }

    }

    /// <summary>
    /// Removes the chosen name so it is never handed out twice; requires a non-empty pool filled by
    /// ResetName.
    /// </summary>
    public string GetRandomName()
    {
        string tmp = List_Names[UnityEngine.Random.Range(0, List_Names.Count)];
        List_Names.Remove(tmp);
        return tmp;
    }

    [System.Serializable]
    public class CountryName
    {
        public SystemLanguage Language;   //语言
        public string[] Name; //国家对应名字
    }
}
