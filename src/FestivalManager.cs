/*
 * In Awake, builds a Unix-second open window for each FestivalSetting entry, using the current
 * year and the entry's month, day and duration. CheckFestivalOpen then tests a festival against
 * the timestamp taken in Awake. That time is read only once, so answers stay fixed for the
 * component's lifetime.
 */
using System.Collections.Generic;
using UnityEngine;

public class FestivalManager : MonoBehaviour
{
    public static FestivalManager Instance { get; private set; }

    private bool b_isInit;
    private long m_ServerTime;
    public EFestival CurrentFestival { get; private set; }
    private Dictionary<EFestival, FestivalData> Dic_Fes = new Dictionary<EFestival, FestivalData>();

    private void Awake()
    {
        Instance = this;
        m_ServerTime = TUtility.TimestampNow;
        int year = MagicTavernHelper.ConvertFromUnixTimestamp(m_ServerTime).Year;
        foreach (var item in FestivalSetting.Instance.m_Festival)
        {
            // The asset keeps only the date, so this year's open window is worked out here.
            item.StartTime = MagicTavernHelper.ConvertToUnixTimestamp(new System.DateTime(year, item.Month, item.Day));
            // 86400 seconds per day: a DurationDays of 3 adds 259200.
            item.OverTime = item.StartTime + item.DurationDays * 86400L;
            // A repeated FesType overwrites the earlier entry, so the last one in the setting
            // wins.
            Dic_Fes[item.FesType] = item;
        }
        b_isInit = true;
    }

    /// <summary>
    /// 判断活动是否开启
    /// </summary>
    public bool CheckFestivalOpen(EFestival type)
    {
        if (!b_isInit) return false;
        if (Dic_Fes.ContainsKey(type))
        {
            // The window is half-open, so the exact OverTime second already counts as closed.
            return m_ServerTime >= Dic_Fes[type].StartTime && m_ServerTime < Dic_Fes[type].OverTime;
        }
        return false;
    }
}
