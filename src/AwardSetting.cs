/*
 * Holds the award tables for turntable, chest and tournament rewards as a config asset that a lazy
 * static accessor loads once. The accessor picks between two Resources assets by platform: any
 * platform other than International loads the "_CHS" variant. The private lookup searches only the
 * turntable skin list.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Award Setting")]
public class AwardSetting : ScriptableObject
{
    private static AwardSetting _Instance;

    [Header("Turntable")]
    public AwardConfig[] Turntable_Coin;
    public AwardConfig[] Turntable_Skin;
    [Header("Chest")]
    public AwardConfig[] Chest_Coin;
    public AwardConfig[] Chest_Skin;
    [Header("Tournament")]
    public AwardConfig[] Tournament;
    public AwardConfig[] Tournament_2;

    public static AwardSetting Instance {
        get {
            // The loaded asset is cached, so the platform check runs only while _Instance is null;
            // a failed load leaves it null, and the next access tries again.
            if (_Instance == null)
            {
                if (GameSetting.AppPlatform != PlatformVersion.International)
                {
                    _Instance = Resources.Load<AwardSetting>("Award Setting_CHS");
                }
                else
                {
                    _Instance = Resources.Load<AwardSetting>("Award Setting");
                }
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Linear search by skin key that returns the first matching turntable entry, or null when none
    /// has that key; Chest_Skin entries are not searched.
    /// </summary>
    private AwardConfig FindAwardSkin(string key)
    {
        foreach (var item in Turntable_Skin)
        {
            if (item.Skin.Key == key)
            {
                return item;
            }
        }
        return null;
    }
}
