using UnityEngine;

/// <summary>
/// One award: its coins and icon, the skin it gives, and Weight, which for a tournament crown is
/// the round that earns it.
/// </summary>
[System.Serializable]
public class AwardConfig
{
    public int Value;       //金币
    public Sprite Icon;     //图标
    public int Weight;      //权重(锦标赛为需要的轮数)
    public SkinConfig Skin; //皮肤
}
