/*
 * Slides a consent reminder in from y 200 to y 0 and closes it after five seconds or on tap. On
 * close it slides back out while the object is destroyed half a second later, matching the 0.5 s
 * tween.
 */
using DG.Tweening;
using UnityEngine;

public class UIGDPRTips : UIWindowBase
{
    public RectTransform Root;

    private Tweener m_Tweener;

    private float m_CloseTime = 5f;

    private void Start()
    {
        UIManager.Instance.Btn_GDPRWarning.gameObject.SetActive(false);
        ShowAnimation(200, 0);
    }

    private void Update()
    {
        // The countdown uses scaled time, so it halts while Time.timeScale is 0. The tween uses
        // SetUpdate(true) and keeps running on unscaled time.
        m_CloseTime -= Time.deltaTime;
        if (m_CloseTime <= 0)
            Close();
    }

    private void ShowAnimation(float from, float to)
    {
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
        }
        var pos = new Vector3(0, from, 0);
        m_Tweener = DOTween.To(() => pos,
                (x) => pos = x, new Vector3(0, to, 0), 0.5f)
            .SetUpdate(true)
            .OnUpdate(()=> Root.anchoredPosition3D = pos)
            .SetAutoKill(true);
    }

    public void ButtonEvent_Click()
    {
        Close();
        // Page 2 is the consent dialog's switch page.
        UIManager.Instance.OpenGDPRWin(2, null);
    }

    public override void Close()
    {
        UIManager.Instance.RemoveWindow(this);
        Destroy(gameObject, 0.5f);
        // Stops Update, so the countdown closes the window once.
        enabled = false;
        UIManager.Instance.CheckShowGDPRWarning();
        ShowAnimation(0, 200);
    }

    private void OnDestroy()
    {
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
        }
    }
}
