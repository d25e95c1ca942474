using UnityEngine;

/// <summary>
/// Makes its renderer see-through with the Game Setting's transparent shader while BeTransparent
/// keeps being called, and turns it back once a frame passes without a call.
/// </summary>
public class AutoTransparent : MonoBehaviour
{
    [SerializeField] private float m_Alpha = 0.3f;

    private Renderer m_Renderer;
    private Shader m_OldShader;
    private float m_OldAlpha;
    private int m_LastFrame;

    public bool IsTransparent { get; private set; }

    public void BeTransparent()
    {
        m_LastFrame = Time.frameCount;
        if (IsTransparent)
            return;
        if (m_Renderer == null)
            m_Renderer = GetComponent<Renderer>();

        IsTransparent = true;
        m_OldShader = m_Renderer.material.shader;
        m_OldAlpha = m_Renderer.material.color.a;
        m_Renderer.material.shader = GameSetting.Instance.m_TranparentShader;
        SetAlpha(m_Alpha);
    }

    private void LateUpdate()
    {
        if (IsTransparent && Time.frameCount - m_LastFrame > 1)
        {
            IsTransparent = false;
            m_Renderer.material.shader = m_OldShader;
            SetAlpha(m_OldAlpha);
        }
    }

    private void SetAlpha(float alpha)
    {
        Color c = m_Renderer.material.color;
        c.a = alpha;
        m_Renderer.material.color = c;
    }
}
