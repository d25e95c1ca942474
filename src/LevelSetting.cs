/*
 * Keeps the level lists for the Ranking and Survive modes and answers lookups by index and by map,
 * plus a reverse lookup from a config to its index. Each lookup switches on the mode, and any mode
 * other than Survive takes the Ranking branch because default shares that case.
 */
using UnityEngine;

/// <summary>
/// 地图/模式 配置表
/// </summary>
[CreateAssetMenu(menuName = "Game Config/Level Setting")]
public class LevelSetting : ScriptableObject
{
    private static LevelSetting _Instance;

    [Space(10)]
    public LevelConfig[] Ranking;

    [Space(10)]
    public LevelConfig[] Survive;

    public static LevelSetting Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load<LevelSetting>("Level Setting");
            }
            return _Instance;
        }
    }

    public LevelConfig GetLevelConfigByIndex(EGameType type, int index)
    {
        switch (type)
        {
            default:
            case EGameType.Ranking:
                {
                 // An index past the end clamps to the last level; for example, with 3 Ranking
                 // levels index 5 returns Ranking[2]. Expects index >= 0 and a non-empty list.
                 return index < Ranking.Length ? Ranking[index] : Ranking[Ranking.Length - 1];
                }
            case EGameType.Survive:
                {
                    return index < Survive.Length ? Survive[index] : Survive[Survive.Length - 1];
                }       
        }

    }

    /// <summary>
    /// Returns the first level in that mode's list whose Map is the same asset, or null when none
    /// matches; the break leaves the switch so control reaches return null.
    /// </summary>
    public LevelConfig GetConfigByMap(EGameType type, MapConfig map)
    {
        switch (type)
        {
            default:
            case EGameType.Ranking:
                {
                    for (int i = 0; i < Ranking.Length; i++)
                    {
                        if (map == Ranking[i].Map)
                            return Ranking[i];
                    }
                    break;
                }
            case EGameType.Survive:
                {
                    for (int i = 0; i < Survive.Length; i++)
                    {
                        if (map == Survive[i].Map)
                            return Survive[i];
                    }
                    break;
                }
        }
        return null;
    }

    /// <summary>
    /// Searches the list chosen by the config's own GameType and returns its position, or 0 when it
    /// is absent, which looks the same as the first level.
    /// </summary>
    public int GetConfigIndex(LevelConfig config)
    {
        switch (config.GameType)
        {
            default:
            case EGameType.Ranking:
                {
                    for (int i = 0; i < Ranking.Length; i++)
                    {
                        if (config == Ranking[i])
                            return i;
                    }
                    break;
                }
            case EGameType.Survive:
                {
                    for (int i = 0; i < Survive.Length; i++)
                    {
                        if (config == Survive[i])
                            return i;
                    }
                    break;
                }
        }
        return 0;
    }
}
