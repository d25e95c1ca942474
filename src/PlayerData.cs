/*
 * Holds a player's identity, skin, AI settings and growth. Level data comes from the
 * ExpConfig.Instance.EatLv table indexed by fishLv, while score keeps only the progress within the
 * current level.
 */
using UnityEngine;

public class PlayerData
{
    public PlayerType type;
    public string name;
    public int playerLv;
    
    private float score;
    private int fishLv;

    public SkinConfig skin;
    public AIConfig aiConfig;
    public float deadTime = -1;

	public float LvPercent
    {
        get
        {
            // Example: with 5 levels, level 2 gives 2 / 4 = 0.5.
            return fishLv * 1.0f / (ExpConfig.Instance.EatLv.Length - 1);
        }
    }   
    
    public int FishLv
    {
        get
        {
            return fishLv;
        }
    }

    public int Size
    {
        get
        {
            return ExpConfig.Instance.EatLv[fishLv].SizeData.Size;
        }
    }
    
    public int ScoreTotal
    {
        get
        {
            // The current level's cumulative TotalScore plus the leftover progress.
            return ExpConfig.Instance.EatLv[fishLv].TotalScore + (int)score;
        }
    }

    public float LvProgress
    {
        get
        {
            // A NeedScore of zero or less reads as a full bar.
            return ExpConfig.Instance.EatLv[fishLv].NeedScore <= 0 ? 1 : score * 1.0f / ExpConfig.Instance.EatLv[fishLv].NeedScore;
        }
    }

    public int EatScore
    {
        get
        {
            return ExpConfig.Instance.EatLv[fishLv].SizeData.Score;
        }
    }
    
    public float Scale
    {
        get
        {
            return ExpConfig.Instance.EatLv[fishLv].Scale;
        }
    }

    public bool AddScore(float add)
    {
        bool upLevel=false;
        score += add;
        // Example: needs of 10 and 20, adding 35 from zero: 35 → 25 at level 1, then 5 at level 2.
        // At the last level the score just accumulates.
        while (fishLv < ( ExpConfig.Instance.EatLv.Length - 1) && (int)score >= ExpConfig.Instance.EatLv[fishLv].NeedScore)
        {
            score -= ExpConfig.Instance.EatLv[fishLv].NeedScore;
            fishLv = Mathf.Clamp(fishLv + 1, 0, ExpConfig.Instance.EatLv.Length - 1);
            upLevel = true;
        }
        return upLevel;
    }

}
