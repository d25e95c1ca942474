/*
 * Loading screen that calls SceneManager.LoadScene(1) on Start and animates a dot label. Close
 * fades the group out over m_CloseDutation seconds, then closes the base window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIPreloading : UIWindowBase
{
    public CanvasGroup m_Group;

    public Text Label_Txt;

    private AsyncOperation m_Opatation;

    public float m_Duration = 0.1f;

    public int m_PointMaxNum = 3;

    public float m_CloseDutation = 2.0f;

    private void Start()
    {
        SceneManager.LoadScene(1);
        StartCoroutine(PreLoad());
    }

    public override void Close()
    {
        StartCoroutine(CloseAlpha());
    }

    private IEnumerator PreLoad()
    {
        float duration = m_Duration;
        int count = 1;
        // Every m_Duration seconds the label shows count dots, cycling from 1 to m_PointMaxNum.
        // The predicate always returns true, so this runs until the coroutine stops.
        yield return new WaitWhile(() =>
        {
            duration -= Time.unscaledDeltaTime;
            if (duration <= 0)
            {
                Label_Txt.text = ".".PadRight(count, '.');
                count++;
                if (count > m_PointMaxNum)
                {
                    count = 1;
                }
                duration = m_Duration;
            }

            return true;
        });
    }

    private IEnumerator CloseAlpha()
    {
        yield return new WaitForEndOfFrame();
        float duration = m_CloseDutation;
        yield return new WaitWhile(() =>
        {
            duration -= Time.unscaledDeltaTime;
            // The lerp factor is 1 - duration, clamped by Mathf.Lerp. With the 2 s default, alpha
            // stays 1 for the first second and fades over the last one.
            m_Group.alpha = Mathf.Lerp(1, 0, 1 - duration);
            return duration > 0;
        });
        CloseTrue();
    }

    private void CloseTrue()
    {
        base.Close();
    }
}
