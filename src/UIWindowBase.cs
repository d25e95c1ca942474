/*
 * Base for every window that UIManager opens. On Awake it takes its sorting order from the
 * manager's top window. Close takes it off UIManager's list before destroying it, and MoveScaleTo
 * moves it toward a point while shrinking it, then closes it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(GraphicRaycaster))]
[RequireComponent(typeof(Canvas))]
public class UIWindowBase : MonoBehaviour
{
    [SerializeField]
    protected Canvas m_Canvas;
    [SerializeField]
    protected CanvasGroup m_CanvasGroup;
    [SerializeField]
    protected bool m_IsStaticDepth;

    /// <summary>
    /// Invoked at the end of Close, after the window leaves UIManager's list and after Destroy is
    /// requested.
    /// </summary>
    public System.Action OnCloseOpen;

    public bool IsStaticDepth
    {
        get
        {
            return m_IsStaticDepth;
        }
    }

    public int Depth
    {
        get
        {
            return m_Canvas.sortingOrder;
        }
    }

    protected virtual void Awake()
    {
        // overrideSorting lets this window's own sortingOrder apply even when it is nested under
        // another canvas.
        m_Canvas.overrideSorting = true;
        int depth = UIManager.Instance != null ? UIManager.Instance.GetCurrentWindowDepth() : 0;
        // Static-depth windows keep their serialized sortingOrder. Other windows sit 10 above the
        // top non-static window, or at 50 when there is none, so above windows at 50 and 60 a new
        // one gets 70.
        if (!m_IsStaticDepth)
        {
            if (depth > 0)
            {
                m_Canvas.sortingOrder = depth + 10;
            }
            else
            {
                m_Canvas.sortingOrder = 50;
            }
        }
    }

    public virtual void Close()
    {
        UIManager.Instance.RemoveWindow(this);
        // Destroy takes effect at the end of the frame, so OnCloseOpen below still runs on this
        // object.
        Destroy(this.gameObject);

        if (OnCloseOpen != null)
        {
            OnCloseOpen();
        }
    }

    public void Active(bool active)
    {
        m_CanvasGroup.alpha = active == true ? 1 : 0;
    }

    protected IEnumerator MoveScaleTo(Vector3 pos, Image mask)
    {
        if (mask != null)
        {
            // The optional mask is made fully transparent at the start.
            Color c = mask.color;
            c.a = 0;
            mask.color = c;
        }
        // Runs over 0.5 seconds of unscaled time, so it also plays while Time.timeScale is 0. The
        // window moves from its start toward pos as its scale drops from 1 toward 0, and after
        // 0.25 s it is halfway there at scale 0.5.
        Vector3 endPos = pos;
        Vector3 startPos = this.transform.position;
        float duration = 0.5f;
        // WaitWhile evaluates the predicate once per frame, so the step is the frame's unscaled time.
        yield return new WaitWhile(() =>
        {
            this.transform.position = Vector3.Lerp(startPos, endPos, 1 - duration / 0.5f);
            this.transform.localScale = Vector3.one * (duration / 0.5f);
            duration -= Time.unscaledDeltaTime;

            return duration > 0f;
        }
        );
        // Closing after the animation takes the window off UIManager's list and destroys it.
        this.Close();
    }

    void Reset()
    {
        BindingInit();
    }

    [ContextMenu("Binding Init")]
    void BindingInit()
    {
        // Also runs from Reset when the component is added, binding the Canvas and CanvasGroup
        // that RequireComponent guarantees.
        m_Canvas = this.gameObject.GetComponent<Canvas>();
        m_CanvasGroup = this.gameObject.GetComponent<CanvasGroup>();

    }
}
