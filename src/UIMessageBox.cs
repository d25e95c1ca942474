/*
 * Shows either a modal message with a confirm button or a floating toast that fades and closes
 * itself. CreatFloat reuses an open message box instead of opening a second one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMessageBox : UIWindowBase
{
    // Composite component
    public Image Im_mask;
    public Button Btn_Sure;
    public Text Text_Info;
    public Text Text_Btn;

    public void Open(string infoTxt, string btnTxt = "")
    {
        // An empty button label falls back to localized string 1016.
        if (btnTxt == string.Empty)
        {
            btnTxt = LocalizationSetting.Instance.GetString("1016");
        }
        Text_Info.text = infoTxt;
        Text_Btn.text = btnTxt;
    }

    private Coroutine Co_FloatClose;
    public void OpenFloat(string infoTxt)
    {
        Text_Info.text = infoTxt;
        Text_Info.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Im_mask.gameObject.SetActive(false);
        Btn_Sure.gameObject.SetActive(false);
        // A repeated float restarts the timer: the running fade is stopped and alpha is reset to 1
        // before a new one starts.
        if (Co_FloatClose != null)
        {
            StopCoroutine(Co_FloatClose);
        }
        m_CanvasGroup.alpha = 1;
        Co_FloatClose = StartCoroutine(FloatClose());
    }

    public static void CreatFloat(string infoTxt)
    {
        UIMessageBox MessageBox = UIManager.Instance.GetOpenWindow<UIMessageBox>(EUIName.MessageBox);
        if (MessageBox == null)
        {
            UIManager.Instance.OpenWindow<UIMessageBox>(EUIName.MessageBox, (winfloat) =>
            {
                winfloat.OpenFloat(infoTxt);
            });
        }
        else
        {
            MessageBox.OpenFloat(infoTxt);
        }
    }

    public override void Close()
    {
        base.Close();
    }


    public void ButtonEvent_OK()
    {
        Close();
    }

    private IEnumerator FloatClose()
    {
        // Holds for 1 s of scaled time, then sets alpha to duration / 0.5 each frame, so 0.25 s
        // into the fade alpha is 0.5. The box closes after 0.5 s.
        yield return new WaitForSeconds(1);
        float duration = 0.5f;
        yield return new WaitWhile(() =>
        {
            m_CanvasGroup.alpha =  duration / 0.5f;
            duration -= Time.deltaTime;
            return duration > 0;
        });
        Close();
    }
}
