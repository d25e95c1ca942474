/*
 * Keeps the camera over a followed Player: x and y track the player, and z is a distance picked
 * from m_ZPosition by the player's FishLv. Every LateUpdate also moves an optional bubble
 * transform and makes larger fish between the camera and the player transparent. Before each
 * render, fog distances follow the camera's z and fog colour follows its height. Nothing tracks
 * the player until InitFollowPlayer is called, and ExecuteInEditMode makes the fog update in the
 * editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraManager : MonoBehaviour
{
    private static CameraManager _Instance;
    public static CameraManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Lazily found by searching up from the main camera, so this needs a main camera
                // with a CameraManager on it or on a parent.
                _Instance = Camera.main.GetComponentInParent<CameraManager>();
            }
            return _Instance;
        }
    }
    public int CurrentAngle { get; private set; }
    [SerializeField]
    private float[] m_ZPosition;        //摄像头的高度最小值(根据渔民的高度区分)
    [SerializeField]
    private float m_YPositionMin;   //Y坐标最小值
    [SerializeField]
    private float m_YPositionMax;   //Y坐标最大值
    [Range(0, 1), SerializeField]
    private float m_LerpFactor = 0.5f;
    private float m_orbitRadius;         //环绕半径
    private Player m_FollowPlayer;
    [SerializeField]
    private Transform m_Bubble;
    [SerializeField]
    private float m_BubbleMaxZ;
    private Vector3 m_CurrentDir;
    private bool b_IsInit;

    [Header("Fog Setting")]
    [SerializeField]
    private float m_FogStart;
    [SerializeField]
    private float m_FogEnd;
    [SerializeField]
    private Gradient m_FogColor;

    private void LateUpdate()
    {
        // Runs even with no player; the bubble copies the camera's x, takes the camera's y capped
        // at m_BubbleMaxZ, and keeps its own z.
        if (m_Bubble != null)
            m_Bubble.transform.position = new Vector3(transform.position.x, transform.position.y > m_BubbleMaxZ ? m_BubbleMaxZ : transform.position.y, m_Bubble.transform.position.z);
        if (m_FollowPlayer == null)
            return;
        UpdatePosition(m_FollowPlayer);
        CheckBuildingTranparent(m_FollowPlayer);
    }

    private float GetOrbitPosition()
    {
        if (m_FollowPlayer == null)
            return m_ZPosition[0];
        // Clamps the level to the last entry: with three entries, FishLv 5 uses m_ZPosition[2].
        return m_FollowPlayer.m_Data.FishLv >= m_ZPosition.Length ? m_ZPosition[m_ZPosition.Length - 1] : m_ZPosition[m_FollowPlayer.m_Data.FishLv];
    }

    public void InitFollowPlayer(Player _player)
    {
        m_FollowPlayer = _player;
        m_orbitRadius = GetOrbitPosition();
        // The fixed 180° yaw points the camera back along the axis its z offset comes from.
        transform.rotation = Quaternion.Euler(0, 180, 0);
    }

    public void UpdatePosition(Player _player, bool _lerp = true)
    {
        var newHeight = GetOrbitPosition();
        if (_lerp)
        {
            // With lerp the distance only ever grows toward the target, so a lower level never
            // pulls the camera back; with lerp off it snaps either way. Example: radius 10, target
            // 20, deltaTime 0.02 and factor 0.5 give 10 + 10 × 0.01 = 10.1.
            if (newHeight > m_orbitRadius)
                m_orbitRadius = Mathf.Lerp(m_orbitRadius, newHeight, Time.deltaTime * m_LerpFactor);
        }
        else
            m_orbitRadius = newHeight;

        transform.position = new Vector3(_player.WorldPosition.x, _player.WorldPosition.y, m_orbitRadius);
    }


    private void CheckBuildingTranparent(Player _player)
    {
        float distance = Vector3.Distance(transform.position, _player.transform.position);
        // The ray is cut at the player's distance, so only colliders between the camera and the
        // player, on the layers in mask 768, are returned.
        RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward, distance, 768);
        foreach (var hit in hits)
        {
            FishBase fish = hit.collider.GetComponentInParent<FishBase>();
            // Fish whose EatSize is below the player's Size are skipped; the rest get an
            // AutoTransparent on their first child renderer, added on first hit.
            if (fish == null || fish == _player || fish.EatSize < _player.m_Data.Size)
                continue;
            var render = fish.GetComponentInChildren<Renderer>();
            if (render == null)
                continue;
            AutoTransparent transparent = render.GetComponent<AutoTransparent>();
            if (transparent == null)
                transparent = render.gameObject.AddComponent<AutoTransparent>();
            transparent.BeTransparent();
        }
    }

    private void OnPreRender()
    {
        // Fog distances are shifted by how far the camera sits from the first z entry: z −15 with
        // a first entry of −10 gives −5, so a fog start of 20 becomes 15.
        var cameraZ = transform.position.z - (m_ZPosition.Length > 0 ? m_ZPosition[0] : 0);
        RenderSettings.fogStartDistance = m_FogStart + cameraZ;
        RenderSettings.fogEndDistance = m_FogEnd + cameraZ;
        // Height is normalised into the gradient's range: with min 0 and max 100, y 25 samples the
        // gradient at 0.25.
        RenderSettings.fogColor = m_FogColor.Evaluate((transform.position.y - m_YPositionMin) / (m_YPositionMax - m_YPositionMin));
    }
}
