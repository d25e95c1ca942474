/*
 * Central tuning asset loaded once from Resources: debug toggles, a platform choice, movement and
 * drag parameters, and a test language. Movement values are static properties that read through
 * Instance, so reading any of them first loads the asset. AppPlatform is separate from the
 * serialized platform field. On every call it asks Common whether the build is an audit or
 * domestic-ad package and falls back to International. The other configs use it to pick their
 * "_CHS" asset variants.
 */
using TORVILOR;
using UnityEngine;

[CreateAssetMenu(menuName = "Game Config/Game Setting")]
public class GameSetting : ScriptableObject
{
    private static GameSetting _Instance;

    [Header("Camera")]
    public Shader m_TranparentShader;   //如果需要穿透鱼的话，将鱼的材质球使用该shader，surface选择Transparent
    [SerializeField] private bool m_Test_ABTest;
    [SerializeField] private bool m_Test_GDPR;
    [SerializeField] private bool m_Test_FPS;
    [SerializeField] private bool m_Test_ShowAILv;
    [Space]
    [SerializeField] private PlatformVersion m_PlatformVersion;
    #region 控制
    [SerializeField, Header("Control")]
    private float m_MoveSpeedMin = 150;         //移动速度最小
    [SerializeField] private float m_MoveSpeedMax = 400;//移动速度最大
    [SerializeField] private float m_TurnSpeed = 1;   //角度转换速度
    [SerializeField] private float m_StopSpeed = 0.2f;  //偏移中心点到停止的速度的 
    [SerializeField] private float m_DragRadius = 50;  //拖拽灵敏度
    [SerializeField] private float m_OceanWaterAccelerateUp = 1;   //加速度
    [SerializeField] private float m_OceanWaterAccelerateDown = 0.5f;   //减速度
    [SerializeField] private float m_AttractForce = 50;
    #endregion

    [Header("Test Setting"), SerializeField] private SystemLanguage m_TestLanguage = SystemLanguage.English;

    //获取实例
    public static GameSetting Instance
    {
        get
        {
            // The loaded asset is cached in the static field, so later reads skip Resources.Load.
            if (_Instance == null)
            {
                _Instance = Resources.Load<GameSetting>("Game Setting");
            }
            return _Instance;
        }
    }

    #region 参数
    /// <summary>
    /// 移动速度最小
    /// </summary>
    public static float MoveSpeedMin
    {
        get
        {
            // Static getters read through Instance; if the resource cannot be loaded, Instance is
            // null and these reads throw.
            return Instance.m_MoveSpeedMin;
        }

    }
    /// <summary>
    /// 移动速度最大
    /// </summary>
    public static float MoveSpeedMax
    {
        get
        {
            return Instance.m_MoveSpeedMax;
        }
    }
    /// <summary>
    /// 旋转速率倍数
    /// </summary>
    public static float TurnSpeed
    {
        get
        {
            return Instance.m_TurnSpeed;
        }

    }
    /// <summary>
    /// 拖尾速度
    /// </summary>
    public static float StopSpeed
    {
        get
        {
            return Instance.m_StopSpeed;
        }
    }
    /// <summary>
    /// 拖动阈值
    /// </summary>
    public static float DragRadius
    {
        get
        {
            return Instance.m_DragRadius;
        }
    }

    /// <summary>
    /// 加速度
    /// </summary>
    public static float OceanWaterAccelerateUp
    {
        get
        {
            return Instance.m_OceanWaterAccelerateUp;
        }
    }
    /// <summary>
    /// 减速度
    /// </summary>
    public static float OceanWaterAccelerateDown
    {
        get
        {
            return Instance.m_OceanWaterAccelerateDown;
        }
    }
    /// <summary>
    /// 吸附功能
    /// </summary>
    public static float AttractForce
    {
        get
        {
            return Instance.m_AttractForce;
        }
    }

    public bool Test_ShowAILv
    {
        get
        {
            return m_Test_ShowAILv;
        }
    }

    public bool ABTest_TestMode
    {
        get
        {
            return m_Test_ABTest;
        }
    }

    public bool TestGDPR
    {
        get
        {
            return m_Test_GDPR;
        }
    }

    public bool ShowFPS
    {
        get
        {
            return m_Test_FPS;
        }
    }

    public SystemLanguage TestLanguage
    {
        get
        {
            return m_TestLanguage;
        }
    }

    /// <summary>
    /// Returns the serialized field only; the shown configs base their platform choice on
    /// AppPlatform instead.
    /// </summary>
    public PlatformVersion Platform
    {
        get
        {
            return m_PlatformVersion;
        }
    }

    public static PlatformVersion AppPlatform
    {
        get
        {
            // The audit check comes first, so a package that is both an audit and a domestic-ad
            // package reports ChineseAudit. Nothing is cached, so both checks can run on every
            // access.
            if (Common.IsAuditPackage())
            {
                return PlatformVersion.ChineseAudit;
            }
            else if (Common.IsDomesticAdPackage())
            {
                return PlatformVersion.ChineseAndroid;
            }
            else
            {
                return PlatformVersion.International;
            }
        }
    }
    #endregion
}
