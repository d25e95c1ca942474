/*
 * Picks an AI group config by level, clamped to the array bounds: with 30 entries, lv -1 gives
 * index 0 and lv 40 gives 29.
 */
using UnityEngine;

/// <summary>
/// AI难度组，包含30级
/// </summary>
[CreateAssetMenu(menuName = "Game Config/Lv AI Config")]
public class LvAIConfig : ScriptableObject
{
    [SerializeField] AIGroupConfig[] Goups = new AIGroupConfig[30];
    /// <summary>
    /// 通过等级获取Ai环境配置
    /// </summary>
    public AIGroupConfig GetConfigGroup(int lv)
    {
        lv = Mathf.Clamp(lv, 0, Goups.Length - 1);
        return Goups[lv];
    }   
}
