using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls a RawImage's texture by shifting its UV rectangle.
/// </summary>
public class ScrollRawUV : MonoBehaviour
{
    public Vector2 Speed;

    private RawImage m_Raw;
    private Rect m_Rect;

    // Use this for initialization
    void Start()
    {
        m_Raw = gameObject.GetComponent<RawImage>();
    }

    // Update is called once per frame
    void Update()
    {
        m_Rect = m_Raw.uvRect;
        // Speed is UV units per second, so a speed of 1 scrolls one full texture width each
        // second.
        m_Rect.x = m_Rect.x + Speed.x * Time.deltaTime;
        m_Rect.y = m_Rect.y + Speed.y * Time.deltaTime;
        m_Raw.uvRect = m_Rect;
    }
}
