/*
 * Loaded once from Resources, it holds the eat and size tiers, the game-over rewards for each mode
 * and the experience data for each level.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Exp Config")]
public class ExpConfig : ScriptableObject
{
    private static ExpConfig _Instance;

    [Header("Eat&Size Config")]
    public EatConfig[] EatLv;//吃鱼的
    public SizeConfig[] SizeLv;
    [Header("Game Over Get")]
    public RewardData[] Ranking;
    public RewardData[] Survive;
    public LvData[] LvDatas;

    public static ExpConfig Instance {
        get {
            if (_Instance == null)
            {
                _Instance = Resources.Load<ExpConfig>("Exp Config");
            }
            return _Instance;
        }
    }
    /// <summary>
    /// A level past the end clamps to the last entry; for example, with 5 entries lv 7 returns
    /// LvDatas[4]. Expects lv &gt;= 0 and a non-empty array.
    /// </summary>
    public LvData GetLvData(int lv)
    {
        if (lv < LvDatas.Length)
            return LvDatas[lv];
        else
            return LvDatas[LvDatas.Length - 1];
    }
    [System.Serializable]
    public class LvData
    {
        public int LvMaxExp;
        public Sprite Icon;
    }
    [System.Serializable]
    public class RewardData
    {
        public int Exp = 1;
        public int Coin = 1;
    }
}
