using UnityEngine;

/// <summary>
/// 每一套皮肤的配置
/// </summary>
[CreateAssetMenu(menuName = "Game Config/Skin Config")]
public class SkinConfig : ScriptableObject
{
    public string Key;
    public int Index; //排序
    public ESkinShopType ShopType;     //解锁类型，商店对应分类方式
    public EFestival FestivalType;   //节日
    public ESkinUnlockType UnlockType;     //解锁方式
    /// <summary>
    /// UnlockValue is read according to UnlockType. Price applies only when the unlock is paid in
    /// coins.
    /// </summary>
    public int UnlockValue;     //解锁方式对应的数值
    public int Price;           //解锁方式为金币时的购买价格
    public Sprite Icon;        //图片
    public GameObject Prefab;   //prefab

    public Color SkinColor = Color.white;   //皮肤颜色
}
