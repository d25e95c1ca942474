/*
 * Runs the consent dialog. Open pauses the game with Time.timeScale 0, loads the stored ad and
 * analytics flags and shows the start page. The Accept and Next handlers then move between four
 * pages and set those flags. The flags stay only in the two private fields until CloseTrue runs.
 * CloseTrue stores them, sends consent tracking, shows the banner, invokes the caller's callback
 * and sets timeScale back to 1. Close is empty, so only the page buttons end the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGDPR : UIWindowBase
{
    // Composite component
    public GameObject Background;

    public GameObject[] Root_Page;

    public GameObject[] Btn_Switch_Analytics;

    public GameObject[] Btn_Switch_Ads;

    public Toggle Toggle_Analytics;
    public Toggle Toggle_Ads;


    private bool _bAllowAnalytics;
    private bool _bAllowAds;


    private int m_StartPage = 0;
    private Action OnCloseEvent;

    public void Open(int page, Action onClose)
    {
        Time.timeScale = 0;
        m_StartPage = page;
        OnCloseEvent = onClose;
        _bAllowAnalytics = GameData.GetGDPR_Analytics();
        _bAllowAds = GameData.GetGDPR_ADS();

        if (GameManager.Instance != null)
        {
            GameManager.Instance.HideBanner();
        }

        Background.SetActive(true);
        ShowPage(m_StartPage);
    }

    /// <summary>
    /// Maps the pending choice to one code: 0 for neither, 1 for analytics only, 2 for ads only and
    /// 3 for both. The four branches cover every combination.
    /// </summary>
    private void TrackGDPR()
    {
        if (!_bAllowAds && !_bAllowAnalytics)
        {
            RenveVanHelper.Track("gdpr", 0);
            EventTrackingHelper.TrackEvent("GDPR Not Accept ");
        }
        else if (!_bAllowAds && _bAllowAnalytics)
        {
            RenveVanHelper.Track("gdpr", 1);
            EventTrackingHelper.TrackEvent("GDPR Accept Analytics");
        }
        else if (_bAllowAds && !_bAllowAnalytics)
        {
            RenveVanHelper.Track("gdpr", 2);
            EventTrackingHelper.TrackEvent("GDPR Accept Advertising");
        }
        else if (_bAllowAds && _bAllowAnalytics)
        {
            RenveVanHelper.Track("gdpr", 3);
            EventTrackingHelper.TrackEvent("GDPR Accept ALL");
        }
    }

    /// <summary>
    /// Does nothing, so a close issued through the base window path leaves the dialog up; CloseTrue
    /// is the only way out.
    /// </summary>
    public override void Close()
    {
    }

    private void CloseTrue()
    {
        base.Close();

        // Tracking fires only when analytics consent changes. A switch from on to off is sent
        // before the new value is stored, a switch from off to on after it, and an unchanged value
        // sends nothing.
        bool oldAllowAnalytics = GameData.GetGDPR_Analytics();
        if (oldAllowAnalytics && _bAllowAnalytics == false)
        {
            TrackGDPR();
        }
        GameData.SetGDPR_ADS(_bAllowAds);
        GameData.SetGDPR_Analytics(_bAllowAnalytics);
        if (oldAllowAnalytics == false && _bAllowAnalytics)
        {
            TrackGDPR();
        }

        GameData.InitGDPRState();

        if (GameManager.Instance != null)
        {
            GameManager.Instance.ShowBanner();
        }


        if (OnCloseEvent != null)
            OnCloseEvent();
        Time.timeScale = 1;
    }

    private void ShowPage(int index)
    {
        for (int i = 0; i < Root_Page.Length; i++)
        {
            Root_Page[i].SetActive(i == index);
        }

        // Page 2 holds the two switches, so each time it is shown its toggles and switch graphics
        // are refreshed from the pending flags.
        if (index == 2)
        {
            Toggle_Analytics.isOn = _bAllowAnalytics;
            Toggle_Ads.isOn = _bAllowAds;
            OnToggle_Analytics(Toggle_Analytics.isOn);
            OnToggle_Ads(Toggle_Ads.isOn);
        }
    }

    public void ButtonEvent_Accept(int page)
    {
       
        switch (page)
        {
            //0 main
            case 0:
                OnToggle_Analytics(true);
                OnToggle_Ads(true);
                CloseTrue();
                break;
            case 1:
                OnToggle_Analytics(true);
                OnToggle_Ads(true);
                CloseTrue();
                break;
            case 2:
                // Page 2 closes at once only with both switches on. Any opt-out goes to page 3
                // first; its Accept returns here and its Next closes with the partial choice.
                if (Toggle_Analytics.isOn && Toggle_Ads.isOn)
                {
                    CloseTrue();
                }
                else
                {
                    ShowPage(3);
                }
               
                break;
            case 3:
                ShowPage(2);
                break;
            default:
                break;
        }
    }


    public void ButtonEvent_Next(int page)
    {
        switch (page)
        {
            case 0:
                ShowPage(1);
                break;
            case 1:
                ShowPage(2);
                break;
            // Next on page 2 steps back to page 1.
            case 2:
                ShowPage(1);
                break;
            case 3:
                CloseTrue();
                break;
            default:
                break;
        }
    }

    public void OnToggle_Analytics(bool on)
    {
        // Element 0 is shown for off and element 1 for on, so each switch array needs at least two
        // entries.
        Btn_Switch_Analytics[0].SetActive(!on);
        Btn_Switch_Analytics[1].SetActive(on);
        _bAllowAnalytics = on;
    }

    public void OnToggle_Ads(bool on)
    {
        Btn_Switch_Ads[0].SetActive(!on);
        Btn_Switch_Ads[1].SetActive(on);
        _bAllowAds = on;
    }

    public void ButtonEvent_URL(Text text)
    {
        Application.OpenURL(text.text);
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus == false)
        {
            RenveVanHelper.Track("gdpr", 4);
            EventTrackingHelper.TrackEvent("GDPR Close Game");
        }
    }
}
