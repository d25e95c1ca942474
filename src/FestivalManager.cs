using System.Collections.Generic;
using UnityEngine;

public class FestivalManager : MonoBehaviour
{
    public static FestivalManager Instance { get; private set; }

    private bool b_isInit;
    private long m_ServerTime;
    public EFestival CurrentFestival { get; private set; }
    private Dictionary<EFestival, FestivalData> Dic_Fes = new Dictionary<EFestival, FestivalData>();

    /// <summary>
    /// 判断活动是否开启
    /// </summary>
    public bool CheckFestivalOpen(EFestival type)
    {
        if (!b_isInit) return false;
        if (Dic_Fes.ContainsKey(type))
        {
            // Open from StartTime inclusive to OverTime exclusive, measured against the stored
            // server time. Returns false before init and for types with no data.
            return m_ServerTime >= Dic_Fes[type].StartTime && m_ServerTime < Dic_Fes[type].OverTime;
        }
        return false;
    }
}
