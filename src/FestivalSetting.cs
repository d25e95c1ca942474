/*
 * Lazily loads the festival list from Resources; each entry gives a festival type, a start month
 * and day, and a length in days.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Festival Setting")]
public class FestivalSetting : ScriptableObject
{
    private static FestivalSetting _Instance;

    public FestivalData[] m_Festival;

    public static FestivalSetting Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load<FestivalSetting>("Festival Setting");
            }
            return _Instance;
        }
    }
}
/// <summary>
/// 节日配置文件
/// </summary>
[System.Serializable]
public class FestivalData
{
    public EFestival FesType;
    public int Month;
    public int Day;
    public int DurationDays;
    /// <summary>
    /// StartTime and OverTime are not serialized, so they are not stored in the asset and hold
    /// their default of 0 until set at runtime.
    /// </summary>
    [System.NonSerialized]
    public long StartTime;
    [System.NonSerialized]
    public long OverTime;
}
