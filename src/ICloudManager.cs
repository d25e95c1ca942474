using UnityEngine;

/// <summary>
/// icloud同步。
/// </summary>
public class ICloudManager
{
    /// <summary>
    /// 是否开启了同步。
    /// </summary>
    public static bool IsOpen()
    {
        // Always false, so callers always take the local-only path.
        return false;
    }

    /// <summary>
    /// 同步数据。
    /// </summary>
    public static void Synchronize()
    {
    }

    /// <summary>
    /// 同步数据回调
    /// </summary>
    public static void SynchronizeData()
    {
    }

    /// <summary>
    /// key 应该都是string 这地方为了方便处理用int
    /// </summary>
    /// <param name="key"> key </param>
    /// <param name="value">value</param>
    /// <param name="Synchronize">是否立马同步send到cloud</param>
    public static void SendCloud(string key, int value, bool Synchronize = false)
    {
    }

    /// <summary>
    /// 获取本地存储的整数
    /// </summary>
    /// <param name="key"> key </param>
    /// <param name="Synchronize">是否立马从cloud 同步</param>
    /// <returns></returns>
    public static int GetCloudInt(string key, bool Synchronize = false)
    {
        // Reads local PlayerPrefs only; the Synchronize flag is ignored, and a missing key yields
        // 0.
        return PlayerPrefs.GetInt(key);
    }

    public static void Init()
    {
    }
}
