using UnityEngine;

/// <summary>
/// The AI personalities of one difficulty level, each with a draw weight.
/// </summary>
[CreateAssetMenu(menuName = "Game Config/AI Group Config")]
public class AIGroupConfig : ScriptableObject
{
    public int Lv;  //AI等级
    public AIWeight[] Configs;

    /// <summary>
    /// Draws one config with chance in proportion to its weight; weights 1 and 3 give the second
    /// three times in four.
    /// </summary>
    public AIConfig GetConfig()
    {
        int total = 0;
        foreach (var item in Configs)
        {
            total += item.Weight;
        }
        int roll = Random.Range(0, total);
        foreach (var item in Configs)
        {
            if (roll < item.Weight)
            {
                return item.Config;
            }
            roll -= item.Weight;
        }
        return Configs[Configs.Length - 1].Config;
    }

    [System.Serializable]
    public class AIWeight
    {
        public AIConfig Config;
        public int Weight = 1;
    }
}
