/*
 * Maps each country to its icon sprite from a config asset loaded from Resources. The serialized
 * array becomes a dictionary on the first icon request, and that dictionary is reused afterwards.
 * An editor context action can rebuild the array with one blank entry per enum value.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 国家配置表现，国家与图标
/// </summary>
[CreateAssetMenu(menuName = "Game Config/Country Setting")]
public class CountrySetting : ScriptableObject
{
    private static CountrySetting _Instance;

    [SerializeField] private CountryConfig[] CountryConfigs; //国家配置

    private Dictionary<ECountry, CountryConfig> Dic_Data;//配置字典

    //获取实例
    public static CountrySetting Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load<CountrySetting>("Country Setting");
            }
            return _Instance;
        }
    }

    /// <summary>
    /// 获取国家的图标
    /// </summary>
    public Sprite GetCountryIcon(ECountry country)
    {
        // The dictionary is built only once, so later edits to CountryConfigs are not picked up;
        // when two entries share a country, the last one wins.
        if (Dic_Data == null)
        {
            Dic_Data = new Dictionary<ECountry, CountryConfig>();

            for (int i = 0; i < CountryConfigs.Length; i++)
            {
                Dic_Data[CountryConfigs[i].Country] = CountryConfigs[i];
            }
        }

        if (Dic_Data.ContainsKey(country))
        {
            return Dic_Data[country].Icon;
        }
        else
        {
            return null;
        }
    }

    [ContextMenu("Init New")]
    private void InitNewData()
    {
        // Index i is cast to ECountry, so this assumes the enum values run 0 to n-1; any icons
        // already assigned are discarded.
        CountryConfigs = new CountryConfig[System.Enum.GetValues(typeof(ECountry)).Length];

        for (int i = 0; i < CountryConfigs.Length; i++)
        {
            CountryConfigs[i] = new CountryConfig()
            {
                Country = (ECountry)i,
            };
        }
    }

    /// <summary>
    /// 国家配置
    /// </summary>
    [System.Serializable]
    internal class CountryConfig
    {
        public ECountry Country;   //国家
        public Sprite Icon;        //国家icon
    }
}
