/*
 * Singleton holding static VIP flags and a clock estimate: NowTime adds the real seconds elapsed
 * since m_InitTime to m_ServerTime, and reads 0 until both are positive.
 */
using UnityEngine;


public class VIPManager : MonoBehaviour
{

    public static VIPManager Instance { get; private set; }

    public static bool IsVIP { get; private set; }
    public static bool IsFirstBuy { get; private set; }

    private float m_InitTime = 0;
    private long m_ServerTime = 0;
    private long m_VIPTime = 0;
    private long NowTime
    {
        get
        {
            if (m_ServerTime <= 0 || m_InitTime <= 0)
                return 0;
            return m_ServerTime + (long)(Time.realtimeSinceStartup - m_InitTime);
        }
    }

    private bool b_CheckOpenAward = false;
}
