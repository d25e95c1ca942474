/*
 * Draws a level badge and progress fill that follow Player.Instance each frame, scaled with the
 * player's size, and scales a wind zone's radius by the same factor. Awake must run first, since
 * it records the singleton and the starting wind radius that Update multiplies.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家等级和进度
/// </summary>
public class FishLvProgress : MonoBehaviour
{
    [SerializeField]
    private Transform Root;
    [SerializeField]
    private Image m_Image;
    [SerializeField]
    private Text Label_Lv;
    [SerializeField]
    private float m_Offset;
    [SerializeField]
    private WindZone m_WindZone;
    private float defaultRadius;

    public static FishLvProgress Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        defaultRadius = m_WindZone.radius;
        transform.forward = -Vector3.forward;
    }
    private void Update()
    {
        if (Player.Instance == null)
        {
            Root.gameObject.SetActive(false);
            return;
        }

        // The downward offset is also multiplied by the scale, so the badge keeps the same spacing
        // below the player as it grows.
        Root.position = Player.Instance.WorldPosition + Vector3.down * m_Offset * Player.Instance.m_Data.Scale;
        Root.localScale = Vector3.one * Player.Instance.m_Data.Scale;

        // Maps progress 0..1 onto fill 0.387..0.615; progress 0.5 gives 0.387 + 0.5 × 0.228 =
        // 0.501.
        m_Image.fillAmount = Player.Instance.m_Data.LvProgress * (0.615f - 0.387f) + 0.387f;
        Label_Lv.text = string.Empty + (Player.Instance.m_Data.FishLv + 1);
        // This replaces the hide at the top once a player exists; the badge is hidden once FishLv
        // reaches the last index of EatLv.
        Root.gameObject.SetActive(Player.Instance.m_Data.FishLv < ExpConfig.Instance.EatLv.Length - 1);

        m_WindZone.radius = defaultRadius * Player.Instance.m_Data.Scale;
    }

    public void ShowStarEffect(Vector3 position)
    {
    }

}
