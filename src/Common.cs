using UnityEngine;

/// <summary>
/// 通用方法: sound, banner ads and the platform of this package.
/// </summary>
public static class Common
{
    public enum AdsPosition
    {
        Top,
        Bottom
    }

    public static void PlaySoundEffect(string name)
    {
        WJSound2D.PlayEffect(name);
    }

    public static void PlayBackground(string name)
    {
        WJSound2D.PlayBackground(name);
    }

    public static void ShowAds(AdsPosition pos)
    {
        AdsMananger.Instance.playBannerAds(AdsMananger.BANNER_TYPE_INDEX.BANNER_INDEX0);
    }

    /// <summary>
    /// The platform comes from the Game Setting asset.
    /// </summary>
    public static bool IsAuditPackage()
    {
        return GameSetting.Instance.Platform == PlatformVersion.ChineseAudit;
    }

    public static bool IsDomesticAdPackage()
    {
        return GameSetting.Instance.Platform == PlatformVersion.ChineseAndroid;
    }

    /// <summary>
    /// The store's price text for a product; empty while the store has not answered.
    /// </summary>
    public static string GetProductPriceByIapId(string iapId)
    {
        return string.Empty;
    }
}
