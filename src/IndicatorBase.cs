/*
 * Provides screen-space helpers for off-screen indicators: a visibility test, a projection that
 * handles points behind the camera, and clamping to a screen border. UpdateArrow chains these to
 * place and rotate Im_Arrow at the border toward the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndicatorBase : MonoBehaviour 
{
    public RectTransform m_RT;
    public Image Im_Arrow;
    public Text Label_ArrowName;
    public float m_ArrowOffset = 50;
    protected bool IsInView(Vector3 worldPos)
    {
        Transform camTransform = Camera.main.transform;
        Vector2 viewPos = Camera.main.WorldToViewportPoint(worldPos);
        Vector3 dir = (worldPos - camTransform.position).normalized;
        // The dot test is needed because the viewport coordinates of a point behind the camera can
        // still fall within 0..1.
        float dot = Vector3.Dot(camTransform.forward, dir);

        if (dot > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
            return true;
        else
            return false;
    }

    protected void UpdateArrow(Vector3 player,Vector3 self)
    {
        player = RectTransformUtility.WorldToScreenPoint(Camera.main, player);
        // The target uses the projected variant, so a target behind the camera still maps to a
        // usable screen side.
        self = WorldToScreenPointProjected(Camera.main, self);
        float angleDeg;
        self = ScreenPointEdgeClamp(self, m_ArrowOffset, out angleDeg);
        // The direction runs from the player's screen point to the clamped border point; setting
        // up to -dir makes the arrow's down side face the target.
        Vector3 dir = (self-player).normalized;
        // Converts the screen point to UI camera world space, then to the parent's local space for
        // anchoredPosition.
        self = UIManager.Instance.m_Camera.ScreenToWorldPoint(self);
        self = transform.parent.InverseTransformPoint(self);
        Im_Arrow.rectTransform.up = -dir;
        Im_Arrow.rectTransform.anchoredPosition = self;
    }

    public static Vector2 WorldToScreenPointProjected(Camera camera, Vector3 worldPos)
    {
        Vector3 wForward = camera.transform.forward;
        Vector3 wWorldPos2CameraPos = worldPos - camera.transform.position;
        // zff is the point's depth along the camera's forward axis.
        float zff = Vector3.Dot(wForward, wWorldPos2CameraPos);

        // At or behind the camera plane, this removes 2.01 times the depth along forward,
        // mirroring the point in front: depth -4 becomes -4 - 2.01 × -4 = 4.04.
        if (zff <= 0f)
        {
            Vector3 camForwardWithWorldPosMagnitude = wForward * zff * 2.01f;
            worldPos = camera.transform.position + (wWorldPos2CameraPos - camForwardWithWorldPosMagnitude);
        }
        return RectTransformUtility.WorldToScreenPoint(camera, worldPos);
    }

    /// <summary>
    /// 屏幕边缘Clamp
    /// </summary>
    public static Vector3 ScreenPointEdgeClamp(Vector2 screenPos, float edgeBuffer,out float angleDeg)
    {
        Vector2 screenCenter = new Vector2(Screen.width / 2f, Screen.height / 2f);
        // A point exactly at the center normalizes to zero, so the center is returned.
        Vector2 normScreen = (screenPos - screenCenter).normalized;
        float angle = Mathf.Atan2(normScreen.x, normScreen.y);
        // The angle is measured from screen up. hypY is the distance along the direction to the
        // top or bottom border less edgeBuffer, hypX the same for the side borders, and the
        // shorter wins. On 1920×1080 with buffer 50 and a target straight right, hypX = 910 and
        // hypY is huge, giving (1870, 540).
        float hypY = Mathf.Abs((screenCenter.y - edgeBuffer) / Mathf.Cos(angle));
        float hypX = Mathf.Abs((screenCenter.x - edgeBuffer) / Mathf.Cos(angle + Mathf.PI / 2.0f));
        float hyp = Mathf.Min(hypY, hypX);
        angleDeg = angle * Mathf.Rad2Deg;
        return screenCenter + normScreen * hyp;
    }
}
