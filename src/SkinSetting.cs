/*
 * Holds every skin config plus the type colors, loaded from a Resources asset chosen by platform.
 * Both random pickers share one working list. GetRandomSkin draws from it without repeats and
 * refills it when it runs empty. GetRamdonNoOwnSkin rebuilds the same list with its own filter, so
 * calling it also resets GetRandomSkin's draw pool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 皮肤统一配置表
/// </summary>

[CreateAssetMenu(menuName = "Game Config/Skin Setting")]
public class SkinSetting : ScriptableObject
{
    private static SkinSetting _Instance;

    public SkinConfig DefaultSkin;      //默认皮肤
    public Color[] TypeColor;           //种类颜色设配
    [SerializeField] private SkinTypeColor[] m_SkinTypeColor;         //种类颜色
    [Space]
    public SkinConfig[] Skins;          //皮肤配置

    private List<SkinConfig> List_Skins;//当前可以使用的皮肤

    public static SkinSetting Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load<SkinSetting>(GameSetting.AppPlatform == PlatformVersion.International ? "Skin Setting" : "Skin Setting_CHS");
            }
            return _Instance;
        }
    }

    public void ResetSkin()
    {
        List_Skins = new List<SkinConfig>(Skins);
        // The skin in use, found by key, is left out so that a random draw never returns the
        // player's current skin.
        List_Skins.Remove(GetSkinData(GameData.GetSkinUse()));
    }

    public SkinConfig GetRandomSkin()
    {
        // Expects List_Skins to have been built already by ResetSkin or GetRamdonNoOwnSkin; an
        // empty list is refilled here.
        if (List_Skins.Count <= 0)
        {
            ResetSkin();
        }

        SkinConfig tmp = List_Skins[Random.Range(0, List_Skins.Count)];
        List_Skins.Remove(tmp);
        return tmp;
    }

    public SkinConfig GetSkinData(string key)
    {
        foreach (var item in Skins)
        {
            if (item.Key == key)
            {
                return item;
            }
        }
        return null;
    }

    public SkinConfig GetRamdonNoOwnSkin(List<SkinConfig> ignoreList = null)
    {
        List_Skins = new List<SkinConfig>(Skins);
        // i advances only when nothing is removed, so the element that shifts into slot i is
        // checked next.
        for (int i = 0; i < List_Skins.Count;)
        {
            /*解锁方式筛选*/
            if (List_Skins[i].ShopType == ESkinShopType.Free
                || List_Skins[i].ShopType == ESkinShopType.Award
                || List_Skins[i].ShopType == ESkinShopType.Festival
                || List_Skins[i].ShopType == ESkinShopType.Country
                || List_Skins[i].ShopType == ESkinShopType.VIP
                || List_Skins[i].ShopType == ESkinShopType.Video
                || SkinManager.Instance.CheckOwnSkin(List_Skins[i]))
            {
                List_Skins.RemoveAt(i);
                continue;
            }
            i++;
        }

        // Ignored skins are removed after filtering; a skin in ignoreList that was already
        // filtered out is simply not found.
        if (ignoreList != null && ignoreList.Count > 0)
        {
            ignoreList.ForEach(x =>
            {
                List_Skins.Remove(x);
            });
        }

        if (List_Skins.Count > 0)
        {
            return List_Skins[Random.Range(0, List_Skins.Count)];
        }
        else
        {
            return null;
        }
    }

    [System.Serializable]
    internal class SkinTypeColor
    {
        public int index;
        public Color color = Color.white;
    }
    
    /// <summary>
    /// Editor action that copies TypeColor into m_SkinTypeColor and tags each color with its array
    /// index.
    /// </summary>
    [ContextMenu("Get Color")]
    private void GetColor()
    {
        m_SkinTypeColor = new SkinTypeColor[TypeColor.Length];
        for (int i = 0; i < TypeColor.Length; i++)
        {
            m_SkinTypeColor[i] = new SkinTypeColor()
            {
                index = i,
                color = TypeColor[i],
            };
        }
    }

    [ContextMenu("Update Color")]
    private void UpdateColor()
    {
    }
}
